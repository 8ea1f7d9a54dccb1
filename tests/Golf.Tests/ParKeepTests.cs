using System.Linq;
using UnityEngine;
using Xunit;

public class ParKeepTests
{
    // Day 17 of the event: the menu's first tournament is the daily par-keep course (tournament 5, CourseTypes.Num) of
    // round 1, on the second course (day 29: round 2, on the first course). Five players' results of the day are on the
    // backend (par kept 30..34 holes), the partners past the wrap play at or one under par. The
    // menu's button, the detail screen and its OK start the round; each hole ends as the game ends it (CareerScene.EndHole:
    // the player's ball in, the partners' played on), with two of those players beside the player, each playing a shipped
    // replay, and the result window's next button goes on.
    // The round goes on while the holes are at or under par, the par-keep count rising (the pause's card shows it); after 18 holes it wraps to the
    // course's first hole (the 18 scores kept for the par-keep card, the round's list begun again), and the first hole
    // over par ends it: the count of holes kept is sent and ranks below the five.
    [Theory]
    [InlineData(17, 1, new[] { 0, -1, 0, 0, -2, 0, 0, 0, -1, 0, 0, 0, 0, -1, 0, 0, 0, 0, 1 })]
    [InlineData(29, 0, new[] { 0, -1, 1 })]
    public void DailyCourseGoesOnAtOrUnderParWrapsAfter18AndEndsOnFirstHoleOverPar(int day, int course, int[] overPar)
    {
        Game game = TournamentScene.StartOnDay(day, "Keeper", i => 30 + i);
        Engine.Run(3);
        Assert.Equal(CourseSelect.CourseTypes.Num, game.CurrentCourseType);
        Assert.Equal(course, game.CurrentCourseIndex);

        for (int n = 0; ; n++)
        {
            StageFlowBase stage = Singleton<StageFlowBase>.Instance;
            Assert.Equal((course == 1 ? "map2_hole" : "hole") + (n % 18 + 1).ToString("000"), game.NowSceneName.GetSceneName());
            Assert.Equal(n, game.ParKeepHoleCount);
            Assert.All(stage.PlayerKanrenArray.Skip(1), p => Assert.StartsWith("Keeper", p.PlayerName));
            Assert.All(stage.PlayerKanrenArray.Skip(1), p => Assert.NotEmpty(p.ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer));
            Assert.Equal(3, stage.PlayerKanrenArray.Length);
            Assert.True(Engine.RunUntil(() => stage.PlayerPlayer.IsTurnPlayer, 3000));
            ScoreCardManager cards = Object.FindObjectOfType<ScoreCardManager>();
            cards.OpenScoreCardPause();   // the pause's par-keep card: the player's count of holes kept
            Assert.Equal(n.ToString(), ((UnityEngine.UI.Text)HoleScene.Get(HoleScene.Get(cards, "parKeepScorecard"), "parSave1")).text);
            cards.Close();
            CareerScene.EndHole(overPar[n]);
            if (n == overPar.Length - 1) break;
            Assert.False(game.IsLastHole());
            CareerScene.NextHole();
        }

        Assert.True(game.IsLastHole());
        int kept = overPar.Length - 1, wrapped = overPar.Length > 18 ? 18 : 0;
        Assert.Equal(kept, game.ParKeepHoleCount);
        ScoreManager scores = Singleton<ScoreManager>.Instance;
        Assert.Equal(overPar.Take(wrapped), scores.GetParKeepScore().listScore);
        Assert.Equal(overPar.Skip(wrapped), scores.GetAllScore().Single(s => s.npcNo == -1).listScore);
        ResultGUIManager result = Singleton<ResultGUIManager>.Instance;
        Assert.True(Engine.RunUntil(() => (int)HoleScene.Get(result, "finalResultNetworkState") == -1, 600));
        Assert.Equal(kept, game.CommunicationData.TournamentScore[5]);
        Assert.Equal(6, game.PlayerRank);
        Assert.Empty(Engine.Exceptions);
    }
}
