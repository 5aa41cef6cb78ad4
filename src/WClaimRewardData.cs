/*
 * Pairs a title with a list of RegularData rewards.
 */
using System.Collections.Generic;

public class WClaimRewardData
{
    public string title;
    public List<RegularData> rewardList;
}
