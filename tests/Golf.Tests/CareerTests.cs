using System.Linq;
using UnityEngine;
using Xunit;

public class CareerTests
{
    // Round 1 from the career list: its button opens the round screen, the pairing draws the NPC field, the player
    // holes out on the nine holes at the given strokes against par while the partners play theirs (the NPCs' scores are the
    // game's own), and the round's end
    // ranks the player by total among the twelve, records the best rank and score, pays that rank's coins
    // (RewardInfoTable: top three by rank, else the participation coins) and opens round 2 for a place of 5th or better.
    [Theory]
    [InlineData(-2)]
    [InlineData(5)]
    public void ARoundRanksThePlayerByTotalPaysThatRanksCoinsAndUnlocksTheNextRound(int overPar)
    {
        var game = CareerScene.NewWorld();
        var (button, pairing) = CareerScene.CareerMenu(0);
        Engine.Frame();
        button.SendMessage("OnButtonPressed");
        Assert.True(pairing.m_RoundScreen.gameObject.activeSelf);
        Assert.Equal(0, game.CurrentCarrierNo);
        pairing.InitHole();
        pairing.RoundScreenMemberInitialize();
        var scores = Singleton<ScoreManager>.Instance;
        Assert.Equal(GameModes.Career, game.GameMode);
        Assert.Equal(12, scores.GetAllScore().Count);
        int money = game.PlayerMoney;
        game.CourseIntroduction = true;   // as the round screen's member scene (CarrierGUI.MemberScene) leaves it

        game.GameStart();
        Engine.RunUntil(() => Singleton<StageFlowBase>.Instance != null, 600);
        int total = 0;
        while (true)
        {
            CareerScene.EndHole(overPar);
            total += System.Math.Min(overPar, Singleton<StageFlowBase>.Instance.Par);   // the game counts no more than double par
            if (game.IsLastHole()) break;
            CareerScene.NextHole();
        }

        var all = scores.GetAllScore();
        var player = all.Single(s => s.npcNo == -1);
        Assert.All(all, s => Assert.Equal(9, s.listScore.Count));
        Assert.Equal(total, player.sumScore);
        int place = 1 + all.Count(s => s.sumScore < player.sumScore);
        Assert.Equal(overPar < 0 ? 1 : 12, place);
        Assert.Equal(place, game.CarrierData.getBestRank(0));
        Assert.Equal(player.sumScore, game.CarrierData.getBestScore(0));
        var reward = Utility.FindRewardInfoDataTable().GetCareerRewardInfo[0];
        Assert.Equal(money + (place <= 3 ? reward.rankCoin[place - 1] : reward.participationCoin), game.PlayerMoney);
        Assert.Equal(place == 1 ? 1 : 0, game.CarrierData.getGoldTrophyNum(0));
        Assert.Equal(place <= 5, game.CarrierData.getRoundUnlock(1));
        Assert.Equal(place <= 5 ? SaveData.PlayerData.TitleNameRank.BeginnerRankB : SaveData.PlayerData.TitleNameRank.LowestRank,
            game.PlayerData.GetTitleRank());
        Assert.Empty(Engine.Exceptions);
    }
}
