/*
 * Shows a booster info panel with the current booster's localized title, icon and a message, and
 * animates it in and out on unscaled time. Awake registers the instance as main and hides it. Show
 * and Hide run clip coroutines. SetCancelBtn lifts an outside button above the panel and reroutes
 * its click to cancel the booster, and ResetCancelBtn must follow to undo both changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Yurowm.GameCore;
using Lean.Localization;
using UnityEngine.UI;
using TMPro;

public class BoosterUI : MonoBehaviour {
	public static BoosterUI main;
	public Image icon;
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI text;
	public Button cancel;

	Animation anim;

	bool isAnimating;

	string cancelBtnPrevLayer;
	Button.ButtonClickedEvent cancelBtnPrevAction;

	void Awake () {
		isAnimating = false;
		main = this;
		anim = GetComponent<Animation>();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Clicks are ignored while dialogue 10, 11, 13 or 14 is current; otherwise the booster is
	/// cancelled.
	/// </summary>
	void Cancel() {
		switch (Core.Instance.dialogueManager.currentDialogueId) {
			case 10:
			case 11:
			case 13:
			case 14 :
				return;
		}
		BoosterAssistant.main.Cancel();
	}

	public void ResetCancelBtn() {
		// An empty stored layer means SetCancelBtn added the Canvas itself, so the added
		// components are removed rather than given their layer back.
		if (string.IsNullOrEmpty(cancelBtnPrevLayer)) {
			Destroy(cancel.GetComponent<GraphicRaycaster>());
			Destroy(cancel.GetComponent<Canvas>());
		}
		else {
			cancel.GetComponent<Canvas>().sortingLayerName = cancelBtnPrevLayer;
		}
		cancel.onClick = null;
		cancel.onClick = cancelBtnPrevAction;
		cancel = null;
	}

	public void SetMessage(string message) {
		titleText.text = LeanLocalization.GetTranslationText("booster_" + Utilities.ToSentenceCase(SessionInfo.current.mBooster.itemID.ToString()).Replace(" ", "_").ToLower());
		icon.sprite = SessionInfo.current.mBooster.icon;
		text.text = message;
	}

	public void SetCancelBtn(Button btn) {
		cancel = btn;
		Canvas c = btn.GetComponent<Canvas>();

		if (c != null) {
			cancelBtnPrevLayer = c.sortingLayerName;
		}
		else {
			cancelBtnPrevLayer = string.Empty;
			// Adding a GraphicRaycaster also brings a Canvas, since Unity requires one for it, so
			// the Canvas can be fetched on the next line.
			btn.gameObject.AddComponent<GraphicRaycaster>();
			c = btn.GetComponent<Canvas>();
			c.overrideSorting = true;
		}
		
		c.sortingLayerID = SortingLayer.NameToID("Top Layer Canvas");
		c.sortingOrder = 1;

		// The original click event is kept whole and put back by ResetCancelBtn.
		cancelBtnPrevAction = cancel.onClick;

		cancel.onClick = new Button.ButtonClickedEvent();
		cancel.onClick.AddListener(Cancel);
	}

	public IEnumerator Show () {
		isAnimating = true;
		
		gameObject.SetActive(true);
		yield return StartCoroutine(Play("BoosterInfoShow"));
		
		isAnimating = false;
	}

	public IEnumerator Hide () {
		isAnimating = true;
		
		yield return StartCoroutine(Play("BoosterInfoHide"));
		gameObject.SetActive(false);

		isAnimating = false;
	}

	IEnumerator Play (string clip) {
		anim.Play(clip);

		// The clip is advanced by unscaled time, so it plays even when Time.timeScale is zero.
		// Sampling with the component enabled only briefly keeps its own update from moving the
		// clip.
		while (clip != string.Empty) {
			anim[clip].time += Time.unscaledDeltaTime;
			anim.enabled = true;
			anim.Sample();
			anim.enabled = false;
			if (anim[clip].time >= anim[clip].length) clip = string.Empty;
			yield return null;
		}
	}
}
