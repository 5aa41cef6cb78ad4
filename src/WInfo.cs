/*
 * A general message dialog with a title, a message, an optional close button and up to two action
 * buttons. InitWithData sets it up from a WInfoData value. The Set* methods let callers change the
 * text and buttons afterwards. Button clicks invoke the stored actions, and closedAction runs
 * whenever the window closes.
 */
using System;
using TMPro;
using UnityEngine.UI;

public class WInfo : WindowBase
{
	public TextMeshProUGUI txtTitle;
	public TextMeshProUGUI txtMessage;
	public Button positiveButton;
	public Button negativeButton;
	public Button closeButton;

	public Action positiveAction, negativeAction, closedAction;

	public override void InitWithData(object data)
	{
		WInfoData dataStruct = (WInfoData)data;

		this.txtTitle.text = dataStruct.title;
		this.txtMessage.text = dataStruct.message;

		closeButton.gameObject.SetActive(dataStruct.hasCloseButton);
		// Whether the back button may close this window is set per message.
		this.gameObject.GetComponent<WindowController>().closableByPressingBack = dataStruct.closeableByPressingBack;

		// An empty positive label falls back to "OK". A missing positive action falls back to just
		// closing the window.
		this.positiveButton.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = string.IsNullOrEmpty(dataStruct.posButtonText) ? "OK" : dataStruct.posButtonText;
		this.positiveAction = dataStruct.posAction == null
			? () => { this.GetComponent<WindowController>().CloseWindow(); }
			: dataStruct.posAction;
		// With no negative text the button is hidden, and any negativeAction set earlier is left
		// unchanged.
		if (String.IsNullOrEmpty(dataStruct.negButtonText))
			this.negativeButton.gameObject.SetActive(false);
		else
		{
			this.negativeButton.gameObject.SetActive(true);
			this.negativeButton.GetComponentInChildren<TextMeshProUGUI>().text = dataStruct.negButtonText;
			this.negativeAction = dataStruct.negAction == null
				? () => { this.GetComponent<WindowController>().CloseWindow(); }
				: dataStruct.negAction;
		}
	}

	public void SetPositiveButton(string posButtonText, Action posButtonAction)
	{
		// An empty label hides the button. The action is still replaced, even with null.
		if (!String.IsNullOrEmpty(posButtonText))
			this.positiveButton.gameObject.SetActive(true);
		else
			this.positiveButton.gameObject.SetActive(false);
		this.positiveButton.GetComponentInChildren<TextMeshProUGUI>().text = posButtonText;
		this.positiveAction = posButtonAction;
	}

	public void SetNegativeButton(string negButtonText, Action negButtonAction)
	{
		if (!String.IsNullOrEmpty(negButtonText))
			this.negativeButton.gameObject.SetActive(true);
		else
			this.negativeButton.gameObject.SetActive(false);
		this.negativeButton.GetComponentInChildren<TextMeshProUGUI>().text = negButtonText;
		this.negativeAction = negButtonAction;
	}

	public void SetTitle(string title)
	{
		this.txtTitle.text = title;
	}

	public void SetMessage(string message)
	{
		this.txtMessage.text = message;
	}

	public void OnButtonClick(string btnName)
	{
        SoundManager.PlaySFX("button_click");

        switch (btnName)
		{
			case "pos":
				// A null action makes the button do nothing; no default close is applied here.
				if (this.positiveAction != null) this.positiveAction();
				break;
			case "neg":
				if (this.negativeAction != null) this.negativeAction();
				break;
		}
	}

	public override void OnWindowClosed()
	{
		if (closedAction != null) closedAction();
	}
}
