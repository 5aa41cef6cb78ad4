/*
 * Shows a yes/no confirmation dialog built from a WConfirmationData value. The title, description,
 * callbacks and optional button labels are copied in by InitWithData. Each button asks the window
 * manager to close the active window and passes along the matching callback. The "close" button
 * passes none.
 */
using System;
using TMPro;

public class WConfirmation : WindowBase
{
    private Action           confirmAction;
    private Action           declineAction;
    public  TextMeshProUGUI  txtTitle;
    public  TextMeshProUGUI  txtDesc;
    public  TextMeshProUGUI  txtConfirm;
    public  TextMeshProUGUI  txtDecline;
        
	public override void InitWithData(object data)
	{
        WConfirmationData confirmationData = (WConfirmationData)data;
        SetTitle(confirmationData.title);
        SetDescription(confirmationData.description);
        confirmAction = confirmationData.confirmAction;
	    declineAction = confirmationData.declineAction;

        // Labels are replaced only when text is given, so the prefab's default labels stay
        // otherwise.
        if (!String.IsNullOrEmpty(confirmationData.confirmText))
            txtConfirm.text = confirmationData.confirmText;
	    if (!String.IsNullOrEmpty(confirmationData.declineText))
	        txtDecline.text = confirmationData.declineText;
	}

    public void SetTitle(string title)
    {
        txtTitle.text = title;
        // The whole title container is hidden when the title is null or empty.
        txtTitle.transform.parent.gameObject.SetActive(!String.IsNullOrEmpty(title));
    }

	public void SetDescription(string desc)
	{
        txtDesc.text = desc;
	}

	public void OnButtonClick(string btnName)
	{
        SoundManager.PlaySFX("button_click");

		switch (btnName)
		{
			case "no":
				// The decline callback goes to CloseActiveWindow rather than being invoked here.
				Core.Instance.windowManager.CloseActiveWindow(true, declineAction);
			break;
            
			case "close":
				// Closes without either callback.
				Core.Instance.windowManager.CloseActiveWindow();
			break;

			case "yes":
				Core.Instance.windowManager.CloseActiveWindow(true, confirmAction);
			break;
		}
	}
}

/// <summary>
/// Carries the dialog setup. Only the title, description and confirm callback are required by the
/// constructor; the decline callback and both labels default to null.
/// </summary>
[System.Serializable]
public struct WConfirmationData
{
    public string title, description;
    public Action confirmAction, declineAction;
    public string confirmText, declineText;

    public WConfirmationData(string title, string description, Action confirmAction, Action declineAction = null, string confirmText = null, string declineText = null)
    {
        this.title          = title;
        this.description    = description;
        this.confirmAction  = confirmAction;
        this.declineAction  = declineAction;
        this.confirmText    = confirmText;
        this.declineText    = declineText;

    }
}
