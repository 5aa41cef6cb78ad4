using System;

/// <summary>
/// acceptedAction runs when the helper's rewarded ad was watched, declinedAction when the window
/// closed without it.
/// </summary>
public class WHelperData
{
    public string spriteName;
    public string description;
    public Action acceptedAction;
    public Action declinedAction;
}
