using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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

    // Fewer than five results of the day: the menu's Update first has the backend fill the ranking with NPCs, and once
    // that sync has ended it starts the tournament (no "tournament updated" window).
    [Fact]
    public void ShortcutWithFewerThanFiveResultsFillsInNpcsAndOpensTheTournament()
    {
        TournamentScene.NewWorld();
        TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(0), "LastDay", 30, "State", 0);
        NetworkErrorDialog dialog = TournamentScene.Boot();
        MainMenuManager menu = TournamentScene.Menu();
        TournamentDetailScreen detail = TournamentScene.Detail(menu);

        var update = typeof(MainMenuManager).GetMethod("Update", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        menu.OnPressTournamentShortCutButton(0);
        Assert.True(Engine.RunUntil(() => { update.Invoke(menu, null); return detail.gameObject.activeSelf || dialog.gameObject.activeSelf; }, 300));

        Assert.True(detail.gameObject.activeSelf);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Equal(5, Singleton<NCMBEventManager>.Instance.RankingCount);
        Assert.Empty(Engine.Exceptions);
    }

    // The detail screen shows the average wind of the tournament's own first hole (tournament 0: hole001, average 3),
    // not that of the hole last played (hole003, average 2).
    [Fact]
    public void DetailShowsTheAverageWindOfTheTournamentsFirstHole()
    {
        TournamentScene.NewWorld();
        TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(0), "LastDay", 30, "State", 0);
        TournamentScene.Boot();
        Singleton<Game>.Instance.CurrentHoleIndex = 2;
        MainMenuManager menu = TournamentScene.Menu();
        TournamentDetailScreen detail = TournamentScene.Detail(menu);

        PressTournament(menu, 0);

        Assert.True(detail.gameObject.activeSelf);
        TournamentButton shown = (TournamentButton)HoleScene.Get(detail, "tournamentInfo");
        Assert.Equal("3", ((Text)HoleScene.Get(HoleScene.Get(shown, "averageWindNum"), "numberText")).text);
        Assert.Empty(Engine.Exceptions);
    }

    // The end of a tournament round on the result screen: ResultGUIManager.Open has stored the round's best in
    // CommunicationData and starts WaitSendEventData, which checks the event day, sends it beside the scores the backend
    // already holds for the event (and one of another round, which must not count), marks the reward pending and shows
    // the rank read back; the ranking screens then read the top 100. Stroke: fewer strokes rank higher; near-pin:
    // shorter distance (1/100 yd); par keep: more holes kept. The others' RankingScore follow the backend's order.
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
        game.TournamentNum = tournament;
        game.TournamentRound = 0;
        game.CommunicationData.TournamentRound[tournament] = 0;
        game.CommunicationData.TournamentScore[tournament] = score;
        game.CommunicationData.GoodPoint[tournament] = 3;
        ResultGUIManager result = TournamentScene.Result();

        result.gameObject.SetActive(true);
        result.StartCoroutine("WaitSendEventData");
        Assert.True(Engine.RunUntil(() => (int)HoleScene.Get(result, "finalResultNetworkState") == -1, 600));
        ncmb.GetEventDataTop100(tournament);
        ncmb.GetEventData(tournament, 5);
        Assert.True(Engine.RunUntil(() => !ncmb.IsSyncConnecting(), 300));

        Assert.False(ncmb.IsConnectError());
        Assert.True(game.CommunicationData.TournamentRewardFlag[tournament]);
        Assert.Equal(rank, game.PlayerRank);
        UnityNumberCounter[] shown = (UnityNumberCounter[])HoleScene.Get(HoleScene.Get(result, "finalResultWindow"), "rankNum");
        Assert.Equal(rank.ToString(), shown[0].GetText());
        Assert.Equal(score, game.RankingTopPlayer[rank - 1].BestScore);
        Assert.Equal(game.PlayerData.Name, game.RankingTopPlayer[rank - 1].PlayerName);
        Assert.Equal(int.MinValue, game.RankingNowTop100[bests.Length + 1]);
        Assert.Empty(Engine.Exceptions);
    }

    // Day 3 of the event: the finished list's first thumbnail is tournament 2 of round 0, whose result the round's end
    // sent (CommunicationData: the round, its score, the reward pending). The backend ranks it 3rd of four, so the
    // thumbnail's button pays the table's rank-3 coins and a bronze trophy once, which the trophy tab shows; pressed
    // again, it pays nothing, and the tournament's button shows the best rank (2nd, from before) and the better score.
    [Fact]
    public void FinishedTournamentPaysTheRewardForItsRankOnce()
    {
        TournamentScene.NewWorld();
        TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(3), "LastDay", 30, "State", 0);
        int[] bests = { 60, 65, 80 };
        for (int i = 0; i < bests.Length; i++)
            TournamentScene.Backend("EventRanking", "EventNo", 2, "ProfileId", "p" + i, "Name", "P" + i, "NpcId", -1,
                "BestScore", bests[i], "GoodPlayPoint", 0, "RankingScore", (100 - bests[i]) * 1000);
        TournamentScene.Boot();
        NCMBEventManager ncmb = Singleton<NCMBEventManager>.Instance;
        Game game = Singleton<Game>.Instance;
        game.CommunicationData.TournamentRound[2] = 0;
        game.CommunicationData.TournamentScore[2] = 70;
        game.CommunicationData.TournamentRewardFlag[2] = true;
        game.TournamentData.bestRank[2] = 2;
        game.TournamentData.bestScore[2] = 75;
        ncmb.SetEventData(2, false, null, null);
        Assert.True(Engine.RunUntil(() => !ncmb.IsSyncConnecting(), 300));
        MainMenuManager menu = TournamentScene.Menu();
        TournamentReward reward;
        TrophyTab trophies;
        FinishTournamentButton[] buttons = TournamentScene.FinishScreens(menu, out reward, out trophies);
        menu.ExitTournamentButtonPressed();
        GameObject[] badges = (GameObject[])HoleScene.Get(Object.FindObjectOfType<FinishIndexGUI>(), "rewardIcon");
        Assert.True(badges[0].activeSelf);
        int money = game.PlayerMoney;
        int coin = Utility.FindRewardInfoDataTable().GetTournamentCoin(3);

        buttons[0].GetComponent<tk2dButton>().Click();
        Assert.True(Engine.RunUntil(() => reward.gameObject.activeSelf, 300));

        Assert.Equal(3, game.PlayerRank);
        Assert.Equal(money + coin, game.PlayerMoney);
        Assert.Equal("3", reward.m_InRankText.text);
        Assert.Equal(coin.ToString(), reward.m_InRewardText.text);
        Assert.False(game.CommunicationData.TournamentRewardFlag[2]);
        Assert.Equal(new[] { 0, 0, 1 }, new[] { game.TournamentData.getGoldTrophyNum(2), game.TournamentData.getSilverTrophyNum(2), game.TournamentData.getBronzeTrophyNum(2) });
        trophies.setTrophyData();
        Assert.Equal("trophy_02_bronze", trophies.m_Trophy[2].CurrentSprite.name);

        reward.gameObject.SetActive(false);
        menu.OnPressEndTournamentBackbutton();
        buttons[0].GetComponent<tk2dButton>().Click();
        Engine.Run(30);
        Assert.False(reward.gameObject.activeSelf);
        Assert.Equal(money + coin, game.PlayerMoney);
        Assert.Equal(1, game.TournamentData.getBronzeTrophyNum(2));
        TournamentButton shown = (TournamentButton)HoleScene.Get(Object.FindObjectOfType<TournamentDetailScreen>(), "tournamentInfo");
        Assert.Equal(new[] { "2", "70" }, new[] { "bestRankNum", "bestScoreNum" }.Select(f => ((Text)HoleScene.Get(HoleScene.Get(shown, f), "numberText")).text));
        Assert.Empty(Engine.Exceptions);
    }

    // Day 1 of the event: the menu's first tournament is the near-pin one (tournament 1). Its hole starts, the player's
    // one shot ends the player's hole with its distance to the pin, and after the snapshot's OK the partners take their turns.
    [Fact]
    public void NearPinHoleEndsThePlayersHoleAfterOneShotAndGoesOnToThePartners()
    {
        Game game = TournamentScene.StartOnDay(1, "Pin", i => 500 + i * 100);
        Assert.Equal(Golf2Define.GameKind.NearPin, game.TournamentInfo.gameKind);
        StageFlowBase stage = Singleton<StageFlowBase>.Instance;
        ShotTests.Swing(stage.PlayerPlayer, true);
        Assert.True(Engine.RunUntil(() => stage.PlayerPlayer.IsStageClear, 1500));
        Singleton<InGameGUIManager>.Instance.SendMessage("OnPressOkButton");   // the snapshot's OK
        Assert.True(Engine.RunUntil(() => stage.PlayerKanrenArray[1].ShotCount == 1, 600));
        Assert.Empty(Engine.Exceptions);
    }

    // Day 8 of the event: the menu's first tournament is tournament 8, whose rule is odd irons only. On its hole the club
    // buttons step past the woods and the even irons, and a stroke is played; the practice hole after it has them all.
    [Fact]
    public void OddIronTournamentLeavesOutTheWoodsAndEvenIronsButNotTheNextPracticeHole()
    {
        Game game = TournamentScene.StartOnDay(8, "Odd", i => 70 + i);
        Assert.Equal(Golf2Define.TournamentRule.OddIron, game.TournamentInfo.tournamrntRule);
        PlayerKanrenMatomari player = Singleton<StageFlowBase>.Instance.PlayerPlayer;
        Club.Type[] evens = { Club.Type.Wood1, Club.Type.Wood3, Club.Type.Wood5, Club.Type.Iron4, Club.Type.Iron6, Club.Type.Iron8 };
        Assert.True(Engine.RunUntil(() => player.IsTurnPlayer, 3000));
        Assert.Empty(Clubs(player).Intersect(evens));
        ShotTests.Swing(player, true);
        Assert.True(Engine.RunUntil(() => player.ShotCount == 2, 1500));

        player = HoleScene.Build(GameModes.Practice).PlayerPlayer;
        Assert.Equal(evens, Clubs(player).Intersect(evens));
        Assert.Empty(Engine.Exceptions);
    }

    // Day 0 of the event: tournament 0, stroke play. The player holes out at par first; the pause's card, opened while
    // the partners still play the hole, totals the player's strokes.
    [Fact]
    public void PauseCardWhileThePartnersStillPlayTotalsThePlayersHole()
    {
        TournamentScene.StartOnDay(0, "Card", i => 30 + i);
        StageFlowBase stage = Singleton<StageFlowBase>.Instance;
        CareerScene.HoleOut(0);
        Assert.True(Engine.RunUntil(() => Singleton<ScoreManager>.Instance.GetAllScore().Exists(s => s.listScore.Count == 1), 900));
        ScoreCardManager cards = Object.FindObjectOfType<ScoreCardManager>();
        cards.OpenScoreCardPause();
        object total = HoleScene.Get(HoleScene.Get(cards, "tournamentScorecard"), "totalScore");
        Assert.Equal(stage.Par.ToString(), ((UnityNumberCounter)HoleScene.Get(total, "player1StrokeNum")).GetText());
        Assert.Empty(Engine.Exceptions);
    }

    // Every club the club button steps to from the one in hand, in the order of Club.Type.
    static Club.Type[] Clubs(PlayerKanrenMatomari player)
    {
        return Enumerable.Range(0, (int)Club.Type.Num).Select(i => { player.clubSelecter.NextClub(); return player.clubSelecter.CurrentClubType; })
            .Distinct().OrderBy(c => c).ToArray();
    }
}
