/*
 * Progress milestone with its prize list; both getters treat the value "0" as none, giving null
 * prizes or a target of 0, and otherwise parse the strings.
 */
using System.Collections.Generic;

public class TournamentProgressPrize
{
    public string target;
    public List<string> prizes;
    public List<RegularData> PrizesData
    {
        get
        {
            if (prizes[0] == "0")
            {
                return null;
            }

            return Utilities.ParseRegular(prizes, ParseRegularFormat.NormalWithAmount);
        }
    }

    public int GetProgressTarget
    {
        get
        {
            if (target == "0")
            {
                return 0;
            }
            return int.Parse(target);
        }
    }
}
