/*
 * Builds and tears down a grid-based level and plays the reward animations around it. CreateField
 * is a coroutine that spawns slots from the current session's level design, fills them with
 * content, sets up extensions, goals and the tournament counter, and can pause for a frame between
 * steps. TweenOutSlots then pops the slots in and sets initialized once their colliders are back
 * on. AddHeadStartBooster drops event rewards and purchased boosters onto random plain-chip slots
 * through Add, which updates status counters and hands creation to CreateNewContent. Each
 * animation coroutine raises a public flag while it runs, so callers can poll it and wait.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System.Linq;
using Google2u;
using Lean.Localization;
using TMPro;
using Yurowm.GameCore;
using Random = UnityEngine.Random;

/// <summary>
/// Singleton MonoBehaviour. The static main accessor used below, as in main.Add, comes from the
/// MonoBehaviourAssistant base.
/// </summary>
public class FieldAssistant : MonoBehaviourAssistant<FieldAssistant> {

	/// <summary>
	/// Root transform that CreateField creates on every call. All slots and the slot renderer are
	/// parented under it, so HideField and RemoveField act on the whole field through this one
	/// object.
	/// </summary>
	public Transform sceneFolder;

	/// <summary>
	/// Added to sceneFolder in CreateField so that everything under the field root is sorted as one
	/// group.
	/// </summary>
	public SortingGroup sortingGroup;

	public Animator levelCompleteAnimator;
	public Animation starAnimation;
	public CustomResult customResult;
	public Button quitBlackBG;
	public TextMeshProUGUI completeInfoText;
	public TextMeshProUGUI levelText;
	public TextMeshPro earnedText;
	public GameObject movesCounter;
	public CanvasGroup goalContainer;
	public CanvasGroup coinContainer;
	public GameObject skipInfo;
	public Windows.Decor.WBuyBoosters wBuyBoosters;
	/// <summary>
	/// False during CreateField and while the slots tween in. Only TweenSlotsCor sets it to true,
	/// after the slot colliders are enabled again.
	/// </summary>
	public bool initialized = false;
	/// <summary>
	/// True only while AddHeadStartBooster is running.
	/// </summary>
	public bool isAddingHeadStartBooster = false;
	public GemsPanelController gemsPanelController;
	public TextMeshPro resultStarText;
	/// <summary>
	/// Distinct names of the non-modifier contents, other than SimpleChip, in the current level
	/// that have a helper description. Rebuilt by CreateField, and it decides whether helperButton
	/// is shown.
	/// </summary>
	public List<string> slotContentList;

	public GameObject helperButton;
	public GoalPreview goalPreview;
	public TargetPanel uiTargetPanel;
	public BoosterPanel boosterPanel;

	// IAP Chest
	public GameObject iapChestContainer;
	public Animator iapChest;
	public TextMeshProUGUI iapChestAmountText;
	/// <summary>
	/// Raised for the whole run of AnimateIAPChest so callers can wait until it has finished.
	/// </summary>
	public bool isAnimatingIAPChest;

	// Whoopee Wednesday
	public bool isAnimatingWhoopeeWednesday;
    
    // Monday Funday
	public bool isAnimatingMondayFunday;

	// tournament target
	public GameObject tournamentTargetContainer;
	public TextMeshProUGUI tournamentTargetAmountText;
	public Image tournamentTargetImage;
	/// <summary>
	/// The first ongoing tournament, looked up by CreateField for Normal levels. While it is
	/// non-null, Add refreshes tournamentTargetAmountText.
	/// </summary>
	public TournamentData tournamentData;

	/// <summary>
	/// Limits the Monday Funday and Whoopee Wednesday reward drops in AddHeadStartBooster to the
	/// first call on this component for a Normal level. Nothing in this class sets it back to true.
	/// </summary>
	private bool firstInit = true;
	// Use this for initialization
	void Start () {
        // Clears the IAP chest and Whoopee Wednesday flags at startup and localizes the result
        // star text once.
        isAnimatingIAPChest = false;
        isAnimatingWhoopeeWednesday = false;
		resultStarText.text = LeanLocalization.GetTranslationText("awesome");
	}

	/// <summary>
	/// Coroutine that rebuilds the field from SessionInfo.current.design. It creates a fresh root,
	/// the slots, the slot contents, the setup pass for INeedToBeSetup types, the extensions and
	/// the tournament counter, in that order. Callers should run it to completion before
	/// TweenOutSlots or AddHeadStartBooster, because both read the Slot registries it fills.
	/// </summary>
	public IEnumerator CreateField() {
		// Resets per-field state, so a rebuild starts with initialized false and an empty helper
		// list.
		initialized = false;
		isAddingHeadStartBooster = false;
		slotContentList = new List<string>();
		
		// A new root each call. Destroying the previous one is RemoveField's job.
		sceneFolder = new GameObject("SceneFolder").transform;
		sceneFolder.Reset();
		
		sortingGroup = sceneFolder.gameObject.AddComponent <SortingGroup>();

		// The label number is the stored zero-based index plus one. For example,
		// currentLevelPlayed 4 shows the translated "level" text followed by 5. A Normal level
		// uses the challenge counter instead once HasPassedNormalLeveling is true.
		if(LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
		{
			if(LevelData.Instance.HasPassedNormalLeveling)
			{
				levelText.text = LeanLocalization.GetTranslationText("challenge") +" "+ (SaveManager.playerData.privateData.currentChallengingLevel + 1);
			}
			else
			{
				levelText.text = LeanLocalization.GetTranslationText("level") +" "+ (SaveManager.playerData.publicData.currentLevelPlayed + 1);
			}
			
		}else if(LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
		{
			levelText.text = LeanLocalization.GetTranslationText("stage") +" "+ (SaveManager.playerData.privateData.weeklyEventProgress.currentLevel + 1);
		}else if(LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay) {
			levelText.text = Utilities.GetTranslationText("special_level", "Special Level");
		}

		var design = SessionInfo.current.design;

		// Each `if (access.GetAccess()) yield return null` below pauses the build for one frame,
		// but only when GetAccess returns true. Long loops can therefore be spread over several
		// frames.
		DelayedAccess access = new DelayedAccess(0.05f);

		// The slot renderer is optional. It is rebuilt from the positions of all design slots.
		if(SessionInfo.current.rule.slotRenderer) {
			var slotRenderer = Content.Emit(SessionInfo.current.rule.slotRenderer);
			slotRenderer.transform.SetParent(sceneFolder);
			slotRenderer.transform.Reset();
			slotRenderer.Rebuild(design.slots.Select(x => x.position).ToList());
		
			if (access.GetAccess()) yield return null;
		}
		
		// Empties the static slot registry before the new slots are registered, so no position
		// from an earlier field stays in it.
		Slot.all.Clear();

		// Maps each content prefab name to its prefab for the name lookups in the content loop.
		// ToDictionary throws if two prefabs share a name.
		var content = Content.GetPrefabList <ISlotContent>().ToDictionary(x => x.name, x => x);

		Slot slotPrefab = Content.GetPrefab <Slot>();
		// Without a slot prefab no field can be built, so the coroutine stops with an exception.
		if(!slotPrefab) throw new System.Exception("Slot prefab is missing");
		
		foreach(var settings in design.slots) {
			// Places each slot at the centre of its grid cell. For example, position (2,3) with
			// slot_offset s gives world (2.5s, 3.5s, 0).
			Vector3 position = new Vector3(0.5f + settings.position.x, 0.5f + settings.position.y, 0) * MonoBehaviourAssistant <Project>.main.slot_offset;
			var slotObj = Content.Emit(slotPrefab).gameObject;
			slotObj.name = "Slot_"+ settings.position.x +"x"+ settings.position.y;
			slotObj.transform.position = position;
			slotObj.transform.SetParent (sceneFolder);
			
			var slot = slotObj.GetComponent <Slot>();
			slot.position = settings.position;

			// The registry is keyed by grid position. Later lookups such as
			// Slot.all[settings.position] depend on this key.
			Slot.all.Add(slot.position, slot);
			
			if (access.GetAccess()) yield return null;
		}

		// Runs only after every slot is registered and before any content is placed.
		Slot.InitializeAll ();

		foreach(var settings in design.slots) {
			// A content entry whose name has no matching prefab spawns nothing, but it is still
			// checked for the helper list below.
			foreach(SlotContent c in settings.content) {
				if (content.ContainsKey (c.name)) {
					Content.Emit(content [c.name]).Setup (Slot.all[settings.position]);
					if (access.GetAccess()) yield return null;
				}
				// SimpleChip and modifier entries are never listed. Other names are added once,
				// and only if a GameHelperData row with that id has a description that is neither
				// empty nor "-".
				if (c.name != "SimpleChip") {
					if (c.type == SlotContent.Type.Modifier) continue;
					if (slotContentList.Contains (c.name)) continue;
					if (
						GameHelperData.Instance.Rows.Find (x => x._Id == c.name) != null
						&& !string.IsNullOrEmpty (GameHelperData.Instance.Rows.Find (x => x._Id == c.name)._Description)
						&& GameHelperData.Instance.Rows.Find (x => x._Id == c.name)._Description != "-"
					)
						slotContentList.Add (c.name);
				}
			}

			// Sets a sorting order on every SpriteHelper under the slot's chip, including inactive
			// children. The order is 5 * (fieldSize.x + y). For example, fieldSize.x 9 and row 2
			// give 55, so chips in higher rows get higher orders.
			if (Slot.all [settings.position].chip != null) {
				SpriteHelper[] chipSpriteHelpers = Slot.all [settings.position].chip.GetComponentsInChildren<SpriteHelper>(true);
				if (chipSpriteHelpers != null) {
					for (int i = 0; i < chipSpriteHelpers.Length; i++) {
						chipSpriteHelpers [i].SetSorting (5 * (design.fieldSize.x + settings.position.y));
					}
				}
			}
		}

		// The helper button is shown only when at least one content type qualified for the helper
		// list.
		helperButton.SetActive(slotContentList.Count > 0);

		// Second pass for prefabs that implement INeedToBeSetup. It runs after all content is
		// placed. For each such prefab, it collects the live instances of the same runtime type
		// and maps each design position to the first content entry with the prefab's name,
		// dropping positions without one. It then calls OnSetupByContentInfo on every instance
		// whose slot position is in that map.
		foreach (var prefab in content.Values.Where(x => x is INeedToBeSetup)) {
			var list = ILiveContent.GetAll <ISlotContent>(x => x.GetType() == prefab.GetType());

			if(list.Count > 0) {

				Dictionary <int2, SlotContent> infos = design.slots.ToDictionary(x => x.position, x => x.content.FirstOrDefault(y => y.name == prefab.name)).RemoveAll(x => x.Value == null);

				list.Where(x => infos.ContainsKey(x.slot.position)).ForEach(x => (x as INeedToBeSetup).OnSetupByContentInfo(x.slot, infos[x.slot.position]));
				
				if (access.GetAccess()) yield return null;
			}
			if (access.GetAccess()) yield return null;
		}

		// Emits one level extension per design entry and passes it its info. An entry whose Emit
		// result is falsy is skipped.
		foreach(var info in design.extensions) {
			
			ILevelExtension extension = Content.Emit <ILevelExtension>(info.prefab);
			if(extension) {
				extension.info = info;
				extension.Setup(info); 
				
				if (access.GetAccess()) yield return null;
			}
		}

		// Goal counters are forced to refresh only once the whole field and all extensions exist.
		foreach (var g in SessionInfo.current.GetGoals()) {
			g.ForceUpdateCounters ();
		}

		// The tournament counter is shown only on Normal levels that have an ongoing tournament.
		// Its icon comes from the tournament-requirement target while the tournament is counting
		// down or has no room yet, and from the regular target otherwise. The count starts at "0",
		// and Add keeps it current.
		if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
			tournamentData = Core.Instance.tournamentManager.GetAllTournamentData ().Find (x => x.IsTournamentOnGoing);
			if (tournamentData != null) {
				tournamentTargetContainer.SetActive (true);
				if (tournamentData.IsTournamentInCountdown ||
				    (tournamentData.IsTournamentOnGoing && string.IsNullOrEmpty (tournamentData.myTournamentData.room)))
					tournamentTargetImage.sprite = Core.Instance.iconsAtlas [tournamentData.settings.tournamentRequirements.tournamentTargetRequirements [0].conditions [0].GetTargetSprite ()];
				else
					tournamentTargetImage.sprite = Core.Instance.iconsAtlas [tournamentData.settings.targets [0].conditions [0].GetTargetSprite ()];
				tournamentTargetAmountText.text = "0";
			} else {
				tournamentTargetContainer.SetActive (false);
			}
		} else {
			tournamentTargetContainer.SetActive (false);
		}
	}

	/// <summary>
	/// Starts the slot intro animation. initialized turns true only when that animation finishes.
	/// </summary>
	public void TweenOutSlots() {
		StartCoroutine(TweenSlotsCor());
	}
	
	/// <summary>
	/// Disables every slot's collider and scales each slot up from zero with an OutBounce tween.
	/// The tween is delayed by 0.05 s per column, so columns appear left to right.
	/// </summary>
	private IEnumerator TweenSlotsCor() {
		List<Slot> allSlots = Slot.all.Values.ToList();
		for (int i = 0; i < allSlots.Count; i++) 
		{
			allSlots[i].GetComponent<BoxCollider2D>().enabled = false;
		
			allSlots[i].transform.localScale = new Vector3(0, 0, 0);
			allSlots[i].transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBounce).SetDelay(0.05f * allSlots[i].position.x);
		}
	
		// Waits out the longest delay plus the tween length. For example, a field 8 wide waits
		// 8*0.05+0.7 = 1.1 s, which covers the last column (x = 7): 0.35 s of delay plus 0.7 s.
		yield return new WaitForSeconds((SessionInfo.current.design.fieldSize.x * 0.05f) + 0.7f);
	
		for (int i = 0; i < allSlots.Count; i++) 
		{
			allSlots[i].GetComponent<BoxCollider2D>().enabled = true;
		}

		// Waits one more frame after the colliders come back, then marks the field initialized.
		yield return null;
		initialized = true;
	}

	/// <summary>
	/// Coroutine for the IAP chest reward. The chest flies in next to its tooltip and five gem
	/// sprites animate toward it. If the chest is not full, the counter then counts up by 10 and
	/// IAPChest progress is increased. If the chest is full, the gems bounce off and the label
	/// reads "full".
	/// </summary>
	public IEnumerator AnimateIAPChest()
	{
		isAnimatingIAPChest = true;
		// The tooltip serves as the anchor for every path below. It is also scaled in and out, and
		// the chest is reparented onto its parent.
		Transform temp = iapChestContainer.transform.Find("Content/Tooltip");
		iapChestContainer.SetActive(true);
		// When the chest is already full, its animator stays disabled for the whole sequence.
		iapChest.enabled = !IAPChest.Instance.IsFull();
		iapChestAmountText.text = Utilities.GetIcon("gem") + " " + IAPChest.Instance.CurrentOfferProgress();
		iapChest.transform.localScale = Vector3.zero;
		// The chest starts invisible at scale zero, 3 units right of and 2 units below the
		// tooltip.
		iapChest.transform.position = new Vector3(temp.position.x + 3f, temp.position.y - 2, 0);
		iapChest.transform.localScale = Vector2.zero;

		yield return new WaitForSeconds(1f);
		// Over 1 s the chest grows to scale 47.5, while a 0.5 s Catmull-Rom path carries it to a
		// point just right of the tooltip.
		iapChest.transform.DOScale(47.5f, 1f);
		iapChest.transform.DOPath(path: new Vector3[] { iapChest.transform.position, new Vector2(temp.position.x + 1f, temp.position.y + 0.5f), new Vector2(temp.position.x + 0.3f, temp.position.y - 1.2f) }, duration: 0.5f, pathType: PathType.CatmullRom);
		if(!IAPChest.Instance.IsFull())
		{
			yield return new WaitForSeconds(1f);
			SoundManager.PlaySFX("chest_open");
		}
		yield return new WaitForSeconds(1f);
		// Reparenting keeps the chest with the tooltip group for the rest of the animation.
		iapChest.transform.SetParent(temp.parent.transform);
		// Spawns five gem sprites at world (-10,0) on the "Top Layer Canvas" layer with order 999.
		// Gem i starts its path after 0.2*i s, so the last one (i = 4) starts at 0.8 s and lands
		// at 1.8 s.
		for (int i = 0; i < 5; i++) {
			GameObject go = new GameObject("Gems " + i);

			SpriteRenderer g = go.AddComponent<SpriteRenderer>();
			g.sprite = Core.Instance.iconsAtlas["gem"];

			g.sortingOrder = 999;
			g.sortingLayerID = SortingLayer.NameToID("Top Layer Canvas");
			go.transform.position = new Vector2(-10, 0);
			// Full chest: each gem arrives near the chest, plays a knock, then bounces down and
			// away along a second path and is deactivated. The shrink-then-regrow on scale is
			// delayed by 0.5+0.2*(i+1) s.
			if(IAPChest.Instance.IsFull())
			{
				go.transform.DOScale(.5f, 0.5f).SetDelay(0.5f + (0.2f * (i+1))).OnComplete(() => {
					go.transform.DOScale(1, 0.5f);
				});
				
				go.transform.DOPath (path: new Vector3[] {
					go.transform.position,
					new Vector2 (iapChest.transform.position.x - 3, iapChest.transform.position.y + 1.5f),
					new Vector2 (iapChest.transform.position.x - 1, iapChest.transform.position.y - 0.8f)
				}, duration: 1f, pathType: PathType.CatmullRom, pathMode: PathMode.Full3D).SetDelay (0.2f * i).OnComplete (() => {
					SoundManager.PlaySFX("single_knock");
					go.transform.DOPath(path: new Vector3[] {
						go.transform.position,
						new Vector2(iapChest.transform.position.x - 3,iapChest.transform.position.y - 0.5f),
						new Vector2(iapChest.transform.position.x - 5,iapChest.transform.position.y - 5)
					}, duration: 1f, pathType: PathType.CatmullRom, pathMode: PathMode.Full3D).OnComplete(() => {
						go.SetActive(false);
					});
				});
			}
			else
			{
				// Chest with room: each gem shrinks to zero as it flies into the chest and plays a
				// prize sound on arrival.
				go.transform.DOScale(0, 0.5f).SetDelay(0.5f + (0.2f * (i+1)));
				go.transform.DOPath (path: new Vector3[] {
					go.transform.position,
					new Vector2 (iapChest.transform.position.x - 3, iapChest.transform.position.y + 1.5f),
					new Vector2 (iapChest.transform.position.x, iapChest.transform.position.y - 0.8f)
				}, duration: 1f, pathType: PathType.CatmullRom, pathMode: PathMode.Full3D).SetDelay (0.2f * i).OnComplete (() => {
					SoundManager.PlaySFX("prize_tween");
				});
			}
		}
		temp.DOScale(1, .25f).SetDelay(.05f).SetEase(Ease.InExpo);
		yield return new WaitForSeconds(.85f);
		if(!IAPChest.Instance.IsFull())
		{
			int valueDisplayed = IAPChest.Instance.CurrentOfferProgress();
			// Counts the label from the current progress to progress+10 over 2 s. Because of
			// SetUpdate(true), the tween ignores Time.timeScale. TriggerProgress(10) runs only on
			// completion, so the stored progress changes once the display reaches its final
			// number. The label then switches to "full" if that filled the chest. SetId ties the
			// tween to the text object.
			DOTween.To(() => valueDisplayed, x => valueDisplayed = x, valueDisplayed + 10, 2).OnUpdate(() => {
				iapChestAmountText.text = Utilities.GetIcon("gem") + " " + valueDisplayed;
			}).OnComplete(() => {
				IAPChest.Instance.TriggerProgress(10);
				if(IAPChest.Instance.IsFull())
				{
					iapChestAmountText.text = LeanLocalization.GetTranslationText("full");
				}
				else
				{
					iapChestAmountText.text = Utilities.GetIcon("gem") + " " + IAPChest.Instance.CurrentOfferProgress();
				}
				
			}).SetEase(Ease.OutSine).SetId(iapChestAmountText).SetUpdate(true);
			// The chest closes 1.3 s into the 2 s count-up, so the number is still rising as the
			// lid shuts. The close sound follows 0.15 s after the trigger.
			yield return new WaitForSeconds(1.3f);
			iapChest.SetTrigger("close");
			DOVirtual.DelayedCall(0.15f, () => {
				SoundManager.PlaySFX("chest_close");
			});
		}
		else
		{
			iapChestAmountText.text = LeanLocalization.GetTranslationText("full");
			yield return new WaitForSeconds(.5f);
		}
		// A small punch on the chest's scale, followed by shrinking the tooltip, before the
		// container is hidden.
		iapChest.transform.DOPunchScale(Vector3.one * 0.03f, 0.7f, 10, 1).SetLoops(1).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.7f);
		temp.DOScale(0, 0.3f).SetDelay(0.1f).SetEase(Ease.InExpo);
		yield return new WaitForSeconds(0.4f);
		// hide
		iapChestContainer.SetActive(false);
		// The flag is cleared only after the container is hidden.
		isAnimatingIAPChest = false;
	}

    /// <summary>
    /// Coroutine for the Whoopee Wednesday win animation. It spawns a jar at the origin, drops five
    /// cookies into it when CurrentStep is below 3, then flips the jar's progress text to the next
    /// step. isAnimatingWhoopeeWednesday stays true until the text animation ends.
    /// </summary>
    public IEnumerator AnimateWhoopeeWednesday()
    {
        isAnimatingWhoopeeWednesday = true;
		bool isAnimatingCookies = false;
		yield return new WaitForSeconds(.1f);

		// Loaded from Resources at world origin at half scale, with no parent.
		GameObject go = (GameObject) Instantiate (Resources.Load ("DecorScene/quest/WhoopeeWednesday Container Backup"), Vector3.zero, Quaternion.identity);
        go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		go.GetComponentInChildren<WhoopeeWednesday> (true).ShowJar (0f, 0f, false);

	    yield return new WaitForSeconds(.1f);

        isAnimatingCookies = true;

		// The cookie drop runs only when CurrentStep is below 3. Cookies target lines[CurrentStep]
		// on the root WhoopeeWednesday component.
		if (Core.Instance.whoopeeWednesdayManager.CurrentStep < 3) {
			Animator jarAnimator = go.transform.Find ("cookie jar").GetComponent<Animator> ();
			Animator cookieAnimator = go.transform.Find ("cookies").GetComponent<Animator> ();

			bool shouldClose = false;
			// ct counts cookie arrivals. The first arrival fires the cookie trigger "Trigger" +
			// (CurrentStep+1), and the fifth sets shouldClose, which releases the wait loop below.
			int ct = 0;
			jarAnimator.SetTrigger ("OpenJar");
			for (int i = 0; i < 5; i++) {
				GameObject cookiesGO = new GameObject ("Cookies " + i);
				cookiesGO.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

				SpriteRenderer spr = cookiesGO.AddComponent<SpriteRenderer> ();
				spr.sprite = Core.Instance.windowAtlas ["cookie"];

				spr.sortingOrder = 2;
				spr.sortingLayerID = SortingLayer.NameToID ("Top Layer Canvas");
                cookiesGO.transform.position = new Vector2(go.transform.position.x, go.transform.position.y + 10);
				cookiesGO.transform.DOMove (go.GetComponent<WhoopeeWednesday>().lines [Core.Instance.whoopeeWednesdayManager.CurrentStep].transform.position, 1f).SetDelay (0.1f * i).OnComplete(delegate(){
					SoundManager.PlaySFX ("prize_tween");
					ct++;
					if(ct == 1){
						cookieAnimator.SetTrigger ("Trigger" + (Core.Instance.whoopeeWednesdayManager.CurrentStep + 1));
					}
					if(ct == 5)
						shouldClose = true;

					Destroy(cookiesGO);
				});

				// Yields one frame between spawns, on top of each cookie's 0.1*i s tween delay.
				yield return null;
			}

			while (!shouldClose)
				yield return null;

			jarAnimator.SetTrigger ("CloseJar");
		}

		GameObject progressTextGO = go.transform.Find ("cookie jar/jar/jar_front/Progress Text").gameObject;
		// Shrinks the progress text, rewrites it, pops it to 1.5 and settles it back to 1. The
		// shown step is CurrentStep+1 clamped to TotalStep. For example, step 2 of 5 shows "3 /
		// 5", and step 5 of 5 stays "5 / 5".
		progressTextGO.transform.DOScale (Vector3.zero, 0.3f).OnComplete(delegate {
			int d = Core.Instance.whoopeeWednesdayManager.CurrentStep + 1;
			progressTextGO.GetComponent<TextMeshPro>().text = Mathf.Clamp(d, 0, Core.Instance.whoopeeWednesdayManager.TotalStep)
			+ " / " + Core.Instance.whoopeeWednesdayManager.TotalStep;
			progressTextGO.transform.DOScale (new Vector3 (1.5f, 1.5f, 1.5f), 0.3f).OnComplete(delegate {
				progressTextGO.transform.DOScale (Vector3.one, 0.3f).OnComplete(delegate {
					isAnimatingCookies = false;
				});
			});
		});
		// Holds the coroutine until the last scale tween of the text chain clears
		// isAnimatingCookies.
		while (isAnimatingCookies) {
			yield return null;
		}
		int valueDisplayed = Core.Instance.whoopeeWednesdayManager.CurrentStep;

        isAnimatingWhoopeeWednesday = false;
		yield return null;
    }

	/// <summary>
	/// Coroutine for the Monday Funday result. The bar moves one step forward on a win or one step
	/// back on a loss. An optional parent sets where the container is instantiated.
	/// isAnimatingMondayFunday is cleared only after the tween callback chain sets animDone.
	/// </summary>
	internal IEnumerator AnimateMondayFunday(Transform parent = null, bool isWon = true)
	{
		isAnimatingMondayFunday = true;
		bool animDone = false;
		yield return new WaitForSeconds(0.1f);
		// The container is instantiated inactive under parent, and its bottom section is hidden
		// before ShowBar is called.
		GameObject go = (GameObject) Instantiate (Resources.Load ("DecorScene/quest/MondayFunday Container"), parent);
		go.SetActive(false);
		MondayFunday mondayFunday = go.GetComponent<MondayFunday>();
		mondayFunday.BottomContainer.SetActive(false);
		yield return new WaitForSeconds(.1f);

		mondayFunday.ShowBar(false);

		float duration = .5f;

		yield return new WaitForSeconds(duration);

		if(isWon)
		{
			// Won below the last step: scroll to CurrentStep+1 and move the arrow and wheel by +1.
			// Then the glass pieces on booster container CurrentStep rise 250 units and fade out.
			// animDone is set when the front glass fade completes. At the last step nothing is
			// animated.
			if(Core.Instance.mondayFundayManager.CurrentStep < Core.Instance.mondayFundayManager.TotalStep)
			{
				mondayFunday.ScrollToPosition(Core.Instance.mondayFundayManager.CurrentStep+1, true);
				mondayFunday.SetArrowAndWheelPos(1, true, () => {
					Transform tempBack = mondayFunday.boostersContainers[Core.Instance.mondayFundayManager.CurrentStep].transform.Find("Glass Back");
					Transform tempFront = mondayFunday.boostersContainers[Core.Instance.mondayFundayManager.CurrentStep].transform.Find("Glass Front");
					
					tempBack.DOLocalMoveY(250, duration);
					tempFront.DOLocalMoveY(250, duration);

					tempBack.GetComponent<Image>().DOFade(0, duration);
					tempFront.GetComponent<Image>().DOFade(0, duration).OnComplete(() => {
						animDone = true;
					});
				});
			}
			else
			{
				animDone = true;
			}
		}
		else
		{
			// Lost with progress: the glass on container CurrentStep-1 is put back. For example,
			// at CurrentStep 3, container 2 is re-covered, the bar scrolls to 2 and the arrow
			// moves by -1.
			if(Core.Instance.mondayFundayManager.CurrentStep > 0)
			{
				Transform glassBack = mondayFunday.boostersContainers[Core.Instance.mondayFundayManager.CurrentStep-1].transform.Find("Glass Back");
				Transform glassFront = mondayFunday.boostersContainers[Core.Instance.mondayFundayManager.CurrentStep-1].transform.Find("Glass Front");

				// The resting local positions are captured before the glass is moved, so it can
				// return exactly to them.
				Vector3 backPos = glassBack.transform.localPosition;
				Vector3 frontPos = glassFront.transform.localPosition;

				// Zero-duration tweens snap the glass to transparent and 250 units up. It is then
				// activated, drops back to its saved y and fades in over duration.
				glassBack.GetComponent<Image>().DOFade(0, 0);
				glassFront.GetComponent<Image>().DOFade(0, 0);
				glassBack.DOLocalMoveY(250, 0);
				glassFront.DOLocalMoveY(250, 0).OnComplete(() => {
					glassBack.gameObject.SetActive(true);
					glassFront.gameObject.SetActive(true);
				});

				glassBack.DOLocalMoveY(backPos.y, duration);
				glassFront.DOLocalMoveY(frontPos.y, duration);

				glassBack.GetComponent<Image>().DOFade(1, duration);
				glassFront.GetComponent<Image>().DOFade(1, duration).OnComplete(() => {
					mondayFunday.ScrollToPosition(Core.Instance.mondayFundayManager.CurrentStep-1, true);
					mondayFunday.SetArrowAndWheelPos(-1, true, () => {
						animDone = true;
					});
				});
			}
			else
			{
				// At step 0 there is nothing to undo, so the animation ends at once.
				animDone = true;
			}
		}

		
		// Every branch ends by setting animDone, either directly or from a tween callback. The
		// flag is cleared only after that.
		while(!animDone)
		{
			yield return null;
		}
		isAnimatingMondayFunday = false;
		yield return null;
	}

	/// <summary>
	/// Hides the field root and leaves every object and registry in place.
	/// </summary>
	public void HideField()
	{
		if(sceneFolder) sceneFolder.gameObject.SetActive(false);
	}

	/// <summary>
	/// Kills all live content and destroys the field root. Slot.all is emptied only by the next
	/// CreateField.
	/// </summary>
	public void RemoveField() 
	{
		ILiveContent.KillEverything();
		if(sceneFolder) Object.Destroy(sceneFolder.gameObject);
	}

	/// <summary>
	/// Coroutine run after the field is built. On the first call for a Normal level it drops the
	/// current Monday Funday and Whoopee Wednesday rewards. It then spawns two chips for each
	/// booster in LevelData.usedBoosterID, logs them, and clears that list. Each booster lands on a
	/// different random SimpleChip slot.
	/// </summary>
	public IEnumerator AddHeadStartBooster() {
		
		isAddingHeadStartBooster = true;

		// Candidate slots are active slots whose current content is a SimpleChip. Every spawn
		// removes its slot from this list, so no slot receives two boosters.
		List <Slot> tmpSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is IChip && x.GetCurrentContent() is SimpleChip).ToList();
		IChip bombToGenerate = null;

		List <GameObject> effectGO = new List<GameObject>();
		bool wait = false;

		// Collects booster names as "a,b," for the analytics event at the end.
		string usedBoosters = string.Empty;

		if(LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal && firstInit)
		{
			firstInit = false;
			// Monday Funday rewards are taken from Rewards[CurrentStep-1], and only once at least
			// one step is done.
			if(Core.Instance.mondayFundayManager.isActive) {
				if (Core.Instance.mondayFundayManager.CurrentStep > 0) {
					float delayDuration = 1f;
					float doPathDuration = 1f;
					// Converts the screen point (width, -height/2) to world space. The jar is then
					// shifted left by half the pillow sprite's width and up by its height, and
					// rises a further 1.5 pillow heights. For example, a pillow 2 high starts 2
					// units up and ends 5 units up.
					Vector3 inPos = new Vector3(Screen.width, -(Screen.height / 2), 0);
					Vector3 newPos = Core.Instance.cameraMain.ScreenToWorldPoint(inPos);

					GameObject go = (GameObject) Instantiate (Resources.Load ("DecorScene/quest/Booster Jar Sprite"), newPos, Quaternion.identity);
					newPos.x = newPos.x - (go.transform.Find("Booster Pillow").GetComponent<SpriteRenderer>().bounds.size.x / 2);
					newPos.y = newPos.y + go.transform.Find("Booster Pillow").GetComponent<SpriteRenderer>().bounds.size.y;
					newPos.z = 0;
					Vector3 endPos = newPos;
					float inc = go.transform.Find("Booster Pillow").GetComponent<SpriteRenderer>().bounds.size.y * 3 / 2;
					endPos.y = endPos.y + inc;

					go.transform.position = newPos;
					go.transform.DOMoveY(endPos.y, 0.5f);
					wait = true;
					int curIdx = Core.Instance.mondayFundayManager.CurrentStep-1;
					for (int i = 0; i < Core.Instance.mondayFundayManager.Rewards[curIdx].Count; i++)
					{
						int _i = i;

						string chipName = string.Empty;
						int boosterCount = 0;
						// Each reward is "name:count". "battery", "bomb" and "drill" map to chip
						// prefabs, and the rocket direction is chosen once per reward entry. Any
						// other name, such as "moves", leaves chipName empty. If the count fails
						// to parse, TryParse yields 0 and nothing is spawned.
						string[] booster = Core.Instance.mondayFundayManager.Rewards[curIdx][_i].Split (':');

						switch (booster [0])
						{
							case "battery":
								chipName = "BatteryBomb";
								break;
							case "bomb":
								chipName = "Bomb";
								break;
							case "drill":
								chipName = Random.Range (0, 2) == 0 ? "HorizontalRocket" : "VerticalRocket";
								break;
						}

						int.TryParse(booster [1], out boosterCount);
					
						var listBombToGenerate = new List <IChip>();
						var listPos = new List <Vector3>();
						var spawnSlots = new List <Slot>();

						if (!string.IsNullOrEmpty(chipName))
						{
							bombToGenerate = Content.GetPrefab <IChip>(chipName);
						}

						string status;
						Transform temp;

						for (int j = 0; j < boosterCount; j++)
						{
							int _j = j;

							status = string.Empty;
							// Chip icons are children named "Boosters/<name><j>", one per copy.
							// The moves icon is the single child "Boosters/moves".
							status = "Boosters/" + booster[0] + (booster[0] != "moves" ? _j.ToString() : string.Empty);

							temp = go.transform.Find(status);
							Vector3 currentScale = temp.transform.localScale;
							Vector3 currentPos = new Vector3(temp.transform.position.x, temp.transform.position.y + inc, temp.transform.position.z);
							temp.transform.localScale = new Vector3(currentScale.x - 0.5f, currentScale.y - 0.5f, currentScale.z);
							temp.gameObject.SetActive(true);
							// Copying j into _j gives each tween callback its own index into
							// listBombToGenerate, spawnSlots and listPos, which are filled in step
							// with each other.
							if (!Utils.IsNullOrEmpty(chipName))
							{
								listBombToGenerate.Add(bombToGenerate);
								int id =  Random.Range(0, tmpSlots.Count);
								spawnSlots.Add(tmpSlots[id]);
								tmpSlots.RemoveAt(id);

								if (tmpSlots.Count > 0)
								{
									var pos = spawnSlots[_j].transform.position;
									listPos.Add(pos); // Slot position

									// After a 1 s delay, the icon follows a curve to the slot. On
									// arrival it spawns the SpawnBoosters effect and places the
									// chip with main.Add, replacing the SimpleChip without raising
									// onSlotContentPrepareToDestroy because disableTarget is set.
									temp.DOPath(path: new Vector3[] { currentPos,
											new Vector2 (listPos[_j].x + 1.25f, listPos[_j].y + 0.5f),
											new Vector2 (listPos[_j].x, listPos[_j].y) },
										doPathDuration, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(delayDuration).OnComplete(() => {
											GameObject tmpEffect = (GameObject)Instantiate (Resources.Load ("Effects/SpawnBoosters"), listPos [_j], Quaternion.identity);
											effectGO.Add (tmpEffect);
											SoundManager.PlaySFX ("booster_generate");
											main.Add((ISlotContent) listBombToGenerate[_j], spawnSlots[_j], forcePositionInSlot: true, replaceIfExist: true, disableTarget: true);
											Destroy(temp.gameObject);
											wait = false;
										});
								}
							}
							else
							{
								// Moves reward: the icon changes to "moves_<count>_icon" and flies
								// to the moves counter, and the whole count is added on arrival.
								// break ends the loop after one icon.
								Vector3 movesCounterPos = movesCounter.transform.position;
								temp.GetComponent<SpriteRenderer> ().sprite = Core.Instance.windowAtlas ["moves_" + boosterCount + "_icon"];
								temp.DOPath(path: new Vector3[] { currentPos,
										new Vector2 (movesCounterPos.x + 1.25f, movesCounterPos.y + 0.5f),
										new Vector2 (movesCounterPos.x, movesCounterPos.y) },
									doPathDuration, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(delayDuration).OnComplete(() => {
										Destroy(temp.gameObject);
										SessionInfo.current.AddMoves(boosterCount);
										wait = false;
									});
								break;
							}
						}
					}
					// Waits for the wait flag to clear, then slides the jar 2 units down and
					// destroys it.
					while (wait)
					{
						yield return null;
					}
					yield return new WaitForSeconds(0.1f);
					Vector3 currentPos2 = go.transform.position;
					go.transform.DOMoveY(currentPos2.y - 2, 1).SetDelay(0.5f).OnComplete(() => {
						Destroy(go);
					});
				}
			}

			// Whoopee Wednesday rewards use the same "name:count" format from
			// Rewards[CurrentStep-1]. The jar sits at the bottom centre with its extra decorations
			// hidden, and reward i uses child "Booster i+1", which moves linearly in 1 s with no
			// delay.
			if(Core.Instance.whoopeeWednesdayManager.isActive)
			{
				if (Core.Instance.whoopeeWednesdayManager.CurrentStep > 0)
				{
					wait = true;
					Vector3 inPos = new Vector3(Screen.width/2, -(Screen.height / 2), 0);
					Vector3 newPos = Core.Instance.cameraMain.ScreenToWorldPoint(inPos);
					GameObject go = (GameObject) Instantiate (Resources.Load ("DecorScene/quest/WhoopeeWednesday Container Backup"), newPos, Quaternion.identity);
					newPos.z = 0;
					go.transform.position = newPos;
					go.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			
					go.GetComponent<WhoopeeWednesday>().ShowJar(0, -3, false);
					go.transform.Find("cookie jar/acc").gameObject.SetActive(false);
					go.transform.Find("All Step").gameObject.SetActive(false);
					go.transform.Find("Timer Container").gameObject.SetActive(false);
					Animator curAnimator = go.transform.Find ("cookie jar").GetComponent<Animator> ();
					curAnimator.SetTrigger ("OpenJar");
					int curIdx = Core.Instance.whoopeeWednesdayManager.CurrentStep-1;
					for (int i = 0; i < Core.Instance.whoopeeWednesdayManager.Rewards[curIdx].Count; i++)
					{
						int _i = i;
						Transform temp = go.transform.Find("Boosters/Booster " + (_i+1)).transform;
						temp.gameObject.SetActive(true);

						string chipName = string.Empty;
						int boosterCount = 0;
						string[] booster = Core.Instance.whoopeeWednesdayManager.Rewards[curIdx][_i].Split (':');

						switch (booster [0])
						{
							case "battery":
								chipName = "BatteryBomb";
								break;
							case "bomb":
								chipName = "Bomb";
								break;
							case "drill":
								chipName = Random.Range (0, 2) == 0 ? "HorizontalRocket" : "VerticalRocket";
								break;
							case "moves":
								break;
						}

						int.TryParse(booster [1], out boosterCount);
						if (!string.IsNullOrEmpty(chipName))
						{
							bombToGenerate = Content.GetPrefab <IChip>(chipName);
							var listBombToGenerate = new List <IChip>();
							var listPos = new List <Vector3>();
							var spawnSlots = new List <Slot>();
						
							for (int j = 0; j < boosterCount; j++)
							{
								int _j = j;
								listBombToGenerate.Add(bombToGenerate);
								int tmpIdxSlot =  Random.Range(0, tmpSlots.Count);
								spawnSlots.Add(tmpSlots[tmpIdxSlot]);
								tmpSlots.RemoveAt(tmpIdxSlot);

								if (tmpSlots.Count > 0)
								{
									var pos = spawnSlots[_j].transform.position;
									listPos.Add(pos); // Slot position

									temp.DOPath(path: new Vector3[] { temp.transform.position,
											new Vector2 (listPos[_j].x, listPos[_j].y),
											new Vector2 (listPos[_j].x, listPos[_j].y) },
										1, PathType.Linear, PathMode.Full3D, 10).OnComplete(() => {
											GameObject tmpEffect = (GameObject)Instantiate (Resources.Load ("Effects/SpawnBoosters"), listPos [_j], Quaternion.identity);
											effectGO.Add (tmpEffect);
											SoundManager.PlaySFX ("booster_generate");
											main.Add((ISlotContent) listBombToGenerate[_j], spawnSlots[_j], forcePositionInSlot: true, replaceIfExist: true, disableTarget: true);
											Destroy(temp.gameObject);
											wait = false;
									});
								}
							}
						}
						else
						{
							Vector3 movesCounterPos = movesCounter.transform.position;
							temp.GetComponent<SpriteRenderer> ().sprite = Core.Instance.windowAtlas ["moves_" + boosterCount + "_icon"];
							temp.DOPath(path: new Vector3[] { temp.transform.position,
									new Vector2 (movesCounterPos.x, movesCounterPos.y),
									new Vector2 (movesCounterPos.x, movesCounterPos.y) },
								1, PathType.Linear, PathMode.Full3D, 10).OnComplete(() => {
									Destroy(temp.gameObject);
									SessionInfo.current.AddMoves(boosterCount);
									wait = false;
								});
						}
					}
					// The jar waits a fixed 1 s rather than on the wait flag. That flag is awaited
					// later, after the purchased boosters.
					yield return new WaitForSeconds(1f);
					curAnimator.SetTrigger ("CloseJar");
					Vector3 currentPos = go.transform.position;
					go.transform.DOMoveY(currentPos.y - 2, 1).OnComplete(() => {
						Destroy(go);
					});
				}
			}
			// A short pause after the first-call reward drops.
			yield return new WaitForSeconds(0.5f);
		}

		// Purchased boosters map case-insensitively: double_drill gives a random rocket,
		// double_bomb a Bomb and double_battery a BatteryBomb. Each one spawns up to two chips,
		// and each placement shows the effect and sound 0.5 s before the chip appears.
		for(int i = 0; i < LevelData.Instance.usedBoosterID.Count; i++)
		{
			usedBoosters += LevelData.Instance.usedBoosterID[i]._Name + ",";
			string chipName = null;
			switch (LevelData.Instance.usedBoosterID[i]._Name.ToLower())
			{
				case "double_drill":
					chipName = Random.Range(0, 2) == 0 ? "HorizontalRocket" : "VerticalRocket";
					break;
				case "double_bomb":
					chipName = "Bomb";
					break;
				case "double_battery":
					chipName = "BatteryBomb";
					break;
			}
			
			bombToGenerate = Content.GetPrefab<IChip>(chipName);
			
			WaitForSeconds WFS = new WaitForSeconds(0.5f);
			for (int j = 0; j < 2; j++)
			{
				int idx = Random.Range(0, tmpSlots.Count);
				if (tmpSlots.Count > 0)
				{
					GameObject tmpEffect = (GameObject)Instantiate (Resources.Load ("Effects/SpawnBoosters"), tmpSlots [idx].transform.position, Quaternion.identity);
					effectGO.Add (tmpEffect);
					SoundManager.PlaySFX ("booster_generate");
					yield return WFS;
					main.Add((ISlotContent) bombToGenerate, tmpSlots[idx], forcePositionInSlot: true, replaceIfExist: true, disableTarget: true);
					tmpSlots.RemoveAt(idx);
				}
			}
		}
		
		// Holds until the last reward tween that clears wait has fired.
		while (wait)
		{
			yield return null;
		}

		// Leaves the spawn effects on screen for 0.6 s, then destroys them all.
		if (effectGO.Count > 0) {
			yield return new WaitForSeconds (0.6f);
			foreach (GameObject tmp in effectGO)
				Destroy (tmp);
		}
		
		// Drops the trailing comma before logging. For example, "Double_Bomb,Double_Drill,"
		// becomes "Double_Bomb,Double_Drill".
		if (!string.IsNullOrEmpty (usedBoosters)) {
			WrapperClass.LogEvent ("Use Boosters", new Dictionary<string, object> { { "Boosters", usedBoosters.Substring (0, usedBoosters.Length - 1) } }, true);
		}
		
		// Cleared so the same purchased boosters are not applied to the next field.
		LevelData.Instance.usedBoosterID.Clear();
		isAddingHeadStartBooster = false;
	}

	/// <summary>
	/// Emits a copy of reference into slot and returns it, or null when slot is missing. Colored
	/// content is repainted with color. The copy is attached to the slot, parented under it, given
	/// its slot, set up if it needs setup, and sorted by row.
	/// </summary>
	public ISlotContent CreateNewContent(ISlotContent reference, Slot slot, Vector3 positionOffset = default(Vector3), ItemColor color = ItemColor.Unknown, bool forcePositionInSlot = false)
	{
		if(!slot) {
			return null;
		}
		
		var newContent = Content.Emit(reference).GetComponent <ISlotContent>();
		// The copy takes the prefab's name, so name-based checks such as the switch in Add match
		// it.
		newContent.name = reference.name;
		
		if (newContent && newContent is IColored) {
			ISlotContent.Repaint(newContent, color);	
		}

		// With forcePositionInSlot the content starts at slot + offset. Otherwise it starts on the
		// slot's existing chip if there is one, and at slot + offset only when the slot has no
		// chip.
		if (forcePositionInSlot) {
			newContent.transform.position = slot.transform.position + positionOffset;
		} else if (slot.chip) {
			newContent.transform.position = slot.chip.transform.position;
		} else {
			newContent.transform.position = slot.transform.position + positionOffset;
		}

		slot.AttachContent(newContent);
		newContent.transform.SetParent (slot.transform);

		newContent.slot = slot;

		if (newContent is INeedToBeSetup) {
			(newContent as INeedToBeSetup).OnSetup(slot);
		}

		SpriteHelper[] helpers = newContent.GetComponentsInChildren<SpriteHelper>(true);
        // Sorting uses the same 5 * (fieldSize.x + row) rule as CreateField. It is applied only
        // when the slot has a chip after attaching.
        if(newContent.slot.chip && helpers != null)
        {
            for (int i = 0; i < helpers.Length; i++) 
            {
                helpers[i].SetSorting(5 * (LevelDesign.selected.fieldSize.x + newContent.slot.position.y));
            }  
        }
		
		return newContent;
	}

	/// <summary>
	/// Places reference into slot, picking a random slot when none is given, and returns the new
	/// content or null when no slot fits. Outside Bonus mode, rockets, bombs and batteries are
	/// counted in GameStatus first, and the tournament label is refreshed from the session
	/// counters.
	/// </summary>
	public ISlotContent Add(ISlotContent reference, Slot slot = null, ItemColor color = ItemColor.Unknown, bool forcePositionInSlot = false, bool replaceIfExist = true, bool disableTarget = false) {
        if (SessionInfo.current.rule.GetMode() != PlayingMode.Bonus)
        {
            switch (reference.name)
            {
                case "HorizontalRocket":
                case "VerticalRocket":
                    GameStatus.Instance.Add(Status.generate_drill);
                    break;
                case "Bomb":
                    GameStatus.Instance.Add(Status.generate_bomb);
                    break;
                case "BatteryBomb":
                    GameStatus.Instance.Add(Status.generate_battery);
                    break;
            }
        }

		if (tournamentData != null) {
			if (main.tournamentData.IsTournamentInCountdown ||
			    (main.tournamentData.IsTournamentOnGoing && string.IsNullOrEmpty (main.tournamentData.myTournamentData.room)))
				tournamentTargetAmountText.text = GameStatus.Instance.CurrentSessionStatus [tournamentData.settings.tournamentRequirements.tournamentTargetRequirements [0].conditions [0].Status] + "";
			else
				tournamentTargetAmountText.text = GameStatus.Instance.CurrentSessionStatus [tournamentData.settings.targets [0].conditions [0].Status] + "";
		}

		if(!slot) {
			var list = new List <Slot>(Slot.allActive.Values);

			// Chips and blocks may only go to slots without a block whose chip is default slot
			// content. Modifiers may only go to slots that lack a modifier of the same type. Any
			// other content may go to any active slot.
			if(reference is IChip || reference is IBlock) {
              
                list.RemoveAll(x => x.block || !x.chip || !(x.chip is IDefaultSlotContent));
                
			} else if(reference is ISlotModifier) {
			
				System.Type modifierType = reference.GetType();

				list.RemoveAll(x => x.CheckModifier(m => m.GetType() == modifierType));
			}

			if(list.Count > 0) {
				slot = list.GetRandom();
			}
		}
		
		if(!slot) {
			return null;
		}
		
		ISlotContent old = null;

		// Only chips and blocks look for existing content to replace. Other content finds no old
		// value.
		if(reference is IChip) {
			old = slot.chip;
		} else if(reference is IBlock) {
			old = slot.block;
		}

		ItemColor itemColor = color;
		
		// A new item with no explicit color takes the color of the content it replaces. For
		// example, adding a Bomb over a red chip with ItemColor.Unknown gives a red Bomb.
		if(old != null && old.colored != null && itemColor == ItemColor.Unknown) {
			itemColor = old.colored.color;
		}
		
		// When replacing, the destroy notification is skipped if disableTarget is set, and the old
		// content is hidden. With replaceIfExist false the old content is left untouched.
		if(old && replaceIfExist) {
			
			if (!disableTarget) Project.onSlotContentPrepareToDestroy.Invoke (old);
			
			old.Hide();
		}
		
		old = CreateNewContent(reference, slot, Vector3.zero, itemColor, forcePositionInSlot);
		
		return old;
	}

	/// <summary>
	/// Looks up the slot by grid coordinate and returns null when none is registered there. It then
	/// forwards with the default replaceIfExist true and disableTarget false.
	/// </summary>
	public ISlotContent Add(ISlotContent reference, int2 slotCoord, ItemColor color = ItemColor.Unknown, bool forcePositionInSlot = false) {
		Slot	slot = Slot.all.Get(slotCoord);
		
		if(!slot) {
			return null;
		}
		
		return Add(reference, slot, color, forcePositionInSlot);
	}
	
	/// <summary>
	/// Uses the prefab registered for type T and returns null when there is none.
	/// </summary>
	public ISlotContent Add <T>(Slot slot = null, ItemColor color = ItemColor.Unknown, bool forcePositionInSlot = false) where T : ISlotContent {
		
		ISlotContent itemPrefab = Content.GetPrefab <T>();
		
		if(!itemPrefab) {
			return null;
		}
		
		return Add(itemPrefab, slot, color, forcePositionInSlot);
	}
	
	/// <summary>
	/// Combines the coordinate lookup with the generic prefab lookup. A missing slot returns null
	/// before the prefab is looked up.
	/// </summary>
	public ISlotContent Add <T>(int2 slotCoord, ItemColor color = ItemColor.Unknown, bool forcePositionInSlot = false) where T : ISlotContent {
		
		Slot	slot = Slot.all.Get(slotCoord);
		
		if(!slot) {
			return null;
		}
		
		return Add <T>(slot, color, forcePositionInSlot);
	}
}
