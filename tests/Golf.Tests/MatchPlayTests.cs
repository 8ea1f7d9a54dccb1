using UnityEngine;
using Xunit;

public class MatchPlayTests
{
    // The 3-hole match: the opponent comes by the player's title rank, the equipment confirmation over the preview hole
    // starts it, the player plays each hole the given strokes against the opponent's own score there (one better wins the
    // hole, one worse loses it), and the match's end counts the game, the win, draw or the NPC's win for that NPC, and
    // pays (RewardInfoTable: 150 for the 3-hole match plus the first title rank's 10% bonus for a win, half for a draw,
    // 100 for a loss).
    [Theory]
    [InlineData(-1, -1, 1, Golf2Define.MatchResult.Win, 165)]
    [InlineData(1, 1, -1, Golf2Define.MatchResult.Lose, 100)]
    [InlineData(-1, 1, 0, Golf2Define.MatchResult.Drow, 75)]
    public void AMatchIsCountedForTheOpponentAndPaysItsReward(int hole1, int hole2, int hole3, Golf2Define.MatchResult result, int coins)
    {
        var scores = StartMatch();
        var game = Singleton<Game>.Instance;
        var npc = game.MatchNpcData;
        int money = game.PlayerMoney;

        int[] againstNpc = { hole1, hole2, hole3 };
        for (int hole = 0; ; hole++)
        {
            int npcScore = scores.GetNpcScore()[1].listScore[hole];
            CareerScene.EndHole(npcScore + againstNpc[hole]);
            if (game.IsLastHole()) break;
            CareerScene.NextHole();
        }

        Assert.Equal(3, scores.GetAllScore()[0].listScore.Count);
        Assert.Equal(result, scores.GetMatchPlayResult());
        var data = game.MatchPlayData;
        Assert.Equal(1, data.WhatGame);
        Assert.Equal(1, data.GetGameNumWithNpc(npc.no));
        Assert.Equal(result == Golf2Define.MatchResult.Win ? 1 : 0, data.WhatWins);
        Assert.Equal(result == Golf2Define.MatchResult.Drow ? 1 : 0, data.GetDrawNumToNpc(npc.no));
        Assert.Equal(result == Golf2Define.MatchResult.Lose ? 1 : 0, data.GetWinNumToNpc(npc.no));
        Assert.Equal(money + coins, game.PlayerMoney);
        Assert.Empty(Engine.Exceptions);
    }

    // The 3-hole match from the menu, run until its first hole has started.
    static ScoreManager StartMatch()
    {
        var game = CareerScene.NewWorld();
        var (screen, opponent) = CareerScene.MatchPlayMenu();
        game.ModeInfomation = Game.ModeInfo.MatchPlay;   // as the main menu's match play button leaves it
        screen.OnPress3HoleMatchButtonPressed();
        Assert.True(opponent.gameObject.activeSelf);
        opponent.OnPlayButtonPressed();
        Engine.Run(90);
        var preview = Singleton<StageFlowBase>.Instance;
        Object.FindObjectOfType<ConfirmationManager>().StartPressed();   // the equipment confirmation over the preview hole
        Engine.RunUntil(() => Singleton<StageFlowBase>.Instance != null && Singleton<StageFlowBase>.Instance != preview, 600);
        Engine.Run(3);
        return Singleton<ScoreManager>.Instance;
    }

    // The opponent wins the first hole: the second hole's score panel puts the leading opponent's row first, and each
    // row shows its own side of the match, the opponent's row Win and the player's Lose.
    [Fact]
    public void ScorePanelShowsEachRowItsOwnResultWhenTheOpponentLeads()
    {
        var scores = StartMatch();
        CareerScene.EndHole(scores.GetNpcScore()[1].listScore[0] + 1);
        CareerScene.NextHole();
        Assert.True(Engine.RunUntil(() => Singleton<StageFlowBase>.Instance.PlayerPlayer.IsTurnPlayer, 3000));

        var rows = (UserScore.MatchPlayModeDataSet[])HoleScene.Get(Singleton<IdleGuiManager>.Instance.GetUseScore(), "matchPlayModeDataSet");
        Assert.Equal(scores.GetAllScore()[1].playerName, rows[0].name.text);
        Assert.Equal((int)Golf2Define.MatchResult.Win, HoleScene.Get(rows[0].upDownText, "page"));
        Assert.Equal((int)Golf2Define.MatchResult.Lose, HoleScene.Get(rows[1].upDownText, "page"));
        Assert.Empty(Engine.Exceptions);
    }

    // The player holes out first and the snapshot's OK adds the player's hole; the pause's card, opened while the
    // opponent still plays it, leaves the hole out of the match until both are in.
    [Fact]
    public void PauseCardWhileTheOpponentStillPlaysLeavesTheHoleOut()
    {
        var scores = StartMatch();
        CareerScene.HoleOut(0);
        Assert.True(Engine.RunUntil(() => scores.GetAllScore()[0].listScore.Count == 1, 900));

        ScoreCardManager cards = Object.FindObjectOfType<ScoreCardManager>();
        cards.OpenScoreCardPause();
        Assert.Equal(0, ((MatchPlayScorecard)HoleScene.Get(cards, "matchPlayScorecard")).PlayerWinNum);
        Assert.Empty(Engine.Exceptions);
    }
}
