/*
 * Shows a loading window whose message is the string passed as data.
 */
using TMPro;

public class WLoading : WindowBase
{
    public TextMeshProUGUI messageText;
    
    public override void InitWithData(object data)
    {
        string message = (string)data;

        messageText.text = message;
    }
}
