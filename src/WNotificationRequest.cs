/*
 * Logs an analytics event when the notification prompt starts, and on "yes" enables local
 * notifications, closes the window and logs confirmation.
 */
using UnityEngine;

public class WNotificationRequest : MonoBehaviour
{
	private void Start()
	{
		WrapperClass.LogEvent("Ask Enable Notification", null, true);
	}

	public void OnButtonClicked(string btnName)
	{
		switch (btnName)
		{
			case "yes":
				Singleton<Core>.Instance.localNotificationManager.EnableNotification();
				Singleton<Core>.Instance.windowManager.CloseActiveWindow();
				WrapperClass.LogEvent("Confirm Enable Notification", null, true);
				break;
			case "close":
				Singleton<Core>.Instance.windowManager.CloseActiveWindow();
				break;
		}
	}
}
