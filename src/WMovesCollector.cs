/*
 * Shows the active event's progress, reward and remaining time, and lets the player claim the
 * reward once the target is reached. On open it animates a progress bar from the count before the
 * last AddMovesCount to the current count. It then offers the claim: a button in the main game
 * scene, or a delayed claim popup in the Decor scene. Both claim paths set the saved claim flag,
 * save it and push it to Firebase. The close handler picks the next UI from the scene and the
 * showWindowOnClosed flag given by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;
using FirebaseBackend;

public class WMovesCollector : WindowBase
{
	public struct WMovesCollectorData
	{
		public bool showWindowOnClosed;
	}

	public TextMeshProUGUI progressText;
	public TextMeshProUGUI rewardText;
	public TextMeshProUGUI timeLeftText;
	public TextMeshProUGUI descText;
	public Button claimButton;
	public Button closeButton;

	public Slider progressSlider;
	public WMovesCollectorData initData;

	/// <summary>
	/// data must be a boxed WMovesCollectorData; the calls in MovesCollectorButton pass one with
	/// showWindowOnClosed set.
	/// </summary>
	public override void InitWithData(object data)
	{
		initData = (WMovesCollectorData)data;

		AnimateWindowOpen();
		claimButton.gameObject.SetActive(false);

		progressText.text = MovesCollector.Instance.currentMovesCount.ToString();
		rewardText.text = Utilities.GetIcon(MovesCollector.Instance.reward.texture) + MovesCollector.Instance.reward.amountString;

		// Action when claim button in level end
		if (MovesCollector.Instance.IsComplete() && !SaveManager.playerData.privateData.movesCollectorClaim)
		{
			closeButton.gameObject.SetActive(false);
		}

		// Refreshes the time-left text every second while the window exists.
		InvokeRepeating("UpdateView", 0f, 1f);
		// Remaining moves come from the saved count: target 50 with 35 collected shows 15.
		descText.text = string.Format(Utilities.GetTranslationText("moves_friday_desc", "Collect a total of {0} remaining moves to get your reward!"),
		                              MovesCollector.Instance.currentActiveEvent.totalTargetMoves - SaveManager.playerData.privateData.movesCollectorCurrentMovesCount);
		AnimateProgress();
	}
	void AnimateWindowOpen()
	{
		// Opens by scaling the window up from almost zero and sliding the time panel from 0 to
		// -110, both on unscaled time so they play regardless of timeScale.
		transform.Find("Window").localScale = new Vector3(0.001f, 0.001f, 1f);

		transform.Find("Time").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		gameObject.SetActive(true);

		transform.Find("Window").DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);

		transform.Find("Time").GetComponent<RectTransform>().DOAnchorPosY(-110f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
	}
	void AnimateWindowClose()
	{
		transform.Find("Window").DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);

		// CloseWindow waits for the slide to finish so the closing animation is seen.
		transform.Find("Time").GetComponent<RectTransform>().DOAnchorPosY(0, 0.2f).SetEase(Ease.OutBack).SetUpdate(true)
		.OnComplete(() =>
		{
			GetComponent<WindowController>().CloseWindow();
		});
	}

	public override void OnWindowClosed()
	{
		// NOTE : Currently this event call once when collecting event was done in level end.
		if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainGame)
		{
			// Callers that set showWindowOnClosed move on to the head-start booster window;
			// otherwise the DecorSceneController UI is tweened back in.
			if (initData.showWindowOnClosed)
			{
				Core.Instance.windowManager.ShowWindow("Decor/WHeadStartBooster", null, true);
			}
			else
			{
				var decorSceneController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
				decorSceneController.TweenInAllUI();
			}
		}
		else if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Decor)
		{
			EventPanel.Instance.TweenInItem();
		}
	}

	void UpdateView()
	{
		if (MovesCollector.Instance.currentActiveEvent == null)
		{
			return;
		}

		// Completed and claimed shows a completion message, otherwise the countdown; Expired and
		// NotReady both show the event-over text.
		if (MovesCollector.Instance.currentActiveEvent.Status == EventStatus.OnProgress)
		{
			if (MovesCollector.Instance.IsComplete() && SaveManager.playerData.privateData.movesCollectorClaim)
			{
				timeLeftText.text = Utilities.GetTranslationText("event_complete_desc", "You have completed this event");
			}
			else
			{
				timeLeftText.text = Utilities.GetTranslationText("time_left", "Time Left") + " : " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(MovesCollector.Instance.currentActiveEvent.GetEventTimeLeft(), true);
			}
		}
		else
		{
			timeLeftText.text = Utilities.GetTranslationText("event_expired_desc", "This event is over");
		}
	}

	void ProgressBarSetValue(float value, float total)
	{
		// Maps value onto the slider's range: with maxValue 1 and total 50, a value of 25 gives
		// 0.5.
		progressSlider.normalizedValue = progressSlider.maxValue / total * value;
	}

	void AnimateProgress()
	{
		StartCoroutine(ProgressAnimation());
	}

	IEnumerator ProgressAnimation()
	{
		float start = MovesCollector.Instance.movesCountBeforeAddMovesLeft;
		float end = MovesCollector.Instance.currentMovesCount;
		float totalMoves = MovesCollector.Instance.currentActiveEvent.totalTargetMoves;

		// movesLeft is 0 when nothing was added since the last animation, so the bar jumps
		// straight to the saved count.
		if (MovesCollector.Instance.movesLeft == 0)
		{
			ProgressBarSetValue(MovesCollector.Instance.currentMovesCount, totalMoves);
			progressText.text = string.Format("{0}/{1}", Mathf.Clamp(MovesCollector.Instance.currentMovesCount, 0, totalMoves), totalMoves);
		}
		else
		{
			var delay = new WaitForSeconds(.01f);
			do
			{
				yield return delay;
				// Each 0.01 s step adds movesLeft/total. Example: from 40 to 50 with 15 added and
				// target 50, each step is 0.3, so 34 steps run; the do-while always runs at least
				// one.
				start += MovesCollector.Instance.movesLeft / totalMoves;

				ProgressBarSetValue(start, totalMoves);
				// The label rounds and clamps to 0..target, so a value past the target is shown as
				// the target.
				progressText.text = string.Format("{0}/{1}", Mathf.Clamp(Mathf.RoundToInt(start), 0, totalMoves), totalMoves);
			} while (start < end);
		}

		// Action when claim button in level end
		if (MovesCollector.Instance.IsComplete() && !SaveManager.playerData.privateData.movesCollectorClaim)
		{
			if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainGame)
			{
				claimButton.gameObject.SetActive(true);
			}
			else if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Decor)
			{
				// In Decor the reward goes through the shared claim popup after a 0.5 s delay.
				DOVirtual.DelayedCall(.5f, () =>
				{

					Core.Instance.windowManager.ShowClaimReward(null, new List<RegularData> { MovesCollector.Instance.reward }, () =>
					{
						SaveManager.playerData.privateData.movesCollectorClaim = true;
						SaveManager.SaveGame(true, false, true);
						FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object> { { "private/bv", true } });
					}, () =>
					{
						closeButton.gameObject.SetActive(true);
					});
				});
			}
		}

		// Cleared so reopening the window shows the stored count without replaying the animation.
		MovesCollector.Instance.movesLeft = 0;

		yield return 0;
	}

	public void OnButtonClick(string name)
	{
		switch (name)
		{
			case "claim":
				// Returns early once claimed, so a second press adds nothing.
				if (SaveManager.playerData.privateData.movesCollectorClaim)
				{
					return;
				}

				//add reward
				Utilities.AddRegular(MovesCollector.Instance.reward, true);

				SaveManager.playerData.privateData.movesCollectorClaim = true;
				closeButton.gameObject.SetActive(true);

				//claimed effect
				claimButton.transform.DOScale(0, 0.2f);
				claimButton.gameObject.SetActive(false);

				//save
				SaveManager.SaveGame(true, false, true);
				FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
				{
					{"private/bv", SaveManager.playerData.privateData.movesCollectorClaim},
				});
				break;

			case "close":
				AnimateWindowClose();
				break;
		}
	}
}
