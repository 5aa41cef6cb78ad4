/*
 * Shows the opening of a weekly event reward box and hands out its rewards. Start takes the
 * event's next reward, its index and its reward data. OnWindowOpen runs PlayOpenAnim, which opens
 * the box at that index and then chains into TweenOutAllRewards to fly each reward item out of the
 * box. OnButtonClick grants the rewards on "ok" and claims the event reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class WOpenEventBox : WindowBase
{
	public  GameObject			rewardTemplate;
	public  Transform 			banner;
	public  Transform			rewardContainer;
	public	Button				okButton;
	public	HorizontalLayoutGroup horGroup;
	/// <summary>
	/// Indexed by boxIdx, so the boxes follow the order of the event's reward list; boxAr[0] is the
	/// launch point for every reward item.
	/// </summary>
	public  List <GameObject> 	boxAr;
	public	RectTransform		wellDoneText;
	List <RegularData> 			rewardList;
	GameObject[] 				rewardGOAr;
	/// <summary>
	/// Position of the current reward in the event's reward list; it picks the box object and the
	/// clip "OpenEventBox"+boxIdx, and a value of 2 adds the well done text.
	/// </summary>
	int							boxIdx;

	// Use this for initialization
	void Start () {
		
		var debug				= WeeklyEvent.Instance.currentActiveEvent.GetNextReward();
		
		boxIdx					= WeeklyEvent.Instance.currentActiveEvent.rewards.IndexOf(debug);
		rewardList				= debug.GetRewardsData();
	}
	
	public override void OnWindowOpen ()
	{
		StartCoroutine(PlayOpenAnim());
	}

	IEnumerator PlayOpenAnim()
	{
		//Play SFX
		SoundManager.PlaySFX ("starbox_open");
		banner.DOScaleY(1, 0.15f);

		yield return new WaitForSeconds (0.1f);
		// boxIdx is first read here, after the first yield, so a box must exist at that index.
		boxAr[boxIdx].gameObject.SetActive(true);

		yield return new WaitForEndOfFrame ();
		var 	anim = boxAr[boxIdx].GetComponent<Animation>();
				anim.enabled  = true;
				anim.Play("OpenEventBox"+boxIdx);

		// Only index 2 gets the well done text: it starts at zero width in the centre, then after
		// 0.3 s slides down 200 units and widens.
		if(boxIdx == 2)
		{
			wellDoneText.localScale = new Vector3 (0, 1, 1);
			wellDoneText.localPosition = Vector3.zero;
			DOVirtual.DelayedCall(0.3f, ()=>{
				wellDoneText.DOAnchorPos(new Vector3 (0f, -200f, 0), 0.5f);
				wellDoneText.DOScaleX(1, 0.4f).SetEase (Ease.OutExpo).SetDelay(0.05f);
			});
		}

		// Polls once per frame until the clip ends, so the rewards appear only after the box has
		// opened.
		while (anim.IsPlaying("OpenEventBox"+boxIdx))
			yield return null;
		anim.Stop ();

		StartCoroutine(TweenOutAllRewards());
	}
	
	//Instantiate all rewards after 
	IEnumerator TweenOutAllRewards()
	{
		rewardGOAr = new GameObject[rewardList.Count];
		
		//Instantiate game objects, use animated childr transform. 
		for(var i=0; i < rewardList.Count; i++)
		{
			var debug  			= GameObject.Instantiate(rewardTemplate, Vector3.zero, Quaternion.identity, rewardContainer) as GameObject;
				debug.SetActive(true);
				
				// Items start at zero scale, so they stay invisible while the layout group places
				// them during the one second wait.
				debug.transform.localScale = Vector3.zero;
			rewardGOAr[i]		= debug;
		}
		
		yield return new WaitForSeconds (1f);
		
		// The layout group has set the final slots; removing it keeps it from moving the items
		// back while they are tweened.
		Destroy(horGroup);
		
		// Example: 3 rewards give 3*0.4+1 = 2.2 s; the last item starts at 0.8 s and lands at 1.8
		// s, so the OK button appears after every item has landed.
		float totalDur			= rewardList.Count*0.4f + 1f;
		
		for(var i=0; i < rewardList.Count; i++)
		{
			var	startPos 		= rewardGOAr[i].transform.position;
			// Each item jumps to 10 units above the first box and tweens back to its recorded
			// slot, 0.4 s after the previous one; each flight punches the chest as it starts.
			rewardGOAr[i].transform.position = new Vector3 (boxAr[0].transform.position.x, boxAr[0].transform.position.y + 10, boxAr[0].transform.position.z);
			
			rewardGOAr[i].transform.DOScale(1, 0.7f).SetDelay (0.4f*i);
			rewardGOAr[i].transform.DOMove (startPos, 1).SetDelay (0.4f*i).SetEase (Ease.InBack).OnStart(()=>{
				PunchChest ();
			});;
			
			var button			= rewardGOAr[i].GetComponent<Button>();
			var icon			= rewardGOAr[i].transform.Find ("Icon").GetComponent<Image>();
			var amount			= rewardGOAr[i].transform.Find ("Amount").GetComponent<TextMeshProUGUI>();

			if(Debug.isDebugBuild)
			Debug.Log ("Reward " + rewardList[i].name + " " + rewardList[i].texture);

			button.interactable = false;
			icon.sprite			= Core.Instance.iconsAtlas[rewardList[i].texture];
			icon.SetNativeSize ();
			icon.FitImageIntoRect (100, 100);
			amount.text			= rewardList[i].amountString;
		}
		
		yield return new WaitForSeconds (totalDur);
		
		
		//Show elements that needed to be shown
		okButton.transform.DOScale (Vector3.one, 0.8f);
	}

	public void PunchChest(){
		boxAr[boxIdx].transform.DOPunchScale(Vector3.one*0.03f, 0.35f, 10, 1).SetEase(Ease.OutBack);
		SoundManager.PlaySFX ("prize_tween");
	}
	
	public void OnButtonClick (string btnName)
	{
		//SFX
		SoundManager.PlaySFX ("button_click");
		
		switch(btnName)
		{
		case "ok":
			//Close and show callback
			Core.Instance.tooltipManager.HideTooltipImmediately();

			// Grants the rewards read in Start, then claims the event reward before the window
			// closes.
			Utilities.AddRegular (rewardList, true);
			WeeklyEvent.Instance.currentActiveEvent.ClaimReward();
			
			Core.Instance.windowManager.CloseActiveWindow(true);
			break;
		}
	}
	
}
