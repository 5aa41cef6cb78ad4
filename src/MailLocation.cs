/// <summary>
/// The three mail locations: USER, ADMIN and CLOUD.
/// </summary>
public enum MailLocation
{
    USER,
    ADMIN,
    CLOUD
}
