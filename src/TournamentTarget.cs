/*
 * Tournament progress rules: each target lists game conditions and a progress gain, and each
 * condition packs its rule into a space-separated target string of the form "<status> <operator>
 * <value>".
 */
using System.Collections.Generic;

public class TournamentTarget
{
    public const string PROGRESS_GAIN_GAME_TARGET = "target";
    public const string PROGRESS_GAIN_GAME_VALUE ="value";
    public List<TournamentGameCondition> conditions;
    public string progressGain;
}

public class TournamentGameCondition
{
    public string target;
    public int consecutive;

    /// <summary>
    /// Maps the parsed status to a sprite name, or null for statuses without one; it goes through
    /// Status, so target is parsed on each call.
    /// </summary>
    public string GetTargetSprite()
    {
        switch (Status)
        {
            case Status.generate_drill:
                return "drill";
            case Status.generate_bomb:
                return "bomb";
            case Status.generate_battery:
                return "battery";
            case Status.destroy_tile_red:
                return "red_tile";
            case Status.destroy_tile_green:
                return "green_tile";
            case Status.destroy_tile_blue:
                return "blue_tile";
            case Status.destroy_tile_yellow:
                return "yellow_tile";
            case Status.destroy_tile_purple:
                return "purple_tile";
            case Status.destroy_tile_cyan:
                return "cyan_tile";
            case Status.earn_points:
                return "gold_trophy";
            default:
                return null;
        }
    }

    /// <summary>
    /// A target of exactly "0" marks an empty condition; Operator and TargetValue index past its
    /// single word, so check this first.
    /// </summary>
    public bool IsNull
    {
        get
        {
            if (target == "0")
            {
                return true;
            }

            return false;
        }
    }

    public Status Status
    {
        // First word of target parsed as a Status name; Enum.Parse throws if it names no member.
        get { return (Status)System.Enum.Parse(typeof(Status), target.Split(' ')[0]); }
    }

    public string Operator
    {
        get { return target.Split(' ')[1]; }
    }

    public int TargetValue
    {
        get { return int.Parse(target.Split(' ')[2]); }
    }
}
