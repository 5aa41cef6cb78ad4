/// <summary>
/// Local notification ids; clickedNotificationID holds one after a tap.
/// </summary>
public enum LocalNotificationID
{
    LifeFull,
    SpinWheel
}
