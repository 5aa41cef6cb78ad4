/*
 * Binds one recycled row of the friends list to the friend at a given index. It subscribes to that
 * friend's change events, fills the name, level, challenge and version texts, and loads a profile
 * picture. It also runs a once-per-second countdown until lives can be asked from that friend
 * again. The scroll view reuses rows, so ScrollCellIndex can run many times on one object with
 * different indexes. Every handler therefore looks the friend up again through the stored idx.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FriendsItem : LoopScrollItem {

    public Image facebookImage;
    public TextMeshProUGUI playerName;
    public TextMeshProUGUI playerLevel;
    public TextMeshProUGUI askText;
    public TextMeshProUGUI sendText;
    public TextMeshProUGUI versionText;
    public Button askBtn;

    static Action dso;

    private int idx;

    public override void ScrollCellIndex(int idx) {
        // idx is stored first because UpdateText, UpdateAskLives and the click handler all find
        // the friend through it.
        this.idx = idx;
        var friend = Core.Instance.friendsManager.GetFriend(idx);
        // Removing each handler before adding it keeps a single subscription when the row is bound
        // to the same friend again. Handlers added to a previously bound friend stay attached, and
        // they call UpdateText, which reads whichever friend the current idx points to.
        friend.NameChanged       -= OnNameChanged;
        friend.NameChanged       += OnNameChanged;
        friend.LevelChanged      -= OnLevelChanged;
        friend.LevelChanged      += OnLevelChanged;
        friend.FacebookIdChanged -= OnFacebookIdChanged;
        friend.FacebookIdChanged += OnFacebookIdChanged;
        friend.ChallengeLevel    -= OnChallengeLevelChanged;
        friend.ChallengeLevel    += OnChallengeLevelChanged;

        UpdateText();
        askText.text = "--:--";

        // The index is captured so that a picture arriving after the row was rebound to another
        // index is ignored.
        var index = idx;
        if (!string.IsNullOrEmpty(friend.facebookId)) {
            Core.Instance.GetFacebookSprite(friend.facebookId, (sprite, err) => {
                if (index != this.idx) return;
                if (string.IsNullOrEmpty(err) && facebookImage != null) {
                    facebookImage.sprite = sprite;
                }
            });
        } else {
            facebookImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
        }
        
        // The countdown restarts on each bind, so one repeating timer runs per row. It fires at
        // once and then every second.
        CancelInvoke("UpdateAskLives");
        InvokeRepeating("UpdateAskLives", 0, 1);
    }

    private void OnChallengeLevelChanged(string challengeLevel) {
        UpdateText();
    }
    
    private void OnLevelChanged(string level) {
        UpdateText();
    }

    private void OnNameChanged(string name) {
        UpdateText();
    }

    private void UpdateText() {
        var friendsManager = Core.Instance.friendsManager;
        var friend = friendsManager.GetFriend(idx);

        playerName.text = friend.name;

        int cg = 0;
        string challengeTitle = string.Empty;
        // A challenge suffix is added only for a numeric value above zero. For example, "3"
        // appends a space, a parenthesis, the translated challenge word, a space and 3. Empty, "0"
        // or non-numeric values add nothing.
        if (Int32.TryParse(friend.challengeLevel, out cg) && cg > 0) {
            challengeTitle = " (" + Utilities.GetTranslationText("challenge", "Challenge") + " " + cg + ")";
        }
        
        playerLevel.text = Lean.Localization.LeanLocalization.GetTranslationText("level") + " " + friend.level + challengeTitle;

        versionText.text = string.IsNullOrEmpty(friend.currentVersion) ? string.Empty : "v" + friend.currentVersion;
    }
    
    private void OnFacebookIdChanged(string facebookId) {
        Debug.Log("FriendsItem Facebook Id Changed " + facebookId);
    }
    
    /// <summary>
    /// Does nothing until server time is known. Lives can be asked again one day after the last
    /// ask, or one minute later with the cheat flag. For example, an ask at 10:00 with server time
    /// 15:30 leaves 18:30. At or past the limit the label shows the ask text.
    /// </summary>
    private void UpdateAskLives() {
        if (!Core.Instance.timeManager.isServerTimeAvailable) return;
        DateTime serverTime = Core.Instance.timeManager.serverTime;
        DateTime nextAskDate;
        
        if (Settings.cheatActivate) {
            nextAskDate =
                Core.Instance.friendsManager.GetFriend(idx).LastAskLives.AddMinutes(1);
        } else { 
            nextAskDate =
                Core.Instance.friendsManager.GetFriend(idx).LastAskLives.AddDays(1);
        }

        var leftTime = nextAskDate.Subtract(serverTime);
        if (leftTime.TotalSeconds <= 0) {
            askText.text = Lean.Localization.LeanLocalization.GetTranslationText("ask");
            CancelInvoke("UpdateAskSendLives");
        } else {
            askText.text = Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(leftTime, true);
        }
    }

    /// <summary>
    /// With the cheat flag, the ask is sent with no time or limit checks. Otherwise it needs server
    /// time, the manager's CanAskLives, and fewer than 5 received lives in the mail manager. At 5
    /// or more, an info window is shown instead and nothing is sent.
    /// </summary>
    public void OnButtonClick(string name) {
        switch (name) {
            case "ask":
                if (Settings.cheatActivate) {
                    Core.Instance.friendsManager.AskLives(new List<string>() { Core.Instance.friendsManager.GetFriend(idx).Id }, null);
                    // UpdateAskLives is called directly so the label updates without waiting up to
                    // a second for the timer.
                    UpdateAskLives();
                    return;
                }
                
                if (!Core.Instance.timeManager.isServerTimeAvailable) return;
                if (Core.Instance.friendsManager.CanAskLives(Core.Instance.friendsManager.GetFriend(idx))) {
                    if (Core.Instance.mailManager.ReceivedLives >= 5) {
                        Core.Instance.windowManager.ShowInfo(Lean.Localization.LeanLocalization.GetTranslationText("ask_lives_limit_warning"), Lean.Localization.LeanLocalization.GetTranslationText("info"), "Ok", () => Core.Instance.windowManager.CloseActiveWindow());
                        return;
                    } else {
                        Core.Instance.friendsManager.AskLives(new List<string>() { Core.Instance.friendsManager.GetFriend(idx).Id }, null);
                        UpdateAskLives();
                    }
                }
                break;
        }
    }
}
