/*
 * Runs the room's decor shop: floating bubble markers over each category that is unlocked but not
 * owned, a selection panel listing that category's variants, and a confirm flow that either equips
 * an owned variant or buys an unlocked one. Init groups the current room's nonzero variants by
 * category into categoryDecorDataMap, and the bubble coroutine waits until that map exists, so
 * Start and Init may run in either order. A bubble click or the static DecorCategoryUnlocked event
 * opens the panel, where variants are previewed through decorsController. Closing the panel
 * restores the saved variant, the bubbles and the scene panels. Showing and hiding share
 * showDecorCoroutine, and each stops the other before starting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DecorShopManager : MonoBehaviour
{
    /// <summary>
    /// Bubble markers keyed by category index. A marker is instantiated the first time its category
    /// is shown and reused afterwards; this class never removes entries.
    /// </summary>
    private Dictionary<int, DecorShopItemController> categoryDecorBubbleItemDict = new Dictionary<int, DecorShopItemController>();

    /// <summary>
    /// Pooled selection rows. Row i shows the i-th variant of the open category, and rows beyond
    /// the category's count are deactivated, not destroyed.
    /// </summary>
    private List<DecorSelectionItemController> decorSelectItemList = new List<DecorSelectionItemController>();

    public DecorSceneController decorSceneController;
    public DecorController decorsController;

    public DecorShopItemController decorShopItemTemplate;
    public DecorSelectionItemController decorSelectItemTemplate;

    public Transform decorBubbleContainer;

    private DecorShopItemController activeDecorShopItemController;

    /// <summary>
    /// Rows for the current room whose _VariantIdx is not 0. Variant 0 is never offered as a
    /// choice; HideDecorSelection passes it to ChangeDecor when the category has a default.
    /// </summary>
    private List<DecorDataRow> currentDecorData;

    private Coroutine showDecorCoroutine;

    public DecorManager decorManager;

    /// <summary>
    /// Category index to that category's rows. It stays null until Init runs, and
    /// ShowDecorIconBubbleCor waits on that. Each list is sorted in place by variant whenever its
    /// panel opens.
    /// </summary>
    public Dictionary<int, List<DecorDataRow>> categoryDecorDataMap;

    public UnityEngine.UI.Button confirmButton;
    public UnityEngine.UI.Button backButton;

    public delegate void DecorCategoryUnlockedEvent(DecorDataRow decorData);
    /// <summary>
    /// Static, so any enabled instance that subscribed in OnEnable reacts by opening the panel for
    /// the row's category.
    /// </summary>
    public static DecorCategoryUnlockedEvent DecorCategoryUnlocked;

    public PanelController backPanel;
    public PanelController coinPanel;

    public RectTransform decorSelectContainer;
    public RectTransform decorShopPanel;

    /// <summary>
    /// Set by SelectDecor. HideDecorSelection resets both to -1 and returns early on later calls
    /// while the category is -1.
    /// </summary>
    private int selectedCategory;
    private int selectedVariant;

    /// <summary>
    /// isHidingBubble is true while the hide coroutine runs, or until a later show stops it.
    /// isBubbleShow records whether a show or a hide was requested last.
    /// </summary>
    public bool isHidingBubble = false;
    public bool isBubbleShow = false;

    private void Awake()
    {
    }

    void Start()
    {
        ShowDecorIconBubble();
    }

    public void Init()
    {
        this.decorManager = Singleton<Core>.Instance.decorManager;
        this.categoryDecorDataMap = new Dictionary<int, List<DecorDataRow>>();
        // Data is indexed by the current room, so calling Init again after a room change rebuilds
        // the map for the new room.
        this.currentDecorData = DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom].FindAll(x => x._VariantIdx != 0);
        for (int i = 0; i < this.currentDecorData.Count; i++)
        {
            if (!this.categoryDecorDataMap.ContainsKey(this.currentDecorData[i]._CategoryIdx))
            {
                this.categoryDecorDataMap.Add(this.currentDecorData[i]._CategoryIdx, new List<DecorDataRow>());
            }

            this.categoryDecorDataMap[this.currentDecorData[i]._CategoryIdx].Add(this.currentDecorData[i]);
        }
        // A coroutine cannot start on an inactive GameObject, so the bubbles are shown here only
        // when the object is active. Otherwise Start shows them on first activation.
        if (this.gameObject.activeSelf)
        {
            ShowDecorIconBubble();
        }
    }

    private void OnDecorCategoryUnlocked(DecorDataRow decorData)
    {
        StartCoroutine(ShowDecorShopSelection(decorData._CategoryIdx));
    }

    public void HideDecorIconBubble()
    {
        // Stops a running show or hide so that two coroutines never animate the same bubbles at
        // once.
        if (showDecorCoroutine != null)
        {
            StopCoroutine(showDecorCoroutine);
            showDecorCoroutine = null;
        }

        isHidingBubble = true;
        showDecorCoroutine = StartCoroutine(HideDecorIconBubbleCor());
        isBubbleShow = false;
        
	}

	/// <summary>
	/// Hides bubbles in dictionary order, 0.05 s apart, but only for categories that are still
	/// unlocked and unowned. It then waits for the Animation on the last key visited. For keys 2, 5
	/// and 7 where only 2 is hidden, it waits on 7's animation. A lastKey of -1 means the
	/// dictionary was empty, so the wait is skipped.
	/// </summary>
	private IEnumerator HideDecorIconBubbleCor()
    {
        int lastKey = -1;
        // A single WaitForSeconds is reused for every yield instead of allocating one per bubble.
        WaitForSeconds wfs = new WaitForSeconds(0.05f);

        foreach (int key in categoryDecorBubbleItemDict.Keys)
        {
            if (Singleton<Core>.Instance.decorManager.IsCategoryUnlocked(
                SaveManager.playerData.publicData.currentRoom, key) && !Singleton<Core>.Instance.decorManager.IsOwned(
                    SaveManager.playerData.publicData.currentRoom, key))
            {
                categoryDecorBubbleItemDict[key].Hide();
                yield return wfs;
            }
            lastKey = key;
        }

        if (lastKey >= 0)
        {
            Animation animation = categoryDecorBubbleItemDict[lastKey].GetComponent<Animation>();
            while (animation.isPlaying)
            {
                yield return null;
            }
        }

        isHidingBubble = false;
	}

    public void ShowDecorIconBubble()
    {
        if (showDecorCoroutine != null)
        {
            StopCoroutine(showDecorCoroutine);
            isHidingBubble = false;
            showDecorCoroutine = null;
        }
        showDecorCoroutine = StartCoroutine(ShowDecorIconBubbleCor());
        isBubbleShow = true;
    }

    /// <summary>
    /// Waits for Init to build the map. The loop counter i doubles as a category index, bounded by
    /// the length of the room's decorCategoryUnlocked list. Each unlocked, unowned category
    /// contributes its first row, so such a category must have at least one nonzero variant row or
    /// the [0] lookup fails. The bubbles are then placed and shown one after another.
    /// </summary>
    private IEnumerator ShowDecorIconBubbleCor()
    {
        while (this.categoryDecorDataMap == null)
        {
            yield return null;
        }

        List<DecorDataRow> unlockedDecorDataRows = new List<DecorDataRow>();

        for (int i = 0; i < SaveManager.playerData.privateData.decorCategoryUnlocked[SaveManager.playerData.publicData.currentRoom].Count; i++)
        {
            if (Singleton<Core>.Instance.decorManager.IsCategoryUnlocked(
                SaveManager.playerData.publicData.currentRoom, i) && !Singleton<Core>.Instance.decorManager.IsOwned(
                    SaveManager.playerData.publicData.currentRoom, i))
            {
                unlockedDecorDataRows.Add(
                    this.categoryDecorDataMap[i][0]
                    );
            }
        }

        WaitForSeconds delay = new WaitForSeconds(0.05f);
        for (int i = 0; i < unlockedDecorDataRows.Count; i++)
        {
            DecorShopItemController decorShopItemController;
            if (!this.categoryDecorBubbleItemDict.ContainsKey(unlockedDecorDataRows[i]._CategoryIdx))
            {
                decorShopItemController = Instantiate<DecorShopItemController>(this.decorShopItemTemplate, this.decorBubbleContainer);
                this.categoryDecorBubbleItemDict.Add(unlockedDecorDataRows[i]._CategoryIdx, decorShopItemController);
            }
            else
            {
                decorShopItemController = this.categoryDecorBubbleItemDict[unlockedDecorDataRows[i]._CategoryIdx];
            }
            DecorDataRow dataRow = unlockedDecorDataRows[i];
            ((UnityEngine.Object)decorShopItemController).name = dataRow._Category + " Marker";
            // With a null camera, WorldToScreenPoint returns the point's x and y unchanged, so
            // _IconPosition is treated as screen pixels. A resolution change therefore re-runs
            // ShowDecorIconBubble (see OnEnable) to place the bubbles again.
            decorShopItemController.transform.position = RectTransformUtility.WorldToScreenPoint(null, Utilities.ToVector2(dataRow._IconPosition));
            decorShopItemController.gameObject.SetActive(true);
            // dataRow is declared inside the loop, so each lambda captures its own row.
            // Reassigning ClickAction replaces the handler of a reused bubble.
            decorShopItemController.ClickAction = () =>
            {
                OnDecorShopItemClick(dataRow._CategoryIdx);
            };
            decorShopItemController.Show(dataRow);
            yield return delay;
        }
    }

    public void OnDecorShopItemClick(int category)
    {
        // Clicks are ignored while the scene UI is animating in.
        if (decorSceneController.isUIAnimatingIn)
        {
            return;
        }



        // While the panel is open, any bubble click closes it rather than switching to another
        // category.
        if (decorShopPanel.gameObject.activeSelf)
        {
            HideDecorSelection();
            return;
        }

        if (Singleton<Core>.Instance.decorManager.IsCategoryUnlocked(
                SaveManager.playerData.publicData.currentRoom, category) &&
            isActiveAndEnabled)
        {
            StartCoroutine(ShowDecorShopSelection(category));
        }
    }

    /// <summary>
    /// variant defaults to 1 and is replaced by the saved level when that level is above 0. A saved
    /// level of 3 selects variant 3; a level of 0 previews variant 1.
    /// </summary>
    IEnumerator ShowDecorShopSelection(int category, int variant = 1)
    {
        // Scene panels are tweened out only on the first open. When backPanel is already in,
        // reopening skips this step.
        if (!backPanel.tweenedIn)
        {
            decorSceneController.TweenOutAllPanel(null);
            backPanel.TweenIn();
            coinPanel.TweenIn();
            Singleton<Core>.Instance.coinsManager.SetPanel(coinPanel.gameObject, false, true);

        }

        HideDecorIconBubble();
        decorsController.HideAllGlowingDecorLines();

        List<DecorDataRow> dataRowList = this.categoryDecorDataMap[category];
        // Sorts ascending by _VariantIdx, in place on the shared list, so row i lines up with the
        // i-th variant and later lookups see the same order.
        dataRowList.Sort(delegate(DecorDataRow a, DecorDataRow b)
        {
            if (a._VariantIdx > b._VariantIdx)
            {
                return 1;
            }
            if (a._VariantIdx < b._VariantIdx)
            {
                return -1;
            }
            return 0;
        });

        for (int i = 0; i < this.categoryDecorDataMap[category].Count; i++)
        {
            DecorSelectionItemController decorSelectionItemController;
            if (this.decorSelectItemList.Count <= i)
            {
                decorSelectionItemController = Instantiate(decorSelectItemTemplate, this.decorSelectContainer);
                this.decorSelectItemList.Add(decorSelectionItemController);
            }
            else
            {
                decorSelectionItemController = this.decorSelectItemList[i];
            }
            DecorDataRow decorDataRow = this.categoryDecorDataMap[category][i];
            decorSelectionItemController.UpdateView(decorDataRow);
            // Rows are pooled, so old listeners must be removed. Otherwise a click would also
            // select the variant from a previously opened category.
            decorSelectionItemController.button.onClick.RemoveAllListeners();
            decorSelectionItemController.button.onClick.AddListener(() =>
            {
                SelectDecor(decorDataRow._CategoryIdx, decorDataRow._VariantIdx);
            });
            decorSelectionItemController.gameObject.SetActive(true);
        }
        for (int i = this.categoryDecorDataMap[category].Count; i < this.decorSelectItemList.Count; i++)
        {
            this.decorSelectItemList[i].gameObject.SetActive(false);
        }

        decorShopPanel.gameObject.SetActive(true);
        // The panel becomes active but invisible, then waits one frame so layout can size
        // decorSelectContainer before its sizeDelta is read below.
        decorShopPanel.GetComponent<CanvasGroup>().alpha = 0;
        yield return null;

        // The panel is as wide as the container plus the confirm button. The button sits just
        // right of the container: with the container at x 0, 400 wide, and a 100-wide button, the
        // button's x is 0 + 200 + 50 = 250.
        decorShopPanel.sizeDelta = new Vector2(decorSelectContainer.sizeDelta.x + confirmButton.GetComponent<RectTransform>().sizeDelta.x, decorSelectContainer.sizeDelta.y);
        confirmButton.transform.localPosition = new Vector3(decorSelectContainer.localPosition.x + decorSelectContainer.rect.width / 2 + this.confirmButton.image.rectTransform.rect.width / 2, confirmButton.transform.localPosition.y, 1);
        // The panel is placed at the first sorted row's _ShopPanelPosition.
        decorShopPanel.transform.localPosition = Utilities.ToVector2(categoryDecorDataMap[category][0]._ShopPanelPosition);
        decorShopPanel.GetComponent<CanvasGroup>().alpha = 1;

        if (SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][category] > 0)
        {
            variant = SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][category];
        }

        // The selection also previews the decor in the room and sets the confirm button's colour.
        SelectDecor(category, variant);

        Singleton<Core>.Instance.dialogueManager.DialogueEvent("decor_shop_selection_showed");
    }

    /// <summary>
    /// Marks the row whose variant matches, previews that variant and clears every other row. Rows
    /// are compared by _VariantIdx alone, across every pooled row, active or not.
    /// </summary>
    void SelectDecor(int category, int variant)
    {
        for (int i = 0; i < this.decorSelectItemList.Count; i++)
        {
            if (this.decorSelectItemList[i].decorData._VariantIdx == variant)
            {
                this.decorSelectItemList[i].IsSelected = true;
                this.decorsController.ChangeDecor(category, variant, true);
                DecorDataRow data = this.categoryDecorDataMap[category].Find(x => variant == x._VariantIdx);
                // The button turns red when the variant is not owned and is either locked or costs
                // more than the current coins. For example, an unlocked variant priced 500 with
                // 300 coins shows red.
                if (!Singleton<Core>.Instance.decorManager.IsOwned(SaveManager.playerData.publicData.currentRoom, category, variant)
                    && (!Singleton<Core>.Instance.decorManager.IsUnlocked(SaveManager.playerData.publicData.currentRoom, category, variant) || data._Price > Singleton<Core>.Instance.coinsManager.GetValue()))
                {
                    confirmButton.image.sprite = Singleton<Core>.Instance.windowAtlas["red_confirm_button_on"];
	                this.confirmButton.spriteState = new UnityEngine.UI.SpriteState{
						highlightedSprite = Singleton<Core>.Instance.windowAtlas["red_confirm_button_off"]
					};
                }
                else
                {
                    confirmButton.image.sprite = Singleton<Core>.Instance.windowAtlas["confirm_button_on"];
	                this.confirmButton.spriteState = new UnityEngine.UI.SpriteState{
						highlightedSprite = Singleton<Core>.Instance.windowAtlas["confirm_button_off"]
					};
                }
            }
            else
            {
                this.decorSelectItemList[i].IsSelected = false;
            }
        }
        this.selectedCategory = category;
        this.selectedVariant = variant;
    }

    /// <summary>
    /// Puts the room back to its saved state. At level 0 it shows default variant 0 if one exists,
    /// otherwise it hides the category; at a higher level it shows that variant. It then closes the
    /// panel, brings back the bubbles, the glowing lines and the scene panels, and returns the coin
    /// display to the scene's own coins panel.
    /// </summary>
    public void HideDecorSelection()
    {
        if (this.selectedCategory == -1)
        {
            return;
        }
        if (SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][this.selectedCategory] == 0)
        {
            if (this.decorManager.IsDecorHasDefault(SaveManager.playerData.publicData.currentRoom, this.selectedCategory))
            {
                this.decorsController.ChangeDecor(this.selectedCategory, 0, false);
            }
            else
            {
                this.decorsController.HideDecor(this.selectedCategory);
            }
        }
        else
        {
            this.decorsController.ChangeDecor(this.selectedCategory, SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][this.selectedCategory], false);
        }
        this.decorShopPanel.gameObject.SetActive(false);
        ShowDecorIconBubble();
        this.decorsController.ShowAllGlowingDecorLines();
        this.decorSceneController.TweenInAllPanel();
        backPanel.TweenOut();
        coinPanel.TweenOut();
        Singleton<Core>.Instance.coinsManager.SetPanel(this.decorSceneController.coinsPanel.gameObject, true, true);
        selectedCategory = -1;
        selectedVariant = -1;
    }

    /// <summary>
    /// name is the string passed by the UI button. Every click plays the click sound before the
    /// branch is chosen.
    /// </summary>
    public void OnButtonClick(string name)
    {
        SoundManager.PlaySFX("button_click");
        switch (name)
        {
            case "back":
                if (decorShopPanel.gameObject.activeSelf)
                {
                    HideDecorSelection();
                }
                break;
            case "confirm":
                // Only the buy branch reads decorData. The owned branch works from the selected
                // indices alone.
                DecorDataRow decorData = this.categoryDecorDataMap[selectedCategory].Find(x => x._VariantIdx == selectedVariant);
                Dictionary<string, object> firebaseData;
                if (decorManager.IsOwned(SaveManager.playerData.publicData.currentRoom, selectedCategory, selectedVariant))
                {
                    // The variant is already in use, so the method returns at once, skipping both
                    // the row refresh and the closing of the panel.
                    if (Singleton<Core>.Instance.decorManager.GetVariantInUse(selectedCategory) == selectedVariant)
                    {
                        return;
                    }
                    Singleton<Core>.Instance.decorManager.Use(selectedCategory, selectedVariant);

                    // After Use, the room's saved level for this category is sent to the remote
                    // player data under a path built from the room and the category.
                    firebaseData = new Dictionary<string, object>
                    {
                        { "private/s/"+SaveManager.playerData.publicData.currentRoom+"/"+selectedCategory, SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][selectedCategory]}
                    };
                    FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(firebaseData);

                    this.decorsController.UpdateView();
                    HideDecorSelection();
                }
                else if (decorManager.IsUnlocked(SaveManager.playerData.publicData.currentRoom, selectedCategory, selectedVariant))
                {
                    if (decorData._Price <= Singleton<Core>.Instance.coinsManager.GetValue())
                    {
                        Singleton<Core>.Instance.coinsManager.Subtract(decorData._Price);
                        Singleton<Core>.Instance.decorManager.Build(selectedCategory, selectedVariant);
                        Singleton<Core>.Instance.decorManager.Use(selectedCategory, selectedVariant);
                        this.decorsController.UpdateView();
                        this.decorsController.AnimateBoughtDecor(selectedCategory);
                        // The category is copied here because HideDecorSelection resets
                        // selectedCategory to -1 and the code below still needs it.
                        int selectedCategoryIndex = selectedCategory;
                        HideDecorSelection();


                        Singleton<Core>.Instance.dialogueManager.DialogueEvent("decor_bought");
                        firebaseData = new Dictionary<string, object>
                        {
                            { "private/t/"+SaveManager.playerData.publicData.currentRoom+"/"+selectedCategoryIndex, SaveManager.playerData.privateData.decorItemBought[SaveManager.playerData.publicData.currentRoom][selectedCategoryIndex]},
                            { "private/s/"+SaveManager.playerData.publicData.currentRoom+"/"+selectedCategoryIndex, SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][selectedCategoryIndex]}
                        };
                        // A count of 1 marks the first purchase in this category. The category is
                        // appended to decorBoughtOrder, the game is saved, the prestige animation
                        // runs, the new order entry is added at index - 1, and an analytics event
                        // is logged.
                        if (this.decorManager.GetBoughtDecorCount(SaveManager.playerData.publicData.currentRoom, selectedCategoryIndex) == 1)
                        {
                            SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom].Add(selectedCategoryIndex);
                            int index = SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom].Count;
                            SaveManager.SaveGame();
                            // The coroutine is started on decorSceneController, so its run depends
                            // on that object staying active, not this one.
                            this.decorSceneController.StartCoroutine(this.decorSceneController.AnimateEarnedPrestige(selectedCategoryIndex,
                                () => { Singleton<Core>.Instance.dialogueManager.CheckForAvailableTutorial(); }));

                            firebaseData.Add("private/u/" + SaveManager.playerData.publicData.currentRoom + "/" + (index - 1),
                            SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom][index - 1]);
                            WrapperClass.LogEvent("Buy Decor", new Dictionary<string, object>
                                {
                                    {"Room", SaveManager.playerData.publicData.currentRoom},
                                    {"Category", selectedCategoryIndex}
                                });
                        }
                        // The remote update runs for every purchase, carrying the two entries
                        // above plus the order entry on a first purchase.
                        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(firebaseData);
                    }
                    else
                    {
                        // With too few coins, every row plays its insufficient-money animation and
                        // a window opens. The panel stays open and nothing is charged.
                        foreach(DecorSelectionItemController selectionItem in decorSelectItemList)
                        {
                            selectionItem.PlayInsufficientMoneyAnim();
                        }
                        Singleton<Core>.Instance.windowManager.ShowWindow("Decor/WCoreLoop", null, true, null);
                    }
                }
                // Rows are refreshed after any confirm that reaches this point, so they show the
                // new owned or unlocked state. When the variant is locked, this refresh is all
                // that happens.
                for (int i = 0; i < this.decorSelectItemList.Count; i++)
                {
                    this.decorSelectItemList[i].UpdateView(this.decorSelectItemList[i].decorData);
                }
                break;
        }
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable means a disabled manager neither repositions bubbles nor opens
        // panels.
        DeviceChange.OnResolutionChange += ShowDecorIconBubble;
        DecorCategoryUnlocked += OnDecorCategoryUnlocked;
    }

    private void OnDisable()
    {
        // While Core.isQuitting is set, both handlers are left subscribed and the method returns
        // at once.
        if (Core.isQuitting)
        {
            return;
        }
        DeviceChange.OnResolutionChange -= ShowDecorIconBubble;
        DecorCategoryUnlocked -= OnDecorCategoryUnlocked;
    }
}
