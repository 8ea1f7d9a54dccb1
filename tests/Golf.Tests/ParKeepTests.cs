using UnityEngine;
using Xunit;

public class ParKeepTests
{
    // Day 17 of the event: tournament 5 (par keep, CourseTypes.Num) in round 1, played on the second course.
    // The round starts as TournamentDetailScreen.TournamentInit and MainMenuManager's OK button start it; each
    // hole's end hands its score to Game as the hole does (SetCurrentHoleScore), and IsLastHole decides the end.
    [Fact]
    public void DailyCourseGoesOnAtOrUnderParAndEndsOnFirstHoleOverPar()
    {
        TournamentScene.NewWorld();
        TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(17), "LastDay", 30, "State", 0);
        TournamentScene.Boot();
        Game game = Singleton<Game>.Instance;
        Assert.Equal(17, Singleton<NCMBEventManager>.Instance.EventCourseDay);

        game.GameMode = GameModes.Tournament;
        game.InitializeHoleListTournament(Utility.FindModeInfoTable().GetTournamentStageInfo[5], 5, false);
        game.GameStart();

        Assert.Equal(CourseSelect.CourseTypes.Num, game.CurrentCourseType);
        Assert.Equal(1, game.CurrentCourseIndex);
        Assert.Equal("map2_hole001", game.NowSceneName.GetSceneName());
        Assert.False(game.IsLastHole());
        foreach (int score in new[] { -1, 0, -2 })
        {
            game.SetCurrentHoleScore(score);
            Assert.False(game.IsLastHole());
        }
        game.SetCurrentHoleScore(1);
        Assert.True(game.IsLastHole());
        Assert.Empty(Engine.Exceptions);
    }
}
