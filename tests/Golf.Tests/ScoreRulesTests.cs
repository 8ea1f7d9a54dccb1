using Xunit;

public class ScoreRulesTests
{
    [Theory]
    [InlineData(4, 5, ComputeScore.Scores.BOGEY)]
    [InlineData(4, 3, ComputeScore.Scores.BIRDIE)]
    [InlineData(5, 1, ComputeScore.Scores.ALBATROSS)]
    [InlineData(3, 12, ComputeScore.Scores.QUINTUPLE_BOGEY)]
    public void HoleScoreNameFollowsStrokesAgainstPar(int par, int strokes, ComputeScore.Scores expected)
    {
        Assert.Equal(expected, ComputeScore.Execute(par, strokes));
    }
}
