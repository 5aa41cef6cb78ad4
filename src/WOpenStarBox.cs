/*
 * Shows the star box reward window. Start picks a reward table by the player's box target level
 * and generates the rewards, and OnWindowOpen plays the opening clip and then flies the reward
 * items out of the box. From box target level 3 upward, the last generated reward is held behind a
 * rewarded ad: it appears as a shimmering clapper board button, AdsGranted reveals it, and the
 * "ok" handler drops it if no ad was watched. On "ok" the box progress is reset, the target level
 * rises up to its cap, and the game is saved and pushed to Firebase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using Lean.Localization;
using UnityEngine.UI;
using TMPro;

public class WOpenStarBox : WindowBase
{
	public	GameObject			rewardTemplate;
	public	Animation			windowAnimation;
	public	Transform			rewardContainer;
	public	Button				okButton;
	public	Transform			boxParent;
	public	Image				boxBase, boxBack;
	public	HorizontalLayoutGroup horGroup;

	List <RegularData> 			rewardList;
	
	GameObject[] 				rewardGOAr;

	/// <summary>
	/// Static callback set from outside; OnWindowClosed runs it once and clears it, so a later
	/// window does not run it again.
	/// </summary>
	public static System.Action OnCloseAction;

	/// <summary>
	/// Set by AdsGranted; it keeps the last reward on "ok" and blocks a second ad for this window.
	/// </summary>
	bool						hasWatchedAds;


	/// <summary>
	/// One entry per box target level, six in all, starting from level 0; each inner PairList pairs
	/// reward strings with a chance list of the same length, and levels past the last entry reuse
	/// it.
	/// </summary>
	static readonly List <List<RewardChance.PairList> > rewardChanceList = new List<List<RewardChance.PairList>> () {
	//1
		new List<RewardChance.PairList> () {
			new RewardChance.PairList(){rewardStr = new List<string>(){"50-100 money"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "2 gem"}, chance = new List<int>(){1}}
		},
	//2
		new List<RewardChance.PairList> () {
			new RewardChance.PairList(){rewardStr = new List<string>(){"50-100 money"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "3 gem"}, chance = new List<int>(){1}}
		},
		//3
		new List<RewardChance.PairList> () {
			new RewardChance.PairList(){rewardStr = new List<string>(){"50-100 money"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "3 hammer"}, chance = new List<int>(){1}}
		},
		//4
		new List<RewardChance.PairList> () {
			new RewardChance.PairList(){rewardStr = new List<string>(){"75-125 money"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "3 saw"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "3 gem"}, chance = new List<int>(){1}}
		},
		//5
		new List<RewardChance.PairList> () {
			new RewardChance.PairList(){rewardStr = new List<string>(){"75-125 money"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "3 scraper"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "3 gem"}, chance = new List<int>(){1}}
		},
		//6
		new List<RewardChance.PairList> () {
			new RewardChance.PairList(){rewardStr = new List<string>(){"50-150 money", "2-3 gem"}, chance = new List<int>(){8, 2}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "1 booster"}, chance = new List<int>(){1}},
			new RewardChance.PairList(){rewardStr = new List<string>(){ "1 booster"}, chance = new List<int>(){1}}
		},
	};

	// Use this for initialization
	void Start () {
		hasWatchedAds			= false;
		Core.Instance.windowManager.blackBG.SetActive(false);

		// Clamps the level to the last table: a level of 7 gives Min(7, 5) = 5, the sixth table.
		int targetIdx			= Mathf.Min(SaveManager.playerData.privateData.boxTargetLevel, rewardChanceList.Count-1);

		rewardList				= RewardChance.GenerateRewards(rewardChanceList[targetIdx]);
	}
	
	public override void OnWindowOpen ()
	{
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

		windowAnimation.Play("OpenStarBox");
		while (windowAnimation.IsPlaying("OpenStarBox"))
			yield return null;
		windowAnimation.Stop ();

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

				debug.transform.localScale = Vector3.zero;
			rewardGOAr[i]		= debug;
		}

		yield return new WaitForSeconds (1f);

		Destroy(horGroup);

		// Example: 3 rewards give 3*0.4+1 = 2.2 s, past the last landing at 0.8+1 = 1.8 s.
		float totalDur			= rewardList.Count*0.4f + 1f;
		
		for(var i=0; i < rewardList.Count; i++)
		{
			var	startPos 		= rewardGOAr[i].transform.position;
			// Items start 10 units above the box back and tween down into the slots the layout
			// group gave them, each starting 0.4 s after the previous one.
			rewardGOAr[i].transform.position = new Vector3 (boxBack.transform.position.x, boxBack.transform.position.y + 10, boxBack.transform.position.z);
			
			rewardGOAr[i].transform.DOScale(1, 0.7f).SetDelay (0.4f*i);
			rewardGOAr[i].transform.DOMove (startPos, 1).SetDelay (0.4f*i).SetEase (Ease.InBack).OnStart(()=>{
				PunchChest ();
			});;
			
			var button			= rewardGOAr[i].GetComponent<Button>();
			var icon			= rewardGOAr[i].transform.Find ("Icon").GetComponent<Image>();
			var amount			= rewardGOAr[i].transform.Find ("Amount").GetComponent<TextMeshProUGUI>();

			if(Debug.isDebugBuild)
			Debug.Log ("Reward " + rewardList[i].name + " " + rewardList[i].texture);

			// At level 3 or higher the last item becomes the ad slot: a yellow background,
			// clickable, a clapper board icon and amount text with zero alpha until AdsGranted
			// fades it in.
			if(i == rewardList.Count-1 && SaveManager.playerData.privateData.boxTargetLevel >= 3)
			{
				rewardGOAr[i].GetComponent<Image>().sprite = Core.Instance.windowAtlas["yellow_button"];
				button.interactable = true;
				icon.sprite			= Core.Instance.windowAtlas["clapper_board"];
				amount.color		= new Color (0.3f, 0.3f, 0.3f, 0f);

				Utilities.AddShimmerEffect (rewardGOAr[i], 5, 0.25f, 1f);
			}
			else
			{
				button.interactable = false;
				icon.sprite			= Core.Instance.iconsAtlas[rewardList[i].texture];
			}
			
			icon.SetNativeSize ();
			icon.FitImageIntoRect (130, 130);
			// The amount is set for the ad slot too; only its zero alpha hides it.
			amount.text			= rewardList[i].amountString;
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
			Core.Instance.windowManager.CloseActiveWindow(true);
			Core.Instance.tooltipManager.HideTooltipImmediately();

			// Without a watched ad, the reward behind the ad slot is removed and so is not
			// granted.
			if (!hasWatchedAds && SaveManager.playerData.privateData.boxTargetLevel >= 3) {
				rewardList.RemoveAt (rewardList.Count - 1);
			}
			Utilities.AddRegular(rewardList, true);

			//Flag box OFF
			LevelStar.Instance.BoxProgress = 0;
			
			//Increment target
			if(SaveManager.playerData.privateData.boxTargetLevel < LevelStar.BOX_TARGET.Length-1)
			{
				SaveManager.playerData.privateData.boxTargetLevel++;
			}

			// Saves locally, then sends starBoxProgress to Firebase under the "private/h" key.
			SaveManager.SaveGame(true,false,true);
			FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>()
			{
				{"private/h", SaveManager.playerData.privateData.starBoxProgress}
			});
			
			break;
		case "ads":

			// Only one ad can be redeemed per window.
			if (hasWatchedAds) {
				return;
			}
			if(WrapperClass.IsAdReady(AdsID.Neutral, AdsTarget.StarBox))
				Core.Instance.windowManager.ShowWindow ("AllScene/WAdsConfirmation", new WConfirmationData((LeanLocalization.GetTranslationText ("star_box")), (LeanLocalization.GetTranslationText ("ads_free_item")), () => {
					// Clearing the delegate before adding AdsGranted leaves it as the only
					// handler, so a grant does not also reach earlier subscribers.
					WrapperClass.OnRewardGranted = null;
					WrapperClass.OnRewardGranted += AdsGranted;

					WrapperClass.ShowAd(AdsID.Neutral, AdsTarget.StarBox);
				}), true);
			else 
				Core.Instance.windowManager.ShowInfo(LeanLocalization.GetTranslationText ("no_ads_available"), LeanLocalization.GetTranslationText("no_ads"), LeanLocalization.GetTranslationText ("ok"), ()=>{
					Core.Instance.windowManager.CloseActiveWindow(true);
				});	
			break;
		}
	}

	void AdsGranted()
	{
		hasWatchedAds = true;

		// The ad slot is always the last item, the same reward the "ok" case would otherwise
		// remove.
		var	target = rewardGOAr [rewardList.Count - 1];

		Utilities.RemoveShimmerEffect (target);
		target.GetComponent<Image> ().sprite = Core.Instance.windowAtlas["check_bg"];
		var	icon   = target.transform.Find("Icon").GetComponent <Image>();
		var amount = target.transform.Find("Amount").GetComponent <TextMeshProUGUI>();
		// Fades the amount text from the transparent gray set at creation to opaque gray.
		amount.DOColor (new Color (0.3f, 0.3f, 0.3f), 0.25f).SetDelay (0.25f);
		// The icon fades out, switches from the clapper board to the reward's own icon, then fades
		// back in.
		icon.DOFade (0,0.25f).OnComplete( ()=> {
			icon.sprite	= Core.Instance.iconsAtlas[rewardList[rewardList.Count - 1].texture];
			icon.DOFade(1,0.25f);
		}); 
	}
}
