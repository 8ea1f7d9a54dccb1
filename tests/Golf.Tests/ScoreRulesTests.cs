/*
 * Checks ComputeScore.Execute at both ends: one stroke on par 5 is an albatross, and 12 strokes on
 * par 3 a quintuple bogey.
 */
using Xunit;

public class ScoreRulesTests
{
    [Theory]
    [InlineData(5, 1, ComputeScore.Scores.ALBATROSS)]
    [InlineData(3, 12, ComputeScore.Scores.QUINTUPLE_BOGEY)]
    public void HoleScoreNameFollowsStrokesAgainstPar(int par, int strokes, ComputeScore.Scores expected)
    {
        Assert.Equal(expected, ComputeScore.Execute(par, strokes));
    }
}
