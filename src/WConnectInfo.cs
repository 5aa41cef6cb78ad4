/*
 * Offers the player a connect prompt on the title screen. "connect" forwards a "login" click to
 * the TitleSceneController. Closing the window asks that controller to check and load the decor,
 * unless a scene is loading or no title controller is present.
 */
using UnityEngine;

public class WConnectInfo : WindowBase
{
	void Awake()
	{

	}

	public void OnButtonClicked(string btnName)
	{
		switch (btnName)
		{
			case "close":
				GetComponent<WindowController>().CloseWindow();
			break;

			case "connect":
				// Assumes the object tagged GameController carries a TitleSceneController.
				GameObject.FindGameObjectWithTag("GameController").GetComponent<TitleSceneController>().OnButtonClicked("login");
			break;
		}
	}

	public override void OnWindowClosed()
	{
		// No decor check while a scene load is in progress.
		if(Core.Instance.isLoadingScene) return;
		
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");

		// Both guards make closing the window harmless outside the title scene.
		if (gameController == null) return;
		if (gameController.GetComponent<TitleSceneController>() == null) return;

		TitleSceneController controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<TitleSceneController>();
		controller.CheckAndLoadDecor();
	}
}
