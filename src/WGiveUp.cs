/*
 * Shows a give-up confirmation whose icon and text match the level type. On confirm it ends the
 * current session and returns to the decor scene.
 */
using TMPro;
using UnityEngine;
using Lean.Localization;
using UnityEngine.UI;

public class WGiveUp : MonoBehaviour
{
	public Image heartImg;

	public TextMeshProUGUI descText;

	private bool hasOtherConsequences;

	private void Start()
	{
		// Weekly event and level-of-the-day levels swap in their own icon and text. Other levels
		// keep the prefab's icon.
		if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
		{
			heartImg.sprite = Core.Instance.windowAtlas["broken_bypass"];
			descText.text = LeanLocalization.GetTranslationText("giveup_event_desc");
		}
		else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
		{
			heartImg.sprite = Core.Instance.windowAtlas["lose_icon"];
			heartImg.GetComponentInChildren<TextMeshProUGUI>().text = string.Empty;
			descText.text = Utilities.GetTranslationText("giveup_leveloftheday_desc", "You will lose one chance");
		}
		else
		{
			descText.text = LeanLocalization.GetTranslationText("give_up_desc");
		}
	}

	public void OnButtonClicked(string btnName)
	{
		switch (btnName)
		{
		case "confirm":
			// Teardown happens before the scene load. The callback reopens the level-of-the-day
			// window only when that is the current level type.
			MonoBehaviourAssistant<FieldAssistant>.main.RemoveField();
			Project.ClearDelegates();
			SessionInfo.RemoveSavedSession();
			SessionInfo.current.isPlaying = false;
			Core.Instance.LoadScene(SceneID.DecorScene, null, null, delegate(object obj)
			{
				if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
				{
					GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>().TweenOutAllPanel();
					Core.Instance.windowManager.ShowWindow("Decor/WLevelOfTheDay");
				}
			});
			break;
		case "cancel":
			Core.Instance.windowManager.CloseActiveWindow();
			break;
		// "understood" is accepted but does nothing here.
		case "understood":
			break;
		}
	}
}
