/// <summary>
/// Per-player tournament record; rank stays -1 unless the source sets it.
/// </summary>
public class UserTournamentData
{
    public string userId;
    public string room;
    public int progress;
    public int rank = -1;
    public string facebookId;
    public string playerName;
    public bool hasClaimed;
    public bool hasJoined;
    
}
