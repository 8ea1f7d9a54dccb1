/*
 * Checks how recorded shots are written and read back, and how opponents replay them. A hole
 * replay is saved to a file named from the course, hole and score and read back shot by shot; the
 * same hole, added to a round replay, lands at its place in the round. Career opponents each take
 * a shipped replay whose stroke count matches their planned score. In practice, partners replay
 * their shots through the physics and must stop where the replay recorded.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ReplayTests
{
    static Game Device()
    {
        Game game = SettingsScene.Boot(SettingsScene.NewDevice());
        Application.platform = RuntimePlatform.Android;   // replays go under the device's data folder
        return game;
    }

    /// <summary>
    /// Shots differ only by `z`, club and ground, so a mix-up in order shows in `Force`,
    /// `BallStopPosition` and club; `DummyForce` takes half of `z`.
    /// </summary>
    static ShotReplayParams Shot(float z, Club.Type club, Ground.Type ground)
    {
        var shot = new ShotReplayParams();
        shot.PlayerEulerAngles = new Vector3(0f, 12.5f, 0f);
        shot.Force = new Vector3(1f, 20f, z);
        shot.DummyForce = new Vector3(0.5f, 10f, z / 2f);
        shot.TimeBetweenDummyShotAndIntentionShot = 3f;
        shot.Spin = new Vector2(0.25f, -0.5f);
        shot.MeetLevel = MeetGuiBehaviour.MeetLevels.GOOD_SHOT;
        shot.UseClubType = club;
        shot.BallStopPosition = new Vector3(2f, 0f, z);
        shot.BallStopGroundType = ground;
        shot.BallStopGroundObjectName = ground.ToString();
        return shot;
    }

    /// <summary>
    /// Compares each recorded field of each shot in order, then the hole's wind, so a lost or
    /// reordered field fails here.
    /// </summary>
    static void AssertSameShots(HoleReplayParams expected, HoleReplayParams actual)
    {
        Assert.Equal(expected.ShotReplayParamsContainer.Count, actual.ShotReplayParamsContainer.Count);
        for (int i = 0; i < expected.ShotReplayParamsContainer.Count; i++)
        {
            ShotReplayParams e = expected.ShotReplayParamsContainer[i], a = actual.ShotReplayParamsContainer[i];
            Assert.Equal(e.Force, a.Force);
            Assert.Equal(e.DummyForce, a.DummyForce);
            Assert.Equal(e.PlayerEulerAngles, a.PlayerEulerAngles);
            Assert.Equal(e.Spin, a.Spin);
            Assert.Equal(e.TimeBetweenDummyShotAndIntentionShot, a.TimeBetweenDummyShotAndIntentionShot);
            Assert.Equal(e.MeetLevel, a.MeetLevel);
            Assert.Equal(e.UseClubType, a.UseClubType);
            Assert.Equal(e.BallStopPosition, a.BallStopPosition);
            Assert.Equal(e.BallStopGroundType, a.BallStopGroundType);
            Assert.Equal(e.BallStopGroundObjectName, a.BallStopGroundObjectName);
        }
        Assert.Equal(expected.WindSpeedLevel, actual.WindSpeedLevel);
        Assert.Equal(expected.WindDirectionIndex, actual.WindDirectionIndex);
    }

    [Fact]
    public void RecordedHoleAndRoundReplaysReadBackTheSameShots()
    {
        Game game = Device();
        // Course type, scene and the hole score set here are what the expected file name below is
        // made of.
        game.CurrentCourseType = CourseSelect.CourseTypes.One;
        game.NowSceneName = new SceneName("map2_hole003");
        game.SetCurrentHoleScore(1);
        var hole = new HoleReplayParams();
        hole.ShotReplayParamsContainer.Add(Shot(180f, Club.Type.Wood1, Ground.Type.Fairway));
        hole.ShotReplayParamsContainer.Add(Shot(150f, Club.Type.Iron7, Ground.Type.Green));
        hole.ShotReplayParamsContainer.Add(Shot(3f, Club.Type.Patter, Ground.Type.Green));
        hole.WindSpeedLevel = 3;
        hole.WindDirectionIndex = 5;
        game.HoleReplayData = hole;

        game.SaveHoleReplayData(1);
        // Only replay slot 1 was written, so slot 2 has no file.
        Assert.True(game.HoleReplayFileExists(1));
        Assert.False(game.HoleReplayFileExists(2));
        string file = Game.GetReplayDataPath(1, 2) + "Course1_Hole03_P1_1" + SaveData.ReplatDataExtension;
        var read = new HoleReplayParams();
        using (var reader = new BinaryReader(File.OpenRead(file)))
            Assert.True(read.ReadParams(reader));
        AssertSameShots(hole, read);

        // A tournament round keeps each hole at its place in the round with the player's looks.
        game.PlayerData.Name = "Replayer";
        game.InitializeRoundReplayData();
        // With the hole count at 2, the hole is stored at index 2 of the round.
        game.ContinuityHoleCount = 2;
        game.AddHoleReplayToTournamentReplayData();
        var stream = new MemoryStream();
        // The round replay sits in the game's private `saveData`, read here by reflection.
        var save = (SaveData)typeof(Game).GetField("saveData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
        save.roundReplayParams.WriteParams(new BinaryWriter(stream));
        var round = new RoundReplayParams();
        Assert.True(round.ReadParams(new BinaryReader(new MemoryStream(stream.ToArray()))));
        Assert.Equal("Replayer", round.Name);
        Assert.Equal(game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Man), round.CurrentWearParts);
        // The round has one slot per hole of the course.
        Assert.Equal(Golf2Define.HoleNum, round.HoleReplayParamsContainer.Length);
        AssertSameShots(hole, round.HoleReplayParamsContainer[2]);
        // Slots that were never added stay empty.
        Assert.Empty(round.HoleReplayParamsContainer[1].ShotReplayParamsContainer);

        // A file of another replay version is refused.
        byte[] bytes = File.ReadAllBytes(file);
        // Flipping one bit of the fourth byte makes the file's version differ, and reading refuses
        // it.
        bytes[3] ^= 0x40;
        Assert.False(new HoleReplayParams().ReadParams(new BinaryReader(new MemoryStream(bytes))));
    }

    [Fact]
    public void CareerOpponentsPlayTheShippedReplaysOfTheirScores()
    {
        Game game = Device();
        game.CurrentCourseType = CourseSelect.CourseTypes.Zero;
        game.NowSceneName = new SceneName("hole001");
        game.CurrentNo = 0;
        game.PlayerOderIndex = 0;
        game.ContinuityHoleCount = 0;
        game.ContinuityHoleMax = Golf2Define.HoleNum;
        ScoreManager scores = Singleton<ScoreManager>.Instance;
        // Plans the opponents' scores that the replays must match.
        scores.InitCarrerScore();
        NpcDataTable npcs = Utility.FindNpcDataTable();

        Assert.True(npcs.IsReplayDataEnable(0, 0));
        for (int npc = 1; npc <= 2; npc++)
        {
            // Each call hands out the replay for the next opponent in turn.
            HoleReplayParams replay = game.ReadNpcReplayData(0, 0);
            // Par 4 plus the opponent's planned score gives the stroke count, e.g. planned +1
            // gives 5 shots, the last with the putter.
            int strokes = 4 + scores.GetNpcScore()[npc].listScore[0];
            Assert.Equal(strokes, replay.ShotReplayParamsContainer.Count);
            Assert.Equal(Club.Type.Patter, replay.ShotReplayParamsContainer[strokes - 1].UseClubType);
            Assert.False(replay.IsForcedCupIn);
        }
        // A third call finds no opponent left and returns an empty replay; `ResetNpc` makes them
        // available again.
        Assert.Empty(game.ReadNpcReplayData(0, 0).ShotReplayParamsContainer);   // both opponents have theirs
        npcs.ResetNpc();
        Assert.NotEmpty(game.ReadNpcReplayData(0, 0).ShotReplayParamsContainer);
        Assert.Empty(Engine.Exceptions);
    }

    // Practice with partners on course 1's 6th hole (par 3), both planned at one over par there: each plays a shipped
    // 4-stroke replay (written on the host's hole with the cup 20 m out) turn by turn with the player; each of its first
    // three strokes comes to rest, by its own flight and roll, where the replay recorded it.
    [Fact]
    public void PracticePartnersPlayTheirRecordedStrokesToTheRecordedStops()
    {
        HoleScene.NewWorld();
        HoleScene.CupZ = 20;
        Game game = HoleScene.BuildGame();
        game.CurrentHoleIndex = 5;   // as the course select sets the chosen hole
        Singleton<ScoreManager>.Instance.InitPracticeScore();   // its play with partners
        // Both partners are planned one over par 3 on the hole at index 5, which calls for
        // 4-stroke replays.
        foreach (var npc in Singleton<ScoreManager>.Instance.GetNpcScore().Skip(1)) npc.listScore[5] = 1;
        StageFlowBase stage = HoleScene.Build(GameModes.Practice, 1, 5);
        PlayerKanrenMatomari[] partners = stage.PlayerKanrenArray.Skip(1).ToArray();
        Assert.Equal(2, partners.Length);
        Assert.All(partners, p => Assert.Equal(4, p.ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer.Count));

        // The player's swing passes the turn on, so the partners start playing.
        ShotTests.Swing(stage.PlayerPlayer, true);
        // Three stop positions per partner; `moving` marks a ball seen in motion since its last
        // stop.
        var stops = partners.Select(p => new Vector3[3]).ToArray();
        var moving = new bool[2];
        Assert.True(Engine.RunUntil(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                bool asleep = partners[i].ball.GetComponent<Rigidbody>().IsSleeping();
                int stroke = partners[i].ShotCountDabatuNuki;
                // A stop is taken only when a ball seen moving falls asleep, stored under its
                // stroke number; strokes after the third are ignored.
                if (!asleep) moving[i] = true;
                else if (moving[i] && stroke <= 3) { stops[i][stroke - 1] = partners[i].ball.transform.position; moving[i] = false; }
            }
            // Done once both partners have a third stop; `Vector3.zero` marks a stop not yet seen.
            return stops.All(s => s[2] != Vector3.zero);
        }, 4000));
        for (int i = 0; i < 2; i++)
            for (int stroke = 1; stroke <= 3; stroke++)
            {
                Vector3 recorded = partners[i].ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer[stroke - 1].BallStopPosition;
                // Each recorded stop lies past z = 1, and the observed stop must be within 5 cm of
                // it.
                Assert.True(recorded.z > 1f);
                Assert.True(Vector3.Distance(recorded, stops[i][stroke - 1]) < 0.05f, "partner " + i + " stroke " + stroke + " stopped at " + stops[i][stroke - 1] + ", recorded " + recorded);
            }
    }
}
