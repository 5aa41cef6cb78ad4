/*
 * Shows a tournament prize box and grants its rewards. InitWithData receives the rank and reward
 * list, and OnWindowOpen loads box sprites by rank and plays the opening clip. TweenOutAllRewards
 * then flies each reward out of the box before growing the OK button. On "ok" the rewards are
 * granted and the window closes, and OnCloseAction runs once on close.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class WOpenTournamentPrize : WindowBase
{
	public	GameObject			rewardTemplate;
	public	Animation			windowAnimation;
	public	Transform			rewardContainer;
	public	Button				okButton;
	public	Transform			boxParent;
	public	Image				boxBase, boxBack, boxCover;
	public	HorizontalLayoutGroup horGroup;

	/// <summary>
	/// Set in InitWithData, which has to run before OnWindowOpen, because the rank and the rewards
	/// are read from it.
	/// </summary>
	WOpenTournamentPrizeData	data;

	GameObject[] 				rewardGOAr;

	/// <summary>
	/// Static callback; OnWindowClosed runs it once and clears it, so a later window does not
	/// repeat it.
	/// </summary>
	public static System.Action OnCloseAction;

	bool						hasWatchedAds;

	// Use this for initialization
	void Start () {
		Core.Instance.windowManager.blackBG.SetActive(false);
	}

	public override void InitWithData (object data)
	{
		this.data				= (WOpenTournamentPrizeData)data;
	}
	
	public override void OnWindowOpen ()
	{
		// Ranks 0, 1 and 2 map to gold, silver and bronze; any other rank keeps "normal". The
		// three sprites load from paths such as "DecorScene/tournament/gold_gift_top".
		string res = "normal";
		switch (data.rank) {
		case 0:
			res = "gold";
			break;
		case 1:
			res = "silver";
			break;
		case 2:
			res = "bronze";
			break;
		}
		boxBack.sprite = Resources.Load<Sprite> ("DecorScene/tournament/" + res + "_gift_bottom_back");
		boxBase.sprite = Resources.Load<Sprite> ("DecorScene/tournament/" + res + "_gift_bottom_front");
		boxCover.sprite = Resources.Load<Sprite> ("DecorScene/tournament/" + res + "_gift_top");
		StartCoroutine(PlayOpenAnim());
	}
	
	public override void OnWindowClosed ()
	{
		if(OnCloseAction != null)
		{
			OnCloseAction ();
			OnCloseAction	= null;
		}
	}

	IEnumerator PlayOpenAnim()
	{
		//Play SFX
		SoundManager.PlaySFX ("starbox_open");

		windowAnimation.Play("OpenTournamentPrizeBox");
		while (windowAnimation.IsPlaying("OpenTournamentPrizeBox"))
			yield return null;
		windowAnimation.Stop ();

		StartCoroutine(TweenOutAllRewards());
	}
	
	//Instantiate all rewards after 
	IEnumerator TweenOutAllRewards()
	{
		rewardGOAr = new GameObject[data.rewardList.Count];
		
		//Instantiate game objects, use animated childr transform. 
		for(var i=0; i < data.rewardList.Count; i++)
		{
			var debug  			= GameObject.Instantiate(rewardTemplate, Vector3.zero, Quaternion.identity, rewardContainer) as GameObject;
				debug.SetActive(true);

				debug.transform.localScale = Vector3.zero;
			rewardGOAr[i]		= debug;
		}

		// Half a second for the layout group to place the hidden items before it is removed, which
		// then stops it from pulling the tweened items back.
		yield return new WaitForSeconds (0.5f);

		Destroy(horGroup);

		// Example: 4 rewards give 4*0.4+1 = 2.6 s, past the last landing at 1.2+1 = 2.2 s.
		float totalDur			= data.rewardList.Count*0.4f + 1f;
		
		for(var i=0; i < data.rewardList.Count; i++)
		{
			var	startPos 		= rewardGOAr[i].transform.position;
			// Items start 50 units above the box back, then drop into their slots, each starting
			// 0.4 s after the previous one and punching the box as it starts.
			rewardGOAr[i].transform.position = new Vector3 (boxBack.transform.position.x, boxBack.transform.position.y + 50, boxBack.transform.position.z);
			
			rewardGOAr[i].transform.DOScale(1, 0.7f).SetDelay (0.4f*i);
			rewardGOAr[i].transform.DOMove (startPos, 1).SetDelay (0.4f*i).SetEase (Ease.InBack).OnStart(()=>{
				PunchChest ();
			});;
			
			var button			= rewardGOAr[i].GetComponent<Button>();
			var icon			= rewardGOAr[i].transform.Find ("Icon").GetComponent<Image>();
			var amount			= rewardGOAr[i].transform.Find ("Amount").GetComponent<TextMeshProUGUI>();

			if(Debug.isDebugBuild)
			Debug.Log ("Reward " + data.rewardList[i].name + " " + data.rewardList[i].texture);

			button.interactable = false;
			icon.sprite			= Core.Instance.iconsAtlas[data.rewardList[i].texture];
			
			icon.SetNativeSize ();
			icon.FitImageIntoRect (100, 100);
			amount.text			= data.rewardList[i].amountString;
		}
		
		yield return new WaitForSeconds (totalDur);

		
		//Show elements that needed to be shown
		okButton.transform.DOScale (Vector3.one, 0.8f);
	}

	public void PunchChest(){
		boxParent.DOPunchScale(Vector3.one*0.03f, 0.35f, 10, 1).SetEase(Ease.OutBack);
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
			Utilities.AddRegular(data.rewardList, true);
			Core.Instance.windowManager.CloseActiveWindow(true);
			Core.Instance.tooltipManager.HideTooltipImmediately();
			
			break;
		}
	}
}
