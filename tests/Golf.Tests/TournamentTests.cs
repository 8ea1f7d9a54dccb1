using UnityEngine;
using Xunit;

public class TournamentTests
{
    // The menu's tournament thumbnail, then what MainMenuManager.Update does once the sync has ended.
    static void PressTournament(MainMenuManager menu, int shortcut)
    {
        menu.OnPressTournamentShortCutButton(shortcut);
        Assert.True(Engine.RunUntil(() => !Singleton<NCMBEventManager>.Instance.IsSyncConnecting(), 300));
        menu.StartTournament();
    }

    // StartTournament's gates, each refused with its own window: 0 connection error, 1 event day changed since the
    // menu showed, 5 not the latest version (yes/no), 6 forced update, 10 cancelled (GetState() == 2).
    [Theory]
    [InlineData(0, "commu_", true)]
    [InlineData(1, "updatetour_", true)]
    [InlineData(5, "update_", false)]
    [InlineData(6, "update_", true)]
    [InlineData(10, "maintenance_", true)]
    public void TournamentGateRefusesWithItsError(int error, string title, bool okOnly)
    {
        TournamentScene.NewWorld();
        NCMB.NCMBObject ev = TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(0), "LastDay", 30, "State", error == 10 ? 2 : 0);
        if (error == 5) TournamentScene.Backend("AppVersion", "LatestVersion", Game.AppVersion + 1);
        if (error == 6) TournamentScene.Backend("AppVersion", "LatestVersion", Game.AppVersion + 1, "ForcedUpdateVersion", Game.AppVersion + 1);
        NetworkErrorDialog dialog = TournamentScene.Boot();
        MainMenuManager menu = TournamentScene.Menu();
        if (error == 0) Application.internetReachability = NetworkReachability.NotReachable;
        if (error == 1)
        {
            ev["StartDate"] = TournamentScene.DateKey(1);
            ev.SaveAsync();
        }

        PressTournament(menu, 0);

        Assert.True(dialog.gameObject.activeSelf);
        Assert.StartsWith("window_titile_" + title, dialog.m_SpriteTitle.CurrentSprite.name);
        Assert.Equal(okOnly, dialog.okButton.activeSelf);
        Assert.NotEqual(Game.ModeInfo.Tournament, Singleton<Game>.Instance.ModeInfomation);
        Assert.Empty(Engine.Exceptions);
    }

    // What ResultGUIManager.WaitSendEventData sends (the round's best it has just stored in CommunicationData) and
    // WaitReceiveEventRank reads back, beside the scores the backend already holds for the event (and one of another
    // round, which must not count). Stroke: fewer strokes rank higher; near-pin: shorter distance (1/100 yd);
    // par keep: more holes kept. The others' RankingScore follow the backend's order (higher ranks higher).
    [Theory]
    [InlineData(0, 72, 3, new[] { 60, 70, 80 }, new[] { 40000, 30000, 20000 })]
    [InlineData(1, 1000, 2, new[] { 500, 1500, 3000 }, new[] { 999500000, 998500000, 997000000 })]
    [InlineData(5, 7, 3, new[] { 12, 10, 3 }, new[] { 1200000, 1000000, 300000 })]
    public void ScoreSentBesideOthersComesBackWithTheBackendsRank(int tournament, int score, int rank, int[] bests, int[] rankingScores)
    {
        TournamentScene.NewWorld();
        TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(tournament), "LastDay", 30, "State", 0);
        for (int i = 0; i < bests.Length; i++)
            TournamentScene.Backend("EventRanking", "EventNo", tournament, "ProfileId", "p" + i, "Name", "P" + i, "NpcId", -1,
                "BestScore", bests[i], "GoodPlayPoint", 0, "RankingScore", rankingScores[i]);
        TournamentScene.Backend("EventRanking", "EventNo", tournament + 12, "ProfileId", "old", "Name", "Old", "NpcId", -1,
            "BestScore", bests[0], "GoodPlayPoint", 0, "RankingScore", int.MaxValue);
        TournamentScene.Boot();
        NCMBEventManager ncmb = Singleton<NCMBEventManager>.Instance;
        Game game = Singleton<Game>.Instance;
        game.CommunicationData.TournamentRound[tournament] = 0;
        game.CommunicationData.TournamentScore[tournament] = score;
        game.CommunicationData.GoodPoint[tournament] = 3;

        ncmb.SetEventData(tournament, false, null, null);
        Assert.True(Engine.RunUntil(() => !ncmb.IsSyncConnecting(), 300));
        ncmb.GetEventOwnRank(tournament);
        ncmb.GetEventDataTop100(tournament);
        ncmb.GetEventData(tournament, 5);
        Assert.True(Engine.RunUntil(() => !ncmb.IsSyncConnecting(), 300));

        Assert.False(ncmb.IsConnectError());
        Assert.False(string.IsNullOrEmpty(game.NiftyCloudData.ProfileId));
        Assert.Equal(rank, game.PlayerRank);
        Assert.Equal(score, game.RankingTopPlayer[rank - 1].BestScore);
        Assert.Equal(game.PlayerData.Name, game.RankingTopPlayer[rank - 1].PlayerName);
        Assert.Equal(int.MinValue, game.RankingNowTop100[bests.Length + 1]);
        Assert.Empty(Engine.Exceptions);
    }
}
