using Xunit;

public class TournamentTests
{
    [Fact]
    public void PrizeRangeMatchesRanksInclusivelyAndSingleRankExactly()
    {
        var range = new TournamentPrize { rank = "4-10" };
        Assert.False(range.IsPrizeInRange(3));
        Assert.True(range.IsPrizeInRange(4));
        Assert.True(range.IsPrizeInRange(10));
        Assert.False(range.IsPrizeInRange(11));
        Assert.True(new TournamentPrize { rank = "1" }.IsPrizeInRange(1));
        Assert.False(new TournamentPrize { rank = "1" }.IsPrizeInRange(2));
    }
}
