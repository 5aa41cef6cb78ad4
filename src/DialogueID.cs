/// <summary>
/// Values are the Id column of DialogueEventData.
/// </summary>
public enum DialogueID
{
    Game_Opening = 0,
    DoubleDrill_Tutorial = 30,
    DoubleBomb_Tutorial = 31,
    DoubleBattery_Tutorial = 32,
    DailyLogin_Tutorial = 33
}
