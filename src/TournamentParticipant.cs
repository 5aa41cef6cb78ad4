/// <summary>
/// Three string fields for one player: id, progress and facebookId.
/// </summary>
public class TournamentParticipant
{
    public string id;
    public string progress;
    public string facebookId;
}
