/*
 * Lets the player request lives from friends. The window filters the friend manager's list down to
 * friends who can currently be asked, shows them in a recycling scroll view, and sends a request
 * to every listed friend the player has not unticked. Selection lives in the window's
 * uncheckedFriendIds set, keyed by friend Id, so AskItem cells can be reused for different rows
 * without losing ticks. The list is rebuilt whenever the friend manager raises FriendListChanged;
 * the window subscribes in Awake and unsubscribes in OnDestroy.
 */
using System.Collections.Generic;
using FirebaseBackend;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Lean.Localization;

public class WAskLives : MonoBehaviour
{
    public List<Friend> availableFriends = new List<Friend>();
    /// <summary>
    /// Stores opt-outs rather than selections, so every friend starts ticked, including friends who
    /// appear after a reload. Ids of friends who drop out of availableFriends have no effect here,
    /// since sending only walks availableFriends.
    /// </summary>
    public HashSet<string> uncheckedFriendIds = new HashSet<string>();

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI buttonText;
    public GameObject loadingSpinner;
    public LoopVerticalScrollRect scrollView;
    public TextMeshProUGUI decscriptionText;
    [SerializeField] TextMeshProUGUI askButtonText;

    private void Awake()
    {
        Core.Instance.friendsManager.FriendListChanged += LoadFriends;
    }

    /// <summary>
    /// Rebuilds availableFriends from scratch with only the friends that pass CanAskLives, then
    /// resizes and refills the scroll view. Two empty cases get different messages: no friends at
    /// all shows have_no_friends, while friends who all fail CanAskLives show already_asked_lives.
    /// </summary>
    private void LoadFriends()
    {
        loadingSpinner.gameObject.SetActive(false);
        availableFriends.Clear();
        for (int i = 0; i < Core.Instance.friendsManager.Count; i++)
        {
            if (Core.Instance.friendsManager.CanAskLives(Core.Instance.friendsManager.GetFriend(i)))
            {
                availableFriends.Add(Core.Instance.friendsManager.GetFriend(i));
            }
        }

        scrollView.totalCount = availableFriends.Count;
        scrollView.RefillCells();
        if (Core.Instance.friendsManager.Count > 0)
        {
            if (availableFriends.Count > 0)
            {
                decscriptionText.gameObject.SetActive(false);
            }
            else
            {
                decscriptionText.gameObject.SetActive(true);
                decscriptionText.text = LeanLocalization.GetTranslationText("already_asked_lives");
            }
        }
        else
        {
            decscriptionText.gameObject.SetActive(true);
            decscriptionText.text = LeanLocalization.GetTranslationText("have_no_friends");
        }
    }

    private void Start()
    {
        // LoadFriends, called next, switches the spinner off again, so after Start it is only
        // turned back on by the ask button.
        loadingSpinner.gameObject.SetActive(true);
        LoadFriends();
        askButtonText.text = LeanLocalization.GetTranslationText("ask");
        titleText.text = LeanLocalization.GetTranslationText("request_lives");
        buttonText.text = Utilities.GetIcon("life") + " " + LeanLocalization.GetTranslationText("request");
    }

    public void OnButtonClick(string name)
    {
        switch (name)
        {
            case "ask":
                scrollView.content.gameObject.SetActive(false);
                loadingSpinner.gameObject.SetActive(true);
                Firebase.Auth.FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();

                Mail mail = new Mail();
                mail.items = new List<string> { "1 lives" };
                user = FirebaseManager.Instance.Auth.GetFirebaseUser();
                mail.senderID = user.UserId;
                mail.sender = SaveManager.playerData.publicData.playerName;
                mail.type = MailType.ASK_LIVES;

                var friendsList = new List<string>();
                // The tick state is kept per friend, not per cell.
                for (int i = 0; i < availableFriends.Count; i++)
                {
                    // Example: with friends A, B and C available and B unticked, friendsList
                    // becomes [A, C].
                    if (!uncheckedFriendIds.Contains(availableFriends[i].Id))
                    {
                        friendsList.Add(availableFriends[i].Id);
                    }
                }
                Core.Instance.friendsManager.AskLives(friendsList, (ag) =>
                {
                    scrollView.content.gameObject.SetActive(true);
                    loadingSpinner.gameObject.SetActive(false);
                });
                // The game is saved and the window closed straight after the request is issued,
                // without waiting for the AskLives callback.
                SaveManager.SaveGame(true, false, true);
                GetComponent<WindowController>().CloseWindow();
                break;
            case "invite":
                Core.Instance.windowManager.ShowWindow("Decor/WInbox", "friend");
                break;
        }
    }

    private void OnDestroy()
    {
        Core.Instance.friendsManager.FriendListChanged -= LoadFriends;
    }
}

/// <summary>
/// Recycled row cell for the ask-lives list. ScrollCellIndex rebinds it to a row index, and the
/// checkbox writes through to the parent window's uncheckedFriendIds.
/// </summary>
public class AskItem : LoopScrollItem
{
    int idx;
    public Image fbImage;
    public Image checkImage;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI levelText;
    public PointerEventDispatcher checkBox;

    bool isChecked = true;
    public bool IsChecked { get { return isChecked; } }

    WAskLives askLivesWindow;

    public override void ScrollCellIndex(int idx)
    {
        if (askLivesWindow == null)
        {
            // Found lazily on the first bind, because the cell sits under the window in the
            // hierarchy.
            askLivesWindow = GetComponentInParent<WAskLives>();
        }
        this.idx = idx;
        var friend = askLivesWindow.availableFriends[idx];
        nameText.text = friend.name;
        levelText.text = "Level "+friend.level;
        // Re-read from the shared set on every bind; otherwise a recycled cell would keep the tick
        // of the friend it showed before.
        isChecked = !askLivesWindow.uncheckedFriendIds.Contains(friend.Id);
        checkImage.gameObject.SetActive(isChecked);
    }

    private void Start()
    {
        checkBox.PointerClick = OnCheckBoxClicked;
    }

    void OnCheckBoxClicked(GameObject obj)
    {
        isChecked = !isChecked;
        if (askLivesWindow != null)
        {
            var id = askLivesWindow.availableFriends[idx].Id;
            // Keeps the set consistent with the tick: re-ticking removes the Id and unticking adds
            // it. Duplicate adds and missing removes are no-ops on a HashSet.
            if (isChecked) askLivesWindow.uncheckedFriendIds.Remove(id);
            else askLivesWindow.uncheckedFriendIds.Add(id);
        }
        if (isChecked)
        {
            checkImage.gameObject.SetActive(true);
        }
        else
        {
            checkImage.gameObject.SetActive(false);
        }
    }
}
