/*
 * Tracks one currency-like value and drives its on-screen panel. Init builds a pooled sprite
 * template. Add and Subtract change either the saved player data (global panels) or the local
 * totalValue, then animate flying icons and floating text toward a GlobalPanelController. Global
 * coin, gem and prestige changes are also pushed through FirebaseManager before
 * SaveManager.SaveGame runs. SetPanel and SetPanelToNull swap the target panel: they can create
 * temporary panels, remember a fallback panel, and defer the switch while tweens are still
 * running. Init must run before Add, because Add uses imagePool and tweenedImages.
 */
using System.Collections.Generic;
using DG.Tweening;
using EZObjectPools;
using UnityEngine;
using UnityEngine.Events;
using FirebaseBackend;

public class GlobalPanelBase : MonoBehaviour
{
    /// <summary>
    /// These three arrays are parallel and indexed by (int)type, so their order must match the
    /// GlobalPanelType enum. For example, index 0 gives "Coin Image", "Coins Panel" and "money".
    /// </summary>
    public static string[] objectPoolingNames = { "Coin Image", "Gem Image", "Prestige Image", "Energy Image", "Ticket Image", "Social Energy Image", "Storage Image", "Influence Image" };
    public static string[] prefabNames = { "Coins Panel", "Gems Panel", "Prestige Panel", "Energy Panel", "Ticket Panel", "Social Energy Panel", "Storage Panel", "Influence Panel" };
    /// <summary>
    /// The "CUSTOM" entry means there is no atlas sprite; the icon comes from customIconName
    /// instead.
    /// </summary>
    public static string[] iconNames = { "money", "gem", "prestige", "energy", "ticket", "social_energy", "CUSTOM", "influence" };

    public GlobalPanelType type;
    public GameObject panel;
    public bool isGlobal = true;
    public string customIconName = string.Empty;
    public EZObjectPool imagePool;
    /// <summary>
    /// Running value for non-global panels only. Global panels read and write
    /// SaveManager.playerData instead.
    /// </summary>
    public double totalValue = 0;
    /// <summary>
    /// Images currently flying toward the panel, in the order they were spawned; TweenObjComplete
    /// consumes them from the front.
    /// </summary>
    private List<GameObject> tweenedImages;
    public UnityAction OnDisplayUpdated, OnValueUpdated;

    /// <summary>
    /// A panel handed to SetPanel without force while another panel was active; SetPanelToNull
    /// clears it.
    /// </summary>
    public GameObject newPanelToSet;
    /// <summary>
    /// The previous non-temporary panel, kept so SetPanelToNull can switch back to it after a
    /// temporary panel is done.
    /// </summary>
    public GameObject fallbackPanel;
    public bool setToNull;

    public void Init()
    {
        int typeIndex = (int)type;
        // The template object is created at runtime, so no prefab asset is needed. It gets a
        // SpriteRenderer, half scale and sorting order 100 on the "Overlay Canvas" layer, so the
        // flying icons draw above most content.
        GameObject imagePrefab = new GameObject(objectPoolingNames[typeIndex]);
        SpriteRenderer sr = imagePrefab.AddComponent<SpriteRenderer>();
        string tempIconName = iconNames[typeIndex];
        // For the CUSTOM type the sprite stays empty here; Add assigns it from customIconName on
        // each spawned copy.
        if (!tempIconName.Equals("CUSTOM"))
        {
            sr.sprite = Core.Instance.iconsAtlas[iconNames[typeIndex]];
        }
        sr.sortingLayerName = "Overlay Canvas";
        sr.sortingOrder = 100;
        imagePrefab.transform.localScale = new Vector2(.5f, .5f);
        imagePrefab.transform.SetParent(Core.Instance.templatesContainer);
        imagePool = EZObjectPool.CreateObjectPool(imagePrefab, objectPoolingNames[typeIndex] + " Pool", 1, true, true, true);
        imagePool.transform.SetParent(Core.Instance.templatesContainer, false);
        // The template is deactivated only after the pool has been created from it.
        imagePrefab.SetActive(false);
        tweenedImages = new List<GameObject>();
    }

    public virtual void Add(double amount, bool useAnimation = true, Vector2 fromPosition = default(Vector2))
    {
        // A near-zero amount (tolerance .001) returns before any panel, save, animation or
        // OnValueUpdated call.
        if (Utilities.Approximately(amount, 0, .001f)) { return; }
        Vector3 panelPositionInWorld = Vector3.zero;
        GlobalPanelController panelWC = null;
        if (useAnimation)
        {
            // A temporary panel is built when there is no panel, or when the current one sits
            // below the black background while a window is open; otherwise the existing panel is
            // reused.
            if (panel == null || (!panel.GetComponent<GlobalPanelController>().isAboveBlackBG && Core.Instance.windowManager.currentActiveWindow != null))
            {
                // The prefab is loaded from Resources under "AllScene/". It is put on the
                // top-layer canvas as the first sibling, then force-set. Forcing destroys an older
                // temporary panel or stores a permanent one as fallbackPanel.
                GameObject tempPanel = Instantiate(Resources.Load("AllScene/" + prefabNames[(int)type]), Core.Instance.topLayerCanvasGO.transform, false) as GameObject;
                tempPanel.transform.SetAsFirstSibling();
                SetPanel(tempPanel, true);
                panelPositionInWorld = panel.transform.localPosition;
                PanelController panelController = panel.AddComponent<PanelController>();
                panelController.isGlobal = true;
                panelController.TweenIn();
                panelWC = panel.GetComponent<GlobalPanelController>();
                panelWC.isTemporaryWidget = true;
                panelWC.isAboveBlackBG = true;
                panelWC.globalPanelBase = this;
            }
            else
            {
                panelPositionInWorld = panel.transform.position;
                panelWC = panel.GetComponent<GlobalPanelController>();
                panelWC.globalPanelBase = this;
                // DOKill returns the number of tweens it stopped on the text. The entry is removed
                // from Core.globalTweens only when something was actually killed.
                int killed = panelWC.text.DOKill();
                if (killed > 0)
                {
                    Core.globalTweens.Remove(panelWC.text);
                }
            }
            
            if (isGlobal)
            {
                string tempIconName = iconNames[(int)type];
                if (tempIconName.Equals("CUSTOM")) { tempIconName = customIconName; }
                Vector3 temp = fromPosition;
                // fromPosition is treated as a world point and converted to screen space for the
                // floating "+amount" text.
                temp = Core.Instance.cameraMain.WorldToScreenPoint(temp);

                // useFloatingPoint decides whether decimals are shown. For example, 12.7 displays
                // as "+12.7" or as "+12".
                if (panelWC.useFloatingPoint)
                {
                    Core.Instance.tooltipManager.ShowGotSomethingText(Utilities.GetIcon(tempIconName) + "+" + amount.AddCommas(), temp, Color.green, 72, 2, true, 500);
                }
                else
                {
                    Core.Instance.tooltipManager.ShowGotSomethingText(Utilities.GetIcon(tempIconName) + "+" + ((int)amount).AddCommas(), temp, Color.green, 72, 2, true, 500);
                }
                int killed = panelWC.text.DOKill();
                if (killed > 0)
                {
                    Core.globalTweens.Remove(panelWC.text);
                }
            }

        }

        bool autoSave = true;
        // Storage skips the whole bookkeeping block: it changes neither player data nor
        // totalValue.
        if (type == GlobalPanelType.Storage)
        {
            autoSave = false;
        }

        double amountLeft = amount;
        if (autoSave)
        {
            if (isGlobal)
            {
                // Only Coin, Prestige and Gem get a remote update. Other global types are saved
                // locally only, through SaveGame below.
                if (type == GlobalPanelType.Coin)
                {
                    SaveManager.playerData.privateData.totalCoins += amount;
                    var updates = new Dictionary<string, object>
                    {
                        { "private/e", SaveManager.playerData.privateData.totalCoins }
                    };
                    FirebaseManager.Instance.UpdatePlayerData(updates);
                }
                else if (type == GlobalPanelType.Prestige)
                {
                    // Prestige is stored per room, indexed by the current room. Gems and prestige
                    // truncate the amount to int, while coins add the double as it is.
                    SaveManager.playerData.privateData.prestigePoint[SaveManager.playerData.publicData.currentRoom] += (int)amount;
                    int room = SaveManager.playerData.publicData.currentRoom;
                    var updates = new Dictionary<string, object>
                    {
                        { "private/q/" + room , SaveManager.playerData.privateData.prestigePoint[room] }
                    };
                    FirebaseManager.Instance.UpdatePlayerData(updates);
                }
                else if (type == GlobalPanelType.Gem)
                {
                    SaveManager.playerData.privateData.totalGems += (int)amount;
                    var updates = new Dictionary<string, object>
                    {
                        { "private/f", SaveManager.playerData.privateData.totalGems }
                    };
                    FirebaseManager.Instance.UpdatePlayerData(updates);
                }
                SaveManager.SaveGame(true, false, true);
            }
            else
            {
                totalValue += amount;
            }
        }

        if (useAnimation)
        {
            if(isGlobal)
            {
                // Three icons fly for amounts above 2, otherwise (int)amount of them. For example,
                // 500 spawns 3, 2 spawns 2 and 0.5 spawns none.
                int amountCoinSpawned = Mathf.Clamp(amountLeft > 2 ? 3 : (int)amountLeft, 0, 10);
                for (int i = 0; i < amountCoinSpawned; i++) {
                        imagePool.TryGetNextObject(fromPosition, Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f)), out GameObject go);
                    go.SetActive(true);
                    // The image's name carries the panel's instance ID. TweenObjComplete compares
                    // it with the current panel and skips the update if the panel has changed
                    // since the image was launched.
                    go.name = panelWC.gameObject.GetInstanceID().ToString();
                    if (iconNames[(int)type].Equals("CUSTOM"))
                    {
                        go.GetComponent<SpriteRenderer>().sprite = Core.Instance.iconsAtlas[customIconName];
                    }
                    var t = go.transform.DOLocalMove(panelPositionInWorld, .8f).SetEase(Ease.InQuart).SetUpdate(true).SetId("global");
                    t.OnComplete(TweenObjComplete);
                    tweenedImages.Add(go);
                    panelWC.objTweenedToThisWidget++;
                    
                    // Each following icon starts up to 0.3 units away on each axis, so the icons
                    // do not overlap.
                    fromPosition.x = fromPosition.x - 0.3f + UnityEngine.Random.Range(0f, 0.6f);
                    fromPosition.y = fromPosition.y - 0.3f + UnityEngine.Random.Range(0f, 0.6f);
                }
            }
            else
            {
                // A non-global panel has no flying icons, so its display is refreshed straight
                // away.
                TweenObjComplete();
            }
        }
        else
        {
            if (panel != null)
            {
                panelWC = panel.GetComponent<GlobalPanelController>();
                // While the controller is already tweening its value, it is flagged to update
                // afterwards instead of being interrupted.
                if (panelWC.tweeningValue)
                {
                    panelWC.needUpdateAfterTween = true;
                }
                else
                {
                    panelWC.UpdateValue();
                }
            }
        }
        OnValueUpdated?.Invoke();
        
    }

    /// <summary>
    /// Deactivates every pooled image under the pool's transform, after killing DOTween tweens
    /// keyed to each child GameObject.
    /// </summary>
    public void KillAllTweenAndDeactive()
    {
        foreach(Transform child in imagePool.transform)
        {
            DOTween.Kill(child.gameObject);
            child.gameObject.SetActive(false);
        }
    }

    public virtual void Subtract(double amount, bool useAnimation = true)
    {
        if (Utilities.Approximately(amount, 0, .001f)) { return; }

        GlobalPanelController panelWC = null;
        bool panelAlreadyExist = false;
        if (useAnimation)
        {
            // Same panel selection as in Add. panelAlreadyExist records the reuse case, which
            // later removes the delay before the value and text are shown.
            if (panel == null || (!panel.GetComponent<GlobalPanelController>().isAboveBlackBG && Core.Instance.windowManager.currentActiveWindow != null))
            {
                GameObject tempPanel = Instantiate(Resources.Load("AllScene/" + prefabNames[(int)type]), Core.Instance.topLayerCanvasGO.transform, false) as GameObject;
                tempPanel.transform.SetAsFirstSibling();
                SetPanel(tempPanel, true);
                PanelController panelController = panel.AddComponent<PanelController>();
                panelController.isGlobal = true;
                panelController.TweenIn();
                panelWC = panel.GetComponent<GlobalPanelController>();
                panelWC.isTemporaryWidget = true;
                panelWC.isAboveBlackBG = true;
                panelWC.globalPanelBase = this;
            }
            else
            {
                panelWC = panel.GetComponent<GlobalPanelController>();
                panelWC.globalPanelBase = this;
                panelAlreadyExist = true;
            }
        }

        if (isGlobal)
        {
            if (type == GlobalPanelType.Coin)
            {
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("money_spent"));
                // The amount taken is capped at the current balance. For example, 30 coins minus
                // 50 leaves 0, not -20.
                SaveManager.playerData.privateData.totalCoins -= (SaveManager.playerData.privateData.totalCoins < amount ? SaveManager.playerData.privateData.totalCoins : amount);
                var updates = new Dictionary<string, object>
                {
                    { "private/e", SaveManager.playerData.privateData.totalCoins }
                };
                FirebaseManager.Instance.UpdatePlayerData(updates);
            }
            else if (type == GlobalPanelType.Gem)
            {
                SaveManager.playerData.privateData.totalGems -= (SaveManager.playerData.privateData.totalGems < (int)amount ? SaveManager.playerData.privateData.totalGems : (int)amount);
                var updates = new Dictionary<string, object>
                {
                    { "private/f", SaveManager.playerData.privateData.totalGems }
                };
                FirebaseManager.Instance.UpdatePlayerData(updates);
            }
            SaveManager.SaveGame(true, false, true);
        }
        else
        {
            if (totalValue - amount < 0)
            {
                // This sets totalValue to zero when the amount exceeds it, so the local value
                // cannot go negative.
                totalValue -= totalValue;
            }
            else
            {
                totalValue -= amount;
            }
        }

        if(useAnimation)
        {
            // Waits 0.5 s when a temporary panel was just created, and 0 s when reusing one. The
            // last argument makes the delay ignore Time.timeScale unless the controller is marked
            // time-scale dependent.
            Tween tween = DOVirtual.DelayedCall(panelAlreadyExist ? 0 : .5f, () =>
            {
                panelWC.UpdateValue();
                Vector3 panelWorldPos = panel.transform.position;
                Canvas panelCanvas = panel.transform.GetComponentInParent<Canvas>();
                // Canvases in ScreenSpaceCamera or WorldSpace mode have world positions, so the
                // panel position is converted to screen space for the red "-amount" text; an
                // overlay canvas is already in screen coordinates.
                if (panelCanvas.renderMode == RenderMode.ScreenSpaceCamera
                    || panelCanvas.renderMode == RenderMode.WorldSpace)
                {
                    panelWorldPos = Core.Instance.cameraMain.WorldToScreenPoint(panel.transform.position);
                }
                if (panelWC.useFloatingPoint)
                {
                    Core.Instance.tooltipManager.ShowGotSomethingText(Utilities.GetIcon(iconNames[(int)type]) + "-" + amount.AddCommas(), panelWorldPos, Color.red, 72, 2, false, 500);
                }
                else
                {
                    Core.Instance.tooltipManager.ShowGotSomethingText(Utilities.GetIcon(iconNames[(int)type]) + "-" + ((int)amount).AddCommas(), panelWorldPos, Color.red, 72, 2, false, 500);
                }
            }, !panelWC.timeScaleDependent).SetId("global");
            int killed = panelWC.text.DOKill();
            if (killed > 0)
            {
                Core.globalTweens.Remove(panelWC.text);
            }
        }
        OnValueUpdated?.Invoke();
    }

    /// <summary>
    /// The base cap is int.MaxValue; subclasses may override it to lower the limit.
    /// </summary>
    public virtual int GetMaxValue()
    {
        return int.MaxValue;
    }

    private void TweenObjComplete()
    {
        string globalPanelInstanceID = string.Empty;
        if (isGlobal)
        {
            // Global panels consume the oldest flying image. All image tweens last 0.8 s, so they
            // finish in the order they were spawned.
            tweenedImages[0].SetActive(false);
            globalPanelInstanceID = tweenedImages[0].name;
            tweenedImages.RemoveAt(0);
        }
        // Returns without updating when the panel is gone, or when the image was aimed at a
        // different panel instance than the current one.
        if (panel == null || (isGlobal && panel.GetInstanceID().ToString() != globalPanelInstanceID)) { return; }
        GlobalPanelController panelWC = panel.GetComponent<GlobalPanelController>();
        if (isGlobal)
        {
            panelWC.objTweenedToThisWidget--;
        }
        panelWC.UpdateValue();
    }

    public void SetPanel(GameObject newPanel, bool force = false, bool setFallbackPanelIfForce = true)
    {
        // Without force, an existing panel is kept and the new one is only stored in
        // newPanelToSet.
        if (panel != null && !force)
        {
            newPanelToSet = newPanel;
            return;
        }

        if (panel != null && force && panel.GetComponent<GlobalPanelController>().isTemporaryWidget)
        {
            Destroy(panel);
        }

        // A permanent panel being replaced by force is remembered as the fallback, unless the
        // caller opts out or the new panel is the same one.
        if (panel != null && force && !panel.GetComponent<GlobalPanelController>().isTemporaryWidget && setFallbackPanelIfForce && newPanel != panel)
        {
            fallbackPanel = panel;
        }
        panel = newPanel;
        GlobalPanelController panelWC = panel.GetComponent<GlobalPanelController>();
        // A newly assigned panel immediately shows the real total instead of any value from a
        // partial tween.
        panelWC.UpdateValueToActualTotalValue();
    }

    public void SetPanelToNull(bool force = false)
    {
        GlobalPanelController panelWC = null;
        if (panel != null)
        {
            panelWC = panel.GetComponent<GlobalPanelController>();
        }
        
        // While icons are still flying to the panel or its text is tweening, a non-forced call
        // only sets setToNull. Otherwise it restores the fallback panel or clears the panel.
        if (panelWC != null && panelWC.text != null && (panelWC.objTweenedToThisWidget > 0 || DOTween.IsTweening(panelWC.text)) && !force)
        {
            setToNull = true;
        }
        else if (fallbackPanel != null)
        {
            SetPanel(fallbackPanel, true);
            fallbackPanel = null;
        }
        else
        {
            panel = null;
        }

        // Any deferred newPanelToSet is discarded on every call, including the deferred setToNull
        // case.
        if (newPanelToSet != null)
        {
            newPanelToSet = null;
        }

    }

}
