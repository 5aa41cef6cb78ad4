/*
 * Renders one room row of the room-selection scroll view and reacts to it. UpdateContent puts the
 * row in one of several states: the coming-soon placeholder, an Update or Download button for a
 * room whose asset bundle is outdated or not cached, an Enter button with progress text for an
 * unlocked room, or a locked icon. The cell stays subscribed to its row's bundle download event,
 * so progress is drawn live and the whole state is rebuilt once the download finishes. Scroll
 * position drives a frozen animator, and taps are passed on through the scroll view's context.
 */
using FancyScrollView;
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClientScrollViewCell : FancyScrollViewCell<ClientRoomDataRow, ClientScrollViewContext>, IPointerClickHandler
{
    // Animator that plays the expand animation.
    [SerializeField] Animator animator;
    // Text that displays the description
    [SerializeField] TextMeshProUGUI desc;
    // Image used to indicate room
    [SerializeField] UnityEngine.UI.Image roomBG;
    // Image used to indicate client
    [SerializeField] UnityEngine.UI.Image clientImage;
    // Button to select
    [SerializeField] Button enterButton;
    // Progress bar rect transform
    [SerializeField] RectTransform progressBar;
    // Progress bar fill rect transform
    [SerializeField] RectTransform progressBarMaskFill;
    // total progress text
    [SerializeField] TextMeshProUGUI progressText;
    // Room name
    [SerializeField] TextMeshProUGUI roomName;
    // locked icon. should deactivate if room is active
    [SerializeField] Image lockedIcon;
    // containers that contain the description text
    [SerializeField] GameObject descContainer;
    // client name
    [SerializeField] TextMeshProUGUI clientNameText;
    /// <summary>
    /// Hidden in both branches of UpdateContent.
    /// </summary>
    [SerializeField] GameObject monthText;

    ClientRoomDataRow data;
    /// <summary>
    /// Last scroll position, replayed in OnEnable so a re-enabled cell shows the pose for where it
    /// sits.
    /// </summary>
    float currentPosition = 0;
    static readonly int scrollTriggerHash = Animator.StringToHash("ClientSVAnim");

    public override void UpdateContent(ClientRoomDataRow itemData)
    {
        // Cells are recycled, so the handler is detached from the previous row before the new one
        // is bound. Removing before adding on the new row keeps a single subscription even if
        // OnEnable already attached one.
        if (data != null)
            data.DecorDataBundleDownload -= OnDecorDataBundleDownload;
        data = itemData;

        data.DecorDataBundleDownload -= OnDecorDataBundleDownload;
        data.DecorDataBundleDownload += OnDecorDataBundleDownload;

        // -1 marks the placeholder row that WChangeRoom appends last. It has no room, so its
        // button and texts are hidden and the button's listeners are cleared.
        if (itemData._RoomIdx == -1)
        {
            descContainer.SetActive(false);
            roomName.text = LeanLocalization.GetTranslationText("coming_soon");
            roomBG.sprite = Resources.Load<Sprite>("AllScene/RoomBG/room_default");
            clientImage.sprite = Resources.Load<Sprite>("AllScene/Character/" + itemData._ClientSprite);
            clientNameText.transform.parent.gameObject.SetActive(false);
            monthText.SetActive(false);
            enterButton.onClick.RemoveAllListeners();
            enterButton.gameObject.SetActive(false);
        }
        else
        {
            monthText.SetActive(false);
            descContainer.SetActive(true);
            clientNameText.transform.parent.gameObject.SetActive(true);
            desc.text = Utilities.GetTranslationText("room_desc_" + itemData._RoomIdx, itemData._Desc);

            // Rooms 0 to 2 load their backgrounds from Resources, and higher rooms take them from
            // the ClientSprites dictionary. The name check skips reloading when a recycled cell
            // already shows this room's sprite.
            if (roomBG.sprite == null)
            {
                if (data._RoomIdx < 3)
                {
                    roomBG.sprite = Resources.Load<Sprite>("AllScene/RoomBG/client_bg_" + itemData._RoomIdx);
                }
                else
                {
                    roomBG.sprite = ClientRoomData.Instance.ClientSprites["client_bg_" + itemData._RoomIdx];
                }
            }
            else if (roomBG.sprite.name != "client_bg_" + itemData._RoomIdx)
            {
                if (data._RoomIdx < 3)
                {
                    roomBG.sprite = Resources.Load<Sprite>("AllScene/RoomBG/client_bg_" + itemData._RoomIdx);
                }
                else
                {
                    roomBG.sprite = ClientRoomData.Instance.ClientSprites["client_bg_" + itemData._RoomIdx];
                }
            }

            // Same rule for the client portrait: a sprite whose name already equals _ClientSprite
            // is kept.
            if (clientImage.sprite == null)
            {
                if (data._RoomIdx < 3)
                {
                    clientImage.sprite = Resources.Load<Sprite>("AllScene/Character/" + itemData._ClientSprite);
                }
                else
                {
                    clientImage.sprite = ClientRoomData.Instance.ClientSprites[itemData._ClientSprite];
                }
            }
            else if (clientImage.sprite.name != itemData._ClientSprite)
            {
                if (data._RoomIdx < 3)
                {
                    clientImage.sprite = Resources.Load<Sprite>("AllScene/Character/" + itemData._ClientSprite);
                }
                else
                {
                    clientImage.sprite = ClientRoomData.Instance.ClientSprites[itemData._ClientSprite];
                }
            }

            gameObject.name = "Client Item " + itemData._RoomIdx;

            roomName.text = Utilities.GetTranslationText(data._Room.ToLower(), Utilities.ToSentenceCase(data._Room.Replace("_", " ")));
            clientNameText.text = itemData._ClientName;

            // Rooms below 3 count as downloaded. Higher rooms count only when the bundle path and
            // hash saved in PlayerPrefs are both present and that exact version is in Unity's
            // cache.
            bool isDown = true;
            string bundlePath = PlayerPrefs.GetString("decor_" + itemData._RoomIdx, null);
            string bundleHash = PlayerPrefs.GetString("decor_hash_" + itemData._RoomIdx, null);
            if (itemData._RoomIdx >= 3) //Check if we downloaded newest version in Local
            {
                isDown = !string.IsNullOrEmpty(bundlePath) && !string.IsNullOrEmpty(bundleHash) && Caching.IsVersionCached(bundlePath, Hash128.Parse(bundleHash));
            }
            progressBar.gameObject.SetActive(true);
            if (isDown)
            {
                // When the manifest is loaded and its hash for this room's bundle differs from the
                // saved hash, the row offers Update instead of Enter and returns here, skipping
                // the unlock and progress handling below.
                if (itemData._RoomIdx >= 3 && ABM.AssetBundleManager.Instance.Manifest != null)
                {
                    //Có Asset bundle mới (Trường hợp nghi là bị mất data server, nhưng trên Local vẫn còn bản mới hơn, thì cho qua)
                    if (ABM.AssetBundleManager.Instance.Manifest.GetAssetBundleHash("decor_" + itemData._RoomIdx).ToString() != bundleHash)
                    {
                        progressBar.gameObject.SetActive(false);
                        enterButton.gameObject.SetActive(true);
                        lockedIcon.gameObject.SetActive(false);
                        enterButton.GetComponentInChildren<TextMeshProUGUI>().text = Utilities.GetTranslationText("update", "Update");
                        enterButton.onClick.RemoveAllListeners();
                        enterButton.onClick.AddListener(OnDownloadClick);
                        return;
                    }
                }

                // Meeting the requirements unlocks the room. The server flag is written, and the
                // local flag set and saved, only while it is not yet set. The Room Start event is
                // logged on every refresh in which the requirements pass.
                bool conditionCheck = Utilities.CheckRequirements(data._RequirementRoom, data._Requirement);
                if (conditionCheck)
                {
                    if (!SaveManager.playerData.publicData.roomUnlocked[data._RoomIdx])
                    {
                        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
                        {
                            { "public/c/" + data._RoomIdx, true }
                        });
                    }

                    WrapperClass.LogEvent("Room Start", new Dictionary<string, object>() { { "Room", data._RoomIdx } });
                    if (!SaveManager.playerData.publicData.roomUnlocked[data._RoomIdx])
                    {
                        SaveManager.playerData.publicData.roomUnlocked[data._RoomIdx] = true;
                        SaveManager.SaveGame(true, false);
                    }
                }

                if (SaveManager.playerData.publicData.roomUnlocked[data._RoomIdx])
                {
                    // total counts owned categories, and max sums the bought decor across the
                    // categories listed in decorCategoryUnlocked for this room.
                    float total = 0;
                    float max = 0;

                    float totalCount = DecorData.Instance.Data[data._RoomIdx].Count;
                    float categoryCount = SaveManager.playerData.privateData.decorCategoryUnlocked[data._RoomIdx].Count;
                    
                    //exclude free unlock from total count
                    float freeItemCount = DecorData.Instance.Data[data._RoomIdx].FindAll(x => x._Price == 0).Count;

                    for (int i = 0; i < categoryCount; i++)
                    {
                        max += Core.Instance.decorManager.GetBoughtDecorCount(data._RoomIdx, i);
                        if (Core.Instance.decorManager.IsOwned(data._RoomIdx, i))
                        {
                            total++;
                        }
                    }

                    enterButton.gameObject.SetActive(true);
                    enterButton.onClick.RemoveAllListeners();
                    enterButton.onClick.AddListener(OnEnterRoomClick);
                    enterButton.image.sprite = Core.Instance.windowAtlas["green_button"];
                    enterButton.GetComponentInChildren<TextMeshProUGUI>().text = Utilities.GetTranslationText("enter", "Enter");
                    lockedIcon.gameObject.SetActive(false);

                    // Once every category is owned, the bar switches from counting categories to
                    // counting items, excluding free ones: 12 bought of 20 decor with 4 free shows
                    // Total: 12/16 and fills 0.75 of the bar width. Otherwise 2 of 5 categories
                    // shows Complete: 2/5 and fills 0.4.
                    if (total >= categoryCount)
                    {
                        progressText.text = Utilities.GetTranslationText("total", "Total") + ": " + max + "/" + (totalCount - freeItemCount);
                        progressBarMaskFill.sizeDelta = new Vector2(((max / (totalCount - freeItemCount)) * progressBar.rect.width), progressBarMaskFill.sizeDelta.y);
                    }
                    else
                    {
                        progressText.text = Utilities.GetTranslationText("complete", "Complete") + ": " + total + "/" + categoryCount;
                        progressBarMaskFill.sizeDelta = new Vector2(((total / categoryCount) * progressBar.rect.width), progressBarMaskFill.sizeDelta.y);
                    }
                }
                else
                {
                    enterButton.gameObject.SetActive(false);
                    lockedIcon.gameObject.SetActive(true);
                    progressBarMaskFill.sizeDelta = new Vector2(0, progressBarMaskFill.sizeDelta.y);
                    progressText.text = Utilities.GetTranslationText("locked", "Locked");
                }
            }
            else if (Utilities.CheckRequirements(data._RequirementRoom, data._Requirement))
            {
                progressBar.gameObject.SetActive(false);
                enterButton.gameObject.SetActive(true);
                lockedIcon.gameObject.SetActive(false);
                enterButton.GetComponentInChildren<TextMeshProUGUI>().text = Utilities.GetTranslationText("download", "Download");
                enterButton.onClick.RemoveAllListeners();
                enterButton.onClick.AddListener(OnDownloadClick);
            }
            else
            {
                enterButton.gameObject.SetActive(false);
                lockedIcon.gameObject.SetActive(true);
                progressBarMaskFill.sizeDelta = new Vector2(0, progressBarMaskFill.sizeDelta.y);
                progressText.text = Utilities.GetTranslationText("locked", "Locked");
            }
        }
    }

    /// <summary>
    /// Driven by the row's DecorDataBundleDownload event. Below 1 it shows a truncated percent,
    /// e.g. 0.457 shows 45% and fills 45.7% of the bar. At 1 it reruns UpdateContent, so the row
    /// re-reads the cache and hash state and shows its new state.
    /// </summary>
    private void OnDecorDataBundleDownload(float progress, AssetBundle assetbundle)
    {
        if (progress < 1.0f)
        {
            progressBar.gameObject.SetActive(true);
            progressText.text = Utilities.GetTranslationText("downloading", "Downloading") + " " + (int)(progress * 100) + "%";
            progressBarMaskFill.sizeDelta = new Vector2(((progress / 1.0f) * progressBar.rect.width), progressBarMaskFill.sizeDelta.y);
        }
        else
        {
            UpdateContent(data);
        }
    }

    /// <summary>
    /// Plays the scroll animation frozen at the normalized time given by position, so the scroll
    /// view, not the clock, moves the cell along the animation.
    /// </summary>
    public override void UpdatePosition(float position)
    {
        currentPosition = position;

        animator.Play(scrollTriggerHash, -1, position);
        animator.speed = 0;
    }

    /// <summary>
    /// Resets the bar to 0% straight away. The download is started only if the row is not already
    /// downloading, so repeated taps don't start a second one.
    /// </summary>
    public void OnDownloadClick()
    {
        progressBar.gameObject.SetActive(true);
        progressText.text = Utilities.GetTranslationText("downloading", "Downloading") + " 0%";
        progressBarMaskFill.sizeDelta = new Vector2(0, progressBarMaskFill.sizeDelta.y);

        if (!data.IsDownloadingDecorAsset)
            data.DownloadExtensionAsset();
    }

    public void OnEnterRoomClick()
    {
        SoundManager.PlaySFX("button_click");
        // If this room is already current and the game-opening dialogue has been shown, entering
        // only closes the window instead of reloading the scene.
        if (SaveManager.playerData.publicData.currentRoom == data._RoomIdx && Core.Instance.dialogueManager.IsDialogueShown(DialogueID.Game_Opening))
        {
            Core.Instance.windowManager.CloseActiveWindow(true);
            return;
        }

        // The current room is set locally and mirrored to the server under public/e before the
        // decor scene is loaded.
        if (Utilities.CheckRequirements(data._RequirementRoom, data._Requirement))
        {
            Core.Instance.dialogueManager.DialogueEvent.Invoke("change_room_button_clicked");
            SaveManager.playerData.publicData.currentRoom = data._RoomIdx;

            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
            {
                { "public/e", SaveManager.playerData.publicData.currentRoom }
            });

            Core.Instance.LoadScene(SceneID.DecorScene);
        }
    }

    /// <summary>
    /// Reattaches the download handler removed in OnDisable and restores the frozen animator pose
    /// for the stored position.
    /// </summary>
    void OnEnable()
    {
        if (data != null)
            data.DecorDataBundleDownload += OnDecorDataBundleDownload;

        UpdatePosition(currentPosition);
    }

    /// <summary>
    /// Detaches the handler so a disabled cell receives no progress updates; OnDestroy does the
    /// same for cells destroyed while enabled.
    /// </summary>
    void OnDisable()
    {
        if (Core.isQuitting)
            return;

        if (data != null)
            data.DecorDataBundleDownload -= OnDecorDataBundleDownload;
    }

    /// <summary>
    /// Forwards the tap through the shared context to the controller's OnPressedCell, which scrolls
    /// to this cell and selects it.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Context != null)
            Context.OnPressedCell.Invoke(this);
    }

    void OnDestroy()
    {
        if (data != null)
            data.DecorDataBundleDownload -= OnDecorDataBundleDownload;
    }
}
