using UnityEngine;
using Xunit;

public class ShotTests
{
    static StageFlowBase Hole()
    {
        HoleScene.NewWorld();
        HoleScene.BuildGame();
        return HoleScene.Build(GameModes.Practice);
    }

    // The shot force from the club and the charged power: straight along the golfer's aim, lifted by the loft, scaled by power.
    [Fact]
    public void ShotForceFollowsAimAndGrowsWithPower()
    {
        var stage = Hole();
        var player = stage.PlayerPlayer.player;
        Vector3 half = player.CalcShotPowerUi(0.5f), full = player.CalcShotPowerUi(1f);
        Assert.False(float.IsNaN(full.magnitude));
        Assert.True(full.magnitude > 0f);
        Assert.Equal(2f * half.magnitude, full.magnitude, 3);
        Assert.True(Vector3.Dot(full.normalized, player.transform.forward) > 0.5f);
        Assert.True(full.y > 0f);
        Assert.Empty(Engine.Exceptions);
    }

    // The shot button starts the swing and the meet gauge; the gauge's result sets the shot's power, the swing's impact
    // strikes the ball, which flies, lands and stops; then the next turn begins and the game counts its stroke.
    // stroke: the stroke whose turn to wait for (the game counts a stroke when its turn begins).
    internal static MeetGuiBehaviour Swing(PlayerKanrenMatomari pk, bool tap, float rate = 0f, int stroke = 1)
    {
        Assert.True(Engine.RunUntil(() => pk.ShotCount == stroke, 1500));
        if (rate > 0f) Singleton<InGameGUIManager>.Instance.ShotArea.SetRatio(rate, pk.player);
        ((Button)HoleScene.Get(Singleton<InGameGUIManager>.Instance.ShotArea, "shotButton")).pushButton = true;
        var gauge = Singleton<MeetGuiBehaviour>.Instance;
        var icon = ((GameObject)HoleScene.Get(gauge, "clubIcon")).transform;
        if (tap)
        {
            Assert.True(Engine.RunUntil(() => icon.position.x >= -10f, 300));
            gauge.OnImpactButtonDown();   // the impact button's handler (SetButtonEvent, which would hook it, has no caller)
        }
        Assert.True(Engine.RunUntil(() => pk.player.MeetDecided, 300));
        return gauge;
    }

    [Fact]
    public void TeeShotThroughTheShotButtonAndMeetGaugeFliesStopsAndIsCounted()
    {
        var pk = Hole().PlayerPlayer;
        var gauge = Swing(pk, true);
        Assert.Equal(MeetGuiBehaviour.MeetLevels.PERFECT_SHOT, gauge.MeetLevel);
        var perfect = Object.FindObjectOfType<MeetHoseiTable>().GetPutterIgaiMeetHoseiTable()[0];
        Assert.InRange(pk.player.MeetPowerCoefficient, perfect.min, perfect.max);
        float top = 0f;
        Assert.True(Engine.RunUntil(() => { top = Mathf.Max(top, pk.ball.transform.position.y); return pk.ShotCount == 2; }, 1500));
        Assert.True(top > 2f);
        Vector3 first = pk.ball.transform.position;
        Assert.True(first.z > 15f);
        Assert.InRange(first.y, 0f, 1f);
        // The idle gives the shot button back for the second stroke.
        Swing(pk, true, 0f, 2);
        Assert.True(Engine.RunUntil(() => pk.ShotCount == 3, 1500));
        Assert.True(pk.ball.transform.position.z > first.z + 5f);
        Assert.Empty(Engine.Exceptions);
    }

    // A gauge left untouched is struck when the club icon passes the forced-impact point: a miss, with the miss power.
    [Fact]
    public void UntouchedMeetGaugeStrikesAMissAtItsEnd()
    {
        var pk = Hole().PlayerPlayer;
        var gauge = Swing(pk, false);
        Assert.Equal(MeetGuiBehaviour.MeetLevels.MISS, gauge.MeetLevel);
        var miss = Object.FindObjectOfType<MeetHoseiTable>().GetPutterIgaiMeetHoseiTable()[(int)MeetGuiBehaviour.MeetLevels.MISS];
        Assert.InRange(pk.player.MeetPowerCoefficient, miss.min, miss.max);
        Assert.Empty(Engine.Exceptions);
    }

    // A pond across the fairway ahead of the tee, its surface above a ball at rest: any ball that lands or rolls in is
    // caught.
    static GameObject Pond()
    {
        var pond = new GameObject("pond");
        pond.layer = LayerMask.NameToLayer("WaterHazard");
        pond.transform.position = new Vector3(0, 0, 100);
        var water = pond.AddComponent<BoxCollider>();
        water.isTrigger = true;
        water.size = new Vector3(60, 2f, 170);
        return pond;
    }

    // A ball that falls in water goes back where it was struck from with a penalty stroke: the next stroke is the third.
    [Fact]
    public void BallInTheWaterGoesBackWithAPenaltyStroke()
    {
        var pk = Hole().PlayerPlayer;
        Pond();
        Swing(pk, false);
        Assert.True(Engine.RunUntil(() => pk.IsOb, 600));
        Assert.True(Engine.RunUntil(() => pk.ShotCount == 3, 1500));
        Assert.Equal(pk.ball.Radius, pk.ball.transform.position.y, 3);   // back on the tee at the origin
        Assert.Equal(0f, new Vector2(pk.ball.transform.position.x, pk.ball.transform.position.z).magnitude, 3);
        Assert.Empty(Engine.Exceptions);
    }

    // After a water penalty the next stroke is recorded where it stops (the tee's fairway), not in the water.
    [Fact]
    public void StrokeAfterAWaterPenaltyIsRecordedOnTheGroundItStopsOn()
    {
        var pk = Hole().PlayerPlayer;
        var pond = Pond();
        Swing(pk, false);
        Assert.True(Engine.RunUntil(() => pk.ShotCount == 3, 1500));
        Object.Destroy(pond);
        Swing(pk, false, 0f, 3);
        Assert.True(Engine.RunUntil(() => pk.ShotCount == 4, 1500));
        var shots = pk.player.HoleReplayParams.ShotReplayParamsContainer;
        Assert.Equal(Ground.Type.Fairway, shots[shots.Count - 1].BallStopGroundType);
        Assert.Empty(Engine.Exceptions);
    }

    // A tee shot whose first stop on the cup's green is 15 to 30 yards from the pin is a nice on and earns good-play points.
    [Fact]
    public void FirstStopOnTheGreenWithinThirtyYardsEarnsGoodPlayPoints()
    {
        HoleScene.NewWorld();
        HoleScene.BuildGame();
        HoleScene.CupZ = 32;
        var stage = HoleScene.Build(GameModes.Practice);
        GameObject.Find("green").name = "green_cup";   // the cup's green: Ball.IsTeeGreen takes one named "green" for the tee's
        var pk = stage.PlayerPlayer;
        var zoom = ScriptableObject.CreateInstance<BallCameraParams>();   // the ball camera's on-green zoom asset
        GolfHost.Set(zoom, "onGreenZoomTime", 1f);
        GolfHost.Set(pk.player.GetBallCamera(), "ballCameraParams", zoom);
        Swing(pk, false);
        Assert.True(Engine.RunUntil(() => pk.ShotCount == 2, 1500));
        Assert.True(pk.ball.IsCupGreen());
        Assert.InRange(Vector3.Distance(pk.ball.transform.position, stage.GoalPosition) * Utility.METER_TO_YARD, 15f, 30f);
        Assert.InRange(Singleton<Game>.Instance.GoodPlayPoint, 1, 20);
        Assert.Empty(Engine.Exceptions);
    }

    // Shots through the same path at a set power (the shot area's SetRatio, as the idle sets it): farther for more
    // power, carried by the wind's direction.
    [Fact]
    public void ShotGoesFartherForMorePowerAndDriftsWithTheWind()
    {
        Vector3 Shot(float rate, float windX)
        {
            var pk = Hole().PlayerPlayer;
            pk.WindManager.WindDirection = new Vector3(Mathf.Sign(windX), 0, 0);
            pk.WindManager.WindSpeed = Mathf.Abs(windX);
            Swing(pk, true, rate);
            Assert.True(Engine.RunUntil(() => pk.ShotCount == 2, 1500));
            return pk.ball.transform.position;
        }
        Vector3 soft = Shot(0.4f, 0f), hard = Shot(0.9f, 0f), east = Shot(0.9f, 3f), west = Shot(0.9f, -3f);
        Assert.True(soft.z > 5f);
        Assert.True(hard.z > soft.z * 1.2f);
        Assert.True(east.x > hard.x + 0.3f);
        Assert.True(west.x < hard.x - 0.3f);
        Assert.Empty(Engine.Exceptions);
    }

    // Played on from the tee of the par-4 first hole (par from ParTable), the hole ends after the 8th stroke, twice par,
    // short of the cup: the stroke limit, scored +4.
    [Fact]
    public void EighthStrokeOnParFourEndsTheHoleAtTheStrokeLimit()
    {
        var pk = Hole().PlayerPlayer;
        Assert.Equal(4, pk.Par);
        for (int n = 1; !pk.IsStageClear; n++)
        {
            Assert.True(n <= 8);
            Swing(pk, true, 0f, n);
            Assert.True(Engine.RunUntil(() => pk.ShotCount > n || pk.IsStageClear, 2000));
        }
        Assert.Equal(8, pk.ShotCount);
        Assert.True(Vector3.Distance(pk.ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition) > 1f);
        Assert.Equal(ComputeScore.Scores.QUADRUPLE_BOGEY, pk.score);
        Assert.Empty(Engine.Exceptions);
    }
}
