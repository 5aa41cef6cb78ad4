/// <summary>
/// Four states of an event, from not ready to expired.
/// </summary>
public enum EventStatus
{
    NotReady,
    Countdown,
    OnProgress,
    Expired
}
