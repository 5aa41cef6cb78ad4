/// <summary>
/// Mail kinds: message, gift, asking for lives, sending lives.
/// </summary>
public enum MailType
{
    MESSAGE,
    GIFT,
    ASK_LIVES,
    SEND_LIVES
}
