/*
 * Drives the friends tab of the inbox window. When Firebase is initialized and the player is
 * logged in, Start prepares an invitation link and fills the recycled scroll list from the friends
 * manager. LoadFriends runs again on every FriendListChanged event while the tab is enabled. The
 * invitation link is cached in a static on FirebaseManager, so a link generated at Start is reused
 * by later invite clicks. A gem reward button stays visible until the reward flag in the saved
 * private data is set, and it pays out only at ten or more friends.
 */
using System;
using System.Collections.Generic;
using Firebase.Auth;
using Firebase.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FriendsController : MonoBehaviour {

    public LoopVerticalScrollRect scrollView;
    public Button  inviteButton;
    public RectTransform container;
    public GameObject loadingSpinner;
    public TextMeshProUGUI description;
    public TextMeshProUGUI friendsCounter;
    public Button gemRewardButton;

    static Action<string> dsl;

    void Start () {
        // Only an initialized backend with a logged-in user shows the spinner and invite button
        // and loads the list; otherwise the spinner, placeholder text and invite button are all
        // hidden.
        if (FirebaseBackend.FirebaseManager.IsInitialized && FirebaseBackend.FirebaseManager.Instance.Auth.IsLoggedIn) {
            // A link is generated only when none is cached yet, and the callback stores it for
            // OnButtonClick to share.
            if (string.IsNullOrEmpty(FirebaseBackend.FirebaseManager.inviteURL)) {
                FirebaseBackend.FirebaseManager.Instance.GenerateInvitationURI((generatedURL) => {
                    Debug.Log(generatedURL);
                    FirebaseBackend.FirebaseManager.inviteURL = generatedURL;
                });
            }
            inviteButton.gameObject.SetActive(true);
            loadingSpinner.SetActive(true);
            LoadFriends();
        } else {
            loadingSpinner.SetActive(false);
            description.gameObject.SetActive(false);
            inviteButton.gameObject.SetActive(false);
        }
        // The button is shown only while the reward is unclaimed. Listeners are cleared before
        // adding, so running Start again never stacks a second handler.
        gemRewardButton.gameObject.SetActive(!SaveManager.playerData.privateData.friendsGemReward);
        gemRewardButton.onClick.RemoveAllListeners();
        gemRewardButton.onClick.AddListener(OnGemRewardClick);
    }

    private void OnGemRewardClick() {
        // The reward needs at least 10 friends. For example, 10 friends grants 30 gems, while 9
        // friends shows the tooltip instead.
        if (Core.Instance.friendsManager.Count >= 10) {
            // The claim is stored locally and mirrored to the backend under a private key. The
            // button is then hidden, so it cannot be pressed again.
            SaveManager.playerData.privateData.friendsGemReward = true;
            Core.Instance.gemsManager.Add(30, true);
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>() {
                { "private/aw", true },
            });
            gemRewardButton.gameObject.SetActive(false);
        } else {
            // The tooltip is placed one button height above the button's pivot in world units,
            // which is rect height times world y scale. For example, 100 px at a scale of 0.01
            // lifts it by 1 unit.
            var rect = gemRewardButton.GetComponent<RectTransform>();
            // "(x)" becomes the number of friends still missing, and "(s)" becomes the singular
            // word only when exactly one is missing. With 7 friends the text gets "3" and
            // "friends"; with 9 it gets "1" and "friend".
            Core.Instance.tooltipManager.ShowTooltip(string.Empty,
                Lean.Localization.LeanLocalization.GetTranslationText("invite_more_info").Replace("(x)",
                    string.Empty + (10 - Core.Instance.friendsManager.Count))
                    .Replace("(s)",
                    Core.Instance.friendsManager.Count == 9 ?
                    Lean.Localization.LeanLocalization.GetTranslationText("friend").ToLower() :
                    Lean.Localization.LeanLocalization.GetTranslationText("friends").ToLower()),
                    new Vector2(gemRewardButton.transform.position.x, gemRewardButton.transform.position.y + rect.rect.height * rect.transform.lossyScale.y), TooltipArrow.BOTTOM,
                400, 0.5f, 4.0f, TooltipTheme.Black);
        }
    }

    void OnEnable() {
        // Subscribing on enable and unsubscribing on disable keeps one handler while the tab is
        // active. The unsubscribe is skipped once Core.isQuitting is set.
        Core.Instance.friendsManager.FriendListChanged += LoadFriends;
    }

    void OnDisable() {
        if (Core.isQuitting) return;
        Core.Instance.friendsManager.FriendListChanged -= LoadFriends;
    }

    /// <summary>
    /// Rebuilds the whole list from the manager's count and hides the spinner. A placeholder text
    /// is shown only when the count is zero, and the counter shows the count over a fixed 25.
    /// </summary>
    void LoadFriends() {
        loadingSpinner.SetActive(false);
        description.gameObject.SetActive(false);
        // totalCount is set before RefillCells so the scroll rect builds cells for the new count.
        // RefreshCells then rebinds the visible rows.
        scrollView.totalCount = Core.Instance.friendsManager.Count;
        scrollView.RefillCells();
        scrollView.RefreshCells();

        if (Core.Instance.friendsManager.Count == 0) {
            description.text = Lean.Localization.LeanLocalization.GetTranslationText("friends_appear_here");
            description.gameObject.SetActive(true);
        } else {
            description.gameObject.SetActive(false);
        }

        friendsCounter.text = Lean.Localization.LeanLocalization.GetTranslationText("friends") + " : " + Core.Instance.friendsManager.Count + "/25";
    }

    /// <summary>
    /// "invite" shares the cached link. When no link exists yet, it generates one first and both
    /// logs and shares inside the callback, so sharing waits for the link. The "facebook" case does
    /// nothing.
    /// </summary>
    public void OnButtonClick(string name) {
        switch (name) {
            case "invite":
                if (string.IsNullOrEmpty(FirebaseBackend.FirebaseManager.inviteURL)) {
                    FirebaseBackend.FirebaseManager.Instance.GenerateInvitationURI((generatedURL) => {
                        Debug.Log(generatedURL);
                        FirebaseBackend.FirebaseManager.inviteURL = generatedURL;
                        WrapperClass.LogEvent("Invite Friends", null, true);
                        GetComponent<ShareApp>().ShareText(Lean.Localization.LeanLocalization.GetTranslationText("invitation"), Lean.Localization.LeanLocalization.GetTranslationText("lets_play_together") + "\n" + FirebaseBackend.FirebaseManager.inviteURL);
                    });
                } else {
                    WrapperClass.LogEvent("Invite Friends", null, true);
                    GetComponent<ShareApp>().ShareText(Lean.Localization.LeanLocalization.GetTranslationText("invitation"), Lean.Localization.LeanLocalization.GetTranslationText("lets_play_together") + "\n" + FirebaseBackend.FirebaseManager.inviteURL);
                }
                break;
            case "facebook":
                break;
        }
    }
}
