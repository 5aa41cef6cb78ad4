/*
 * Handles the buttons of the window shown when a level runs out of moves. Quitting records a
 * failure by level type. It then either returns to the decor scene with a follow-up window, or
 * offers a booster or a retry in place. Watching a rewarded ad grants two moves, logs an analytics
 * event and resumes the session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WFreeMoves : MonoBehaviour
{
	public void OnButtonClick(string name)
	{
		switch (name)
		{
		case "quit":
			GetComponent<WindowController>().CloseWindow(true, true, delegate
			{
				if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
				{
					// For normal levels, the per-level and consecutive fail counters are raised
					// and saved before the lives check.
					LevelData.Instance.currentLevelFailCount++;
					SaveManager.playerData.consecutiveFailCount++;
					SaveManager.SaveGame();
					// With no lives and no infinite life, the decor scene loads and shows the
					// more-lives window. The return skips the booster and retry offers.
					if (LifeManager.Instance.CurrentLives <= 0 && !LifeManager.Instance.IsInfiniteLife)
					{
						Core.Instance.LoadScene(SceneID.DecorScene, null, null, delegate
						{
							Core.Instance.windowManager.ShowWindow("Decor/WMoreLives");
						});
						return;
					}
					// A non-null row means a booster offer applies and is passed to its window.
					// Otherwise the retry window opens.
					Google2u.BoosterDataRow boosterDataRow = LevelData.Instance.CheckUseBoosterOffer();
					if (boosterDataRow != null)
					{
						Core.Instance.windowManager.ShowWindow("Game/WUseBoosterOffer", boosterDataRow);
					}
					else
					{
						Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
					}
				}
				else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
				{
					WeeklyEvent.Instance.FailLevel();
					// Weekly event levels leave for the event window once the bypass count is zero
					// or below.
					if (EventBypass.Instance.CurrentBypass <= 0)
					{
						Core.Instance.LoadScene(SceneID.DecorScene, null, null, delegate
						{
							Core.Instance.windowManager.ShowWindow("AllScene/WWeeklyEvent");
						});
					}
					else
					{
						Google2u.BoosterDataRow boosterDataRow2 = LevelData.Instance.CheckUseBoosterOffer();
						if (boosterDataRow2 != null)
						{
							Core.Instance.windowManager.ShowWindow("Game/WUseBoosterOffer", boosterDataRow2);
						}
						else
						{
							Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
						}
					}
				}
				else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
				{
					LevelOfTheDay.Instance.FailLevel();
					// IsFail is checked after FailLevel, so the failure just recorded counts
					// toward it.
					if (LevelOfTheDay.Instance.IsFail())
					{
						Core.Instance.LoadScene(SceneID.DecorScene, null, null, delegate
						{
							GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>().TweenOutAllPanel();
							Core.Instance.windowManager.ShowWindow("Decor/WLevelOfTheDay");
						});
					}
					else
					{
						Google2u.BoosterDataRow boosterDataRow3 = LevelData.Instance.CheckUseBoosterOffer();
						if (boosterDataRow3 != null)
						{
							Core.Instance.windowManager.ShowWindow("Game/WUseBoosterOffer", boosterDataRow3);
						}
						else
						{
							Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
						}
					}
				}
			});
			break;
		case "watch":
			// The reward callback is set before the ad is shown, so the wrapper has AdsGranted to
			// call for this reward.
			WrapperClass.OnRewardGranted = new Action(AdsGranted);
			WrapperClass.ShowAd(AdsID.Helper, AdsTarget.LevelFailed);
			break;
		}
	}

	private void AdsGranted()
	{
		string name = "Watch Ad Moves";
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("Level", Yurowm.GameCore.MonoBehaviourAssistant<FieldAssistant>.main.levelText.text);
		// The level type name is lowercased, and any spaces become underscores.
		dictionary.Add("Level Type", LevelData.Instance.CurrentLevelType.ToString().ToLower().Replace(' ', '_'));
		dictionary.Add("Days Played", Core.Instance.timeManager.GetTotalDaysPlayed());
		dictionary.Add("PlayOn Count", SessionInfo.current.playOnCount);
		dictionary.Add("Sessions Today", SaveManager.playerData.todayTotalSession);
		WrapperClass.LogEvent(name, dictionary);
		// Clears the level's booster usage and marks the ad as watched for the session. It then
		// adds two moves, continues play and closes the window.
		LevelData.Instance.usedBoosterID.Clear();
		SessionInfo.current.alreadyWatchAdsForMoves = true;
		SessionInfo.current.AddMoves(2);
		Yurowm.GameCore.MonoBehaviourAssistant<SessionAssistant>.main.Continue();
		GetComponent<WindowController>().CloseWindow();
	}
}
