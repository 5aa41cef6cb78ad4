using System.Collections.Generic;

/// <summary>
/// rank is 0 for the first place.
/// </summary>
public class WOpenTournamentPrizeData
{
    public int rank;
    public List<RegularData> rewardList;
}
