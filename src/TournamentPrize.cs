/*
 * Matches a player rank against a prize's rank text, either one number or an inclusive "low-high"
 * range such as "4-10"; any other shape is parsed as one number.
 */
using System.Collections.Generic;

public class TournamentPrize
{
    public string rank;
    public List<string> prizes;

    public bool IsPrizeInRange(int rank)
    {
        var values = this.rank.Split('-');
        if (values.Length == 2)
        {
            return int.Parse(values[0]) <= rank && int.Parse(values[1]) >= rank;
        }
        
        return int.Parse(this.rank) == rank;
    }
}
