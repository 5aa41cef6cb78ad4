using UnityEngine;

/// <summary>
/// Starts the session when the match-3 scene opens: the level is chosen by the current level type,
/// as the next-level path chooses it.
/// </summary>
public class Match3SceneController : MonoBehaviour {
	void Start() {
		if (FindObjectOfType<Core>() == null) return;

		if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
			if (LevelData.Instance.HasPassedNormalLeveling)
				LevelDesign.selected = LevelData.Instance.LoadLevel(SaveManager.playerData.privateData.currentChallengingLevel, true);
			else
				LevelDesign.selected = LevelData.Instance.LoadLevel(SaveManager.playerData.publicData.currentLevelPlayed);
		} else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent) {
			LevelDesign.selected = WeeklyEvent.Instance.currentActiveEvent.GetCurrentLevelDesign();
		} else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay) {
			LevelDesign.selected = LevelOfTheDay.Instance.currentActiveEvent.GetCurrentDesign();
		}

		if (LevelDesign.selected != null)
			MonoBehaviourAssistant<SessionAssistant>.main.StartSession(LevelDesign.selected);
	}
}
