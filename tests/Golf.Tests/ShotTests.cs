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
    }

    // A struck ball flies, lands on the ground pieces, bounces, rolls and stops: farther for more power, carried by the wind.
    [Fact]
    public void BallFliesLandsAndStopsFartherForMorePowerAndDriftsWithWind()
    {
        Vector3 Shot(float rate, float windX)
        {
            var pk = Hole().PlayerPlayer;
            pk.WindManager.WindDirection = new Vector3(Mathf.Sign(windX), 0, 0);
            pk.WindManager.WindSpeed = Mathf.Abs(windX);
            var start = pk.ball.transform.position;
            pk.ball.Shot(pk.player.CalcShotPowerUi(rate));
            Engine.Run(30);
            Assert.True(pk.ball.transform.position.y > start.y + 1f);
            Assert.True(Engine.RunUntil(() => pk.ball.GetComponent<Rigidbody>().IsSleeping() || pk.ball.GetComponent<Rigidbody>().velocity.magnitude < 0.01f, 1500));
            Assert.InRange(pk.ball.transform.position.y, 0f, 1f);
            return pk.ball.transform.position - start;
        }
        Vector3 soft = Shot(0.4f, 0f), hard = Shot(0.8f, 0f), east = Shot(0.8f, 1.2f), west = Shot(0.8f, -1.2f);
        Assert.True(soft.z > 5f);
        Assert.True(hard.z > soft.z * 1.2f);
        Assert.InRange(hard.x, -0.01f, 0.01f);
        Assert.True(east.x > 0.3f);
        Assert.True(west.x < -0.3f);
    }

    // The hole's player gets the hole's par from ParTable (hole 1: par 4); the stroke limit is twice par.
    [Fact]
    public void StrokeLimitIsTwiceTheHolePar()
    {
        var pk = Hole().PlayerPlayer;
        Assert.Equal(4, pk.Par);
        pk.ShotCount = 7;
        Assert.False(pk.StrokeOverCheck());
        pk.ShotCount = 8;
        Assert.True(pk.StrokeOverCheck());
    }
}
