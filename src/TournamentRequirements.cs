/*
 * Entry targets and cost strings for a tournament; CostData returns null when the first cost entry
 * is "0", otherwise it parses the cost list with amounts.
 */
using System.Collections.Generic;

public class TournamentRequirements
{
    public List<TournamentTarget> tournamentTargetRequirements;
    public List<string> tournamentCostRequirements;

    public List<RegularData> CostData
    {
        get
        {
            if (tournamentCostRequirements[0] == "0")
            {
                return null;
            }

            return Utilities.ParseRegular(tournamentCostRequirements, ParseRegularFormat.NormalWithAmount);
        }
    }
}
