/*
 * Keeps the player's mailbox in step with the Firebase Realtime Database and the locally saved
 * social data, and builds a grouped list for the UI. FetchMailFromServer is the entry point,
 * reached from Init, sign-in and reconnection. It starts a listener on the user's own mail, then
 * compares the server's admin-mail timestamp with the saved one and reconciles saved admin mail
 * when they differ, before starting the admin listener. The two ChildAdded handlers store each new
 * mail, push a flattened copy under the player's social node, advance the saved timestamp and
 * rebuild the list. UpdateList turns the saved dictionaries into Mails and raises MailListChanged.
 */
using Firebase.Database;
using FirebaseBackend;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Windows.AllScene;

/// <summary>
/// Mailbox state for one scene object; saved mail lives in SaveManager.playerData.socialData, and
/// the lists here are views rebuilt from it.
/// </summary>
public class MailManager: MonoBehaviour
{
    public delegate void MailListChangeEvent();
    public event MailListChangeEvent MailListChanged;

    /// <summary>
    /// Each inner list is one mailbox entry: after UpdateList the ask-lives mails share one group,
    /// the send-lives mails another, and every other mail sits alone in a one-item list.
    /// </summary>
    public List<List<Mail>> Mails = new List<List<Mail>>();
    private List<Mail> receiveLivesList = new List<Mail>();
    private List<Mail> askLivesList = new List<Mail>();

    /// <summary>
    /// Id of the user whose mail was last fetched in full; FetchMailFromServer does nothing while
    /// the signed-in user matches it.
    /// </summary>
    private string userId;

    /// <summary>
    /// isFetching blocks overlapping fetches; timeOut tells the pending admin callbacks to drop
    /// their results once the timeout has fired.
    /// </summary>
    private bool isFetching;
    private bool timeOut;
    private string timeOutId;
    private Query listenToUserMailListDBRef;
    private Query listenToAdminMailListDBRef;

    /// <summary>
    /// User ids the current listeners were registered for, so a repeated begin call for the same
    /// user doesn't attach a second handler.
    /// </summary>
    private string userIdUserMailListened;
    private string userIdAdminMailListened;

    MailNotifController notifController;

    /// <summary>
    /// Skipped during application quit; otherwise detaches both database listeners and the
    /// connection, sign-in and cheat events, so a destroyed instance gets no more callbacks.
    /// </summary>
    private void OnDestroy()
    {
        if (Core.isQuitting)
        {
            return;
        }

        Mails.Clear();
        if (listenToUserMailListDBRef != null)
        {
            listenToUserMailListDBRef.ChildAdded -= OnUserMailAdded;
            listenToUserMailListDBRef = null;
        }

        if (listenToAdminMailListDBRef != null)
        {
            listenToAdminMailListDBRef.ChildAdded -= OnAdminMailAdded;
            listenToAdminMailListDBRef = null;
        }

        receiveLivesList.Clear();
        receiveLivesList = null;

        askLivesList.Clear();
        askLivesList = null;

        notifController = null;

        Singleton<Core>.Instance.connectionManager.FirebaseConnectionChanged -= OnConnectionChanged;
        FirebaseAuthManager.SignedIn -= OnSignedIn;
        WCredits.CheatActivated -= OnCheatActivated;
    }

    private bool alreadyInit = false;
    /// <summary>
    /// Runs once per instance; the alreadyInit flag makes later calls return at once.
    /// </summary>
    public void Init()
    {
        if (alreadyInit) return;
        // Each handler is removed before being added so a subscription is never doubled.
        FirebaseAuthManager.SignedIn -= OnSignedIn;
        FirebaseAuthManager.SignedIn += OnSignedIn;

        Singleton<Core>.Instance.connectionManager.FirebaseConnectionChanged -= OnConnectionChanged;
        Singleton<Core>.Instance.connectionManager.FirebaseConnectionChanged += OnConnectionChanged;

        WCredits.CheatActivated -= OnCheatActivated;
        WCredits.CheatActivated += OnCheatActivated;

        // Clearing the listened ids and userId makes the next fetch treat the signed-in user as
        // new and register fresh listeners.
        listenToAdminMailListDBRef = listenToUserMailListDBRef = null;
        userIdAdminMailListened = userIdUserMailListened = null;
        userId = null;
        FetchMailFromServer();
        alreadyInit = true;
        Debug.Log("Init MailsManager");
    }

    private void OnCheatActivated()
    {
        Init();
    }

    private void OnConnectionChanged(bool connected)
    {
        // Reconnection fetches only for a logged-in user; FetchMailFromServer itself returns early
        // if that user was already fetched.
        if (connected && FirebaseManager.Instance.Auth.IsLoggedIn)
        {
            FetchMailFromServer();
        }
    }

    private void OnSignedIn()
    {
        FetchMailFromServer();
    }

	/// <summary>
	/// Counts groups, not mails: each lives group counts as one.
	/// </summary>
	public int Count
	{
		get{
            return Mails.Count;
        }
	}

    /// <summary>
    /// Number of send-lives mails gathered by the last UpdateList.
    /// </summary>
    public int ReceivedLives
    {
        get{
            return receiveLivesList.Count;
        }
    }

    /// <summary>
    /// True if any ask-lives mail still has readStatus false.
    /// </summary>
    public bool HasNewAskLivesMail()
    {
        for (int i = 0; i < askLivesList.Count; i++)
        {
            if (!askLivesList[i].readStatus) return true;
        }
        return false;
    }

    /// <summary>
    /// Index follows UpdateList's order: ask-lives group, then send-lives group (each only when
    /// non-empty), then single mails oldest first.
    /// </summary>
    public List<Mail> GetMails(int index)
    {
        return Mails[index];
    }

    /// <summary>
    /// Uses the mailLocation and id that UpdateList set to pick the saved dictionary. An admin mail
    /// stays in receivedAdminMails after removal, which keeps the listener and the fetch from
    /// adding it back.
    /// </summary>
    public void RemoveMail(Mail mail)
    {
        if (mail.mailLocation == MailLocation.ADMIN)
        {
            if (SaveManager.playerData.socialData.adminMails.ContainsKey(mail.id))
            {
                SaveManager.playerData.socialData.adminMails.Remove(mail.id);
            }
        }
        else
        {
            if (SaveManager.playerData.socialData.userMails.ContainsKey(mail.id))
            {
                SaveManager.playerData.socialData.userMails.Remove(mail.id);
            }
        }

        SaveManager.SaveGame(true, false, true);
        UpdateList();
    }

    /// <summary>
    /// Reads the user without a null check, so it expects FetchMailFromServer to have confirmed a
    /// signed-in user first.
    /// </summary>
    private void BeginListenForUserMailChanges()
    {
        Firebase.Auth.FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();
        if (userIdUserMailListened == user.UserId)
        {
            Debug.Log("already listen user mail list");
            return;
        }
        userIdUserMailListened = user.UserId;

        // Detaches the handler from the previous user's query before the reference is replaced.
        if (listenToUserMailListDBRef != null)
        {
            listenToUserMailListDBRef.ChildAdded -= OnUserMailAdded;
        }

        string dbRef = "users/$uid/".Replace("$uid", user.UserId);
        listenToUserMailListDBRef = FirebaseDatabase.DefaultInstance.GetReference(dbRef + "social/g");

        // Orders by child h, where FillMailToObjectDictionary writes mail.date, and starts one
        // past the saved last-update stamp so stored mail isn't delivered again; a saved stamp of
        // 1000 makes the query begin at 1001.
        listenToUserMailListDBRef = listenToUserMailListDBRef
            .OrderByChild("h")
            .StartAt(Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateUserMails) + 1);

        listenToUserMailListDBRef.ChildAdded += OnUserMailAdded;
    }

    /// <summary>
    /// Called for each child the user-mail query reports, both those matching when the listener is
    /// attached and later arrivals.
    /// </summary>
    private void OnUserMailAdded(object sender, ChildChangedEventArgs e)
    {
        Debug.Log("User Mail Added");
        if (e.DatabaseError != null)
        {
            Debug.Log("new User mail add Error: " + e.DatabaseError.Message + " , ErrorCode: " + e.DatabaseError.Code);
            return;
        }
        // An empty snapshot leaves saved data untouched.
        if (e.Snapshot == null || string.IsNullOrEmpty(e.Snapshot.GetRawJsonValue()))
        {
            Debug.Log("No new User Mail");
            return;
        }

        string mailId = e.Snapshot.Key;
        Debug.Log("Received user mail key: " + mailId);

        Mail mail = JsonConvert.DeserializeObject<Mail>(e.Snapshot.GetRawJsonValue());

        // Indexer assignment, so a repeated key overwrites instead of throwing.
        SaveManager.playerData.socialData.userMails[mailId] = mail;

        Dictionary<string, object> objectDictionary = new Dictionary<string, object>();
        // Writes the mail back under social/g and its date under social/a as the new last-update
        // stamp, which the next query starts after.
        FillMailToObjectDictionary(objectDictionary, "social/g", mail, mailId);
        SaveManager.playerData.socialData.lastUpdateUserMails = Utilities.UnixTimeStampToDateTime(mail.date);
        objectDictionary.Add("social/a", Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateUserMails));

        FirebaseManager.Instance.UpdatePlayerData(objectDictionary, null, true, true);

        SaveManager.SaveGame(true, false, true);
        UpdateList();
    }

    /// <summary>
    /// Three cases by id: never received, so stored and marked received; received and still stored,
    /// so refreshed; received but removed by the player, so left out.
    /// </summary>
    private void OnAdminMailAdded(object sender, ChildChangedEventArgs e)
    {
        Debug.Log("Admin Mail Added");
        if (e.DatabaseError != null)
        {
            Debug.Log("new Admin mail add Error: " + e.DatabaseError.Message + " , ErrorCode: " + e.DatabaseError.Code);
            return;
        }
        if (e.Snapshot == null || string.IsNullOrEmpty(e.Snapshot.GetRawJsonValue()))
        {
            Debug.Log("No new Admin Mail");
            return;
        }

        string mailId = e.Snapshot.Key;
        Debug.Log("Received admin mail key: " + mailId);

        Mail mail = JsonConvert.DeserializeObject<Mail>(e.Snapshot.GetRawJsonValue());
        Dictionary<string, object> objectDictionary = new Dictionary<string, object>();

        // First sighting: the mail is stored and its id marked received both locally and under
        // social/d.
        if (!SaveManager.playerData.socialData.receivedAdminMails.ContainsKey(mailId))
        {
            SaveManager.playerData.socialData.adminMails[mailId] = mail;
            SaveManager.playerData.socialData.receivedAdminMails.Add(mailId, 1);

            objectDictionary.Add("social/d/" + mailId, 1);
            FillMailToObjectDictionary(objectDictionary, "social/c", mail, mailId);
        }
        else if (SaveManager.playerData.socialData.adminMails.ContainsKey(mailId))
        {
            // Update data
            bool readStatus = SaveManager.playerData.socialData.adminMails[mailId].readStatus;
            // Replacing the mail would reset its read flag, so the saved flag is copied back after
            // the swap.
            SaveManager.playerData.socialData.adminMails[mailId] = mail;
            SaveManager.playerData.socialData.adminMails[mailId].readStatus = readStatus;
            FillMailToObjectDictionary(objectDictionary, "social/c", mail, mailId);
        }

        // A mail the player removed matches neither branch above but still advances the admin
        // timestamp.
        SaveManager.playerData.socialData.lastUpdateAdminMails = Utilities.UnixTimeStampToDateTime(mail.date);
        objectDictionary.Add("social/b", Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateAdminMails));

        FirebaseManager.Instance.UpdatePlayerData(objectDictionary, null, true, true);
        SaveManager.SaveGame(true, false, true);
        UpdateList();
    }

    /// <summary>
    /// Same pattern as the user listener, but over a shared admin mail path rather than a per-user
    /// one.
    /// </summary>
    private void BeginListenForAdminMailChanges()
    {
        Firebase.Auth.FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();
        if (userIdAdminMailListened == user.UserId)
        {
            Debug.Log("already listen admin mail list");
            return;
        }
        userIdAdminMailListened = user.UserId;

        if (listenToAdminMailListDBRef != null)
        {
            listenToAdminMailListDBRef.ChildAdded -= OnAdminMailAdded;
        }

        // With cheats on, the listener reads a separate test mail path.
        if (Settings.cheatActivate)
        {
            listenToAdminMailListDBRef = FirebaseDatabase.DefaultInstance.GetReference("content/admin/mails_test/");
        }
        else
        {
            listenToAdminMailListDBRef = FirebaseDatabase.DefaultInstance.GetReference("content/admin/mails/");
        }

        // Starts one past the saved admin timestamp, which the fetch or the handler last set.
        listenToAdminMailListDBRef = listenToAdminMailListDBRef
            .OrderByChild("h")
            .StartAt(Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateAdminMails) + 1);


        listenToAdminMailListDBRef.ChildAdded += OnAdminMailAdded;
    }

    /// <summary>
    /// Rebuilds Mails and both lives lists from saved mail, drops user mail from senders who are no
    /// longer friends, sorts, then notifies the notification view and MailListChanged listeners.
    /// </summary>
    private void UpdateList()
    {
        Mails.Clear();
        receiveLivesList.Clear();
        askLivesList.Clear();

        Dictionary<string, object> objectDictionary = new Dictionary<string, object>();
        List<string> toUpdateKeys = new List<string>();

        // User
        foreach (var key in SaveManager.playerData.socialData.userMails.Keys)
        {
            // check if sender is not friends anymore
            if (!string.IsNullOrEmpty(SaveManager.playerData.socialData.userMails[key].senderID) &&
                !SaveManager.playerData.socialData.friends.ContainsKey(SaveManager.playerData.socialData.userMails[key].senderID))
            {
                // remove mail
                objectDictionary.Add("social/g/" + key, null);
                // Keys are removed after the loop because a dictionary can't change while it is
                // being enumerated. Mail with an empty senderID is always kept.
                toUpdateKeys.Add(key);
                continue;
            }

            Mail mail = SaveManager.playerData.socialData.userMails[key];
            // Sets id and location on the saved object itself, which RemoveMail reads later.
            mail.id = key;
            mail.mailLocation = MailLocation.USER;

            // Update sender name
            if (SaveManager.playerData.socialData.friends.ContainsKey(key))
            {
                mail.sender = SaveManager.playerData.socialData.friends[key].name;
            }

            if (mail.type == MailType.SEND_LIVES)
            {
                receiveLivesList.Add(mail);
            }
            else if (mail.type == MailType.ASK_LIVES)
            {
                askLivesList.Add(mail);
            }
            else
            {
                Mails.Add(new List<Mail>() { mail });
            }
        }

        for (int i = 0; i < toUpdateKeys.Count; i++)
        {
            SaveManager.playerData.socialData.userMails.Remove(toUpdateKeys[i]);
        }

        if (objectDictionary.Keys.Count > 0)
        {
            // Sent only when at least one mail was dropped, each as a null value under social/g.
            FirebaseManager.Instance.UpdatePlayerData(objectDictionary, null, true, false);
        }

        // Admin
        foreach (var key in SaveManager.playerData.socialData.adminMails.Keys)
        {
            Mail mail = SaveManager.playerData.socialData.adminMails[key];
            mail.id = key;
            mail.mailLocation = MailLocation.ADMIN;

            if (mail.type == MailType.SEND_LIVES)
            {
                receiveLivesList.Add(mail);
            }
            else if (mail.type == MailType.ASK_LIVES)
            {
                askLivesList.Add(mail);
            }
            else
            {
                Mails.Add(new List<Mail>() { mail });
            }
        }

        // Oldest first by Date; the lives groups are inserted afterwards so they stay on top.
        Mails.Sort(delegate (List<Mail> a, List<Mail> b) {

            if (a[0].Date > b[0].Date) return 1;
            else if (a[0].Date < b[0].Date) return -1;
            return 0;
        });

        if (receiveLivesList.Count > 0)
        {
            Mails.Insert(0, receiveLivesList);
        }
        if (askLivesList.Count > 0)
        {
            // Ask-lives is inserted last at index 0, so it sits above send-lives: with both
            // present, Mails[0] is ask-lives and Mails[1] send-lives.
            Mails.Insert(0, askLivesList);
        }

        UpdateNotification();
        if (MailListChanged != null) MailListChanged();
    }

    /// <summary>
    /// Returns early while a fetch runs, before Firebase is initialized, with no signed-in user, or
    /// when this user is already fetched.
    /// </summary>
    private void FetchMailFromServer()
    {
        if (isFetching)
        {
            Debug.Log("Is Fetching Mails");
            return;
        }

        if (!FirebaseManager.IsInitialized)
        {
            Debug.Log("Firebase is not initialized");
            return;
        }

        Firebase.Auth.FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();
        if (user == null)
        {
            Debug.Log("User is not LoggedIn");
            return;
        }

        string id = user.UserId;
        if (id == userId)
        {
            Debug.Log("Already fetch and listening to mailbox");
            return;
        }

        // If the chain hasn't finished after five seconds, the timeout sets timeOut and clears
        // isFetching, so pending admin results are dropped and a later trigger can start over.
        isFetching = true;
        timeOut = false;
        timeOutId = FirebaseManager.Instance.SetTimeout(5f, delegate ()
        {
            if (!isFetching) return;
            timeOut = true;
            isFetching = false;
            Debug.Log("Fetch mail timeout");
        });

        // The user listener starts at once, independent of the admin timestamp check.
        BeginListenForUserMailChanges();

        FirebaseManager.Instance.FetchLastUpdateAdminMails(
            (DateTime dt, AggregateException ex) =>
            {
                // Admin mail is fetched in full only when the server timestamp differs from the
                // saved one; otherwise saved admin mail is used as is.
                if (dt != SaveManager.playerData.socialData.lastUpdateAdminMails)
                {
                    Debug.Log("Fetch Admin Mail");

                    FirebaseManager.Instance.FetchReceivedAdminMailData(
                        (Dictionary<string, int> receieveAdminMail, AggregateException ex1) =>
                        {

                            Debug.Log("Fetch Received Admin Mail Complete");
                            if (timeOut)
                            {
                                Debug.Log("Timeout fetching mail");
                                return;
                            }

                            // When ex1 is set nothing below runs, so isFetching stays set until
                            // the timeout clears it.
                            if (ex1 == null)
                            {
                                if (receieveAdminMail != null)
                                {
                                    // Server-side received ids are merged into the local set;
                                    // existing ids are not added twice.
                                    foreach (var rec in receieveAdminMail.Keys)
                                    {
                                        if (!SaveManager.playerData.socialData.receivedAdminMails.ContainsKey(rec))
                                        {
                                            SaveManager.playerData.socialData.receivedAdminMails.Add(rec, 1);
                                        }
                                    }
                                }
                                SaveManager.SaveGame(true, false, true);

                                FirebaseManager.Instance.FetchAdminMailData(
                                (Dictionary<string, Mail> adminMail, AggregateException ex2) =>
                                {
                                    Debug.Log("Fetch Admin Mail Complete");
                                    if (timeOut)
                                    {
                                        Debug.Log("Timeout fetching mail");
                                        return;
                                    }

                                    if (ex2 == null)
                                    {
                                        if (adminMail == null)
                                            adminMail = new Dictionary<string, Mail>();
                                        List<string> mailsToRemove = new List<string>();
                                        var objectDictionary = new Dictionary<string, object>();

                                        // Received ids no longer present on the server are dropped
                                        // locally and sent as null under social/d.
                                        foreach (var key in SaveManager.playerData.socialData.receivedAdminMails.Keys)
                                        {
                                            if (!adminMail.ContainsKey(key))
                                            {
                                                mailsToRemove.Add(key);
                                            }
                                        }

                                        for (int i = 0; i < mailsToRemove.Count; i++)
                                        {
                                            SaveManager.playerData.socialData.receivedAdminMails.Remove(mailsToRemove[i]);
                                            objectDictionary.Add("social/d/" + mailsToRemove[i], null);
                                        }

                                        // Iterates a copy of the keys because removed mails are
                                        // deleted from adminMail inside the loop.
                                        foreach (var key in new List<string>(adminMail.Keys))
                                        {
                                            if (SaveManager.playerData.socialData.adminMails.ContainsKey(key))
                                            {
                                                // Mails already stored keep their local read flag,
                                                // mails the player removed stay out, and others
                                                // are recorded as received.
                                                adminMail[key].readStatus = SaveManager.playerData.socialData.adminMails[key].readStatus;
                                            }
                                            else if (SaveManager.playerData.socialData.receivedAdminMails.ContainsKey(key))
                                            {
                                                adminMail.Remove(key);
                                                continue;
                                            }
                                            else
                                            {
                                                SaveManager.playerData.socialData.receivedAdminMails.Add(key, 1);
                                                objectDictionary.Add("social/d/" + key, 1);
                                            }

                                            FillMailToObjectDictionary(objectDictionary, "social/c", adminMail[key], key);
                                        }

                                        // The reconciled server set replaces saved admin mail
                                        // wholesale, together with the server timestamp.
                                        SaveManager.playerData.socialData.adminMails = adminMail;
                                        SaveManager.playerData.socialData.lastUpdateAdminMails = dt;
                                        objectDictionary.Add("social/b", Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateAdminMails));
                                        SaveManager.SaveGame(true, false, true);

                                        FirebaseManager.Instance.UpdatePlayerData(objectDictionary, null, true, true);

                                        // userId is set only on success, marking this user as
                                        // fetched so later triggers return early.
                                        userId = id;
                                        UpdateList();
                                        BeginListenForAdminMailChanges();
                                        isFetching = false;
                                    }
                                });
                            }
                        });
                }
                else
                {
                    // Nothing to reconcile: the fetch ends here and the admin listener starts from
                    // the saved timestamp.
                    isFetching = false;
                    userId = id;
                    UpdateList();
                    BeginListenForAdminMailChanges();
                }
            });

        // Rebuilds from saved data at the end of this call too, independent of the callbacks
        // above.
        UpdateList();
    }

    /// <summary>
    /// Flattens a mail into path keys under prefix/mailId, writing only set fields, the type as an
    /// int and each item under d/index; two items under social/c give keys ending d/0 and d/1.
    /// Dictionary.Add throws on a repeated key, so each mail id should go in once per prefix.
    /// </summary>
    private void FillMailToObjectDictionary(Dictionary<string, object> dictionary, string prefix, Mail mail, string mailId)
    {
        if (mail.date != 0)
        {
            dictionary.Add(prefix + "/" + mailId + "/h", mail.date);
        }
        if (!string.IsNullOrEmpty(mail.facebookID))
        {
            dictionary.Add(prefix + "/" + mailId + "/b", mail.facebookID);
        }
        if (!string.IsNullOrEmpty(mail.senderID))
        {
            dictionary.Add(prefix + "/" + mailId + "/a", mail.senderID);
        }
        if (!string.IsNullOrEmpty(mail.sender))
        {
            dictionary.Add(prefix + "/" + mailId + "/c", mail.sender);
        }
        if (!string.IsNullOrEmpty(mail.title))
        {
            dictionary.Add(prefix + "/" + mailId + "/f", mail.title);
        }
        if (!string.IsNullOrEmpty(mail.message))
        {
            dictionary.Add(prefix + "/" + mailId + "/g", mail.message);
        }

        dictionary.Add(prefix + "/" + mailId + "/e", (int)mail.type);

        if (mail.items != null)
        {
            for (int i = 0; i < mail.items.Count; i++)
            {
                dictionary.Add(prefix + "/" + mailId + "/d/" + i, mail.items[i]);
            }
        }
    }

    /// <summary>
    /// The controller refreshed by UpdateNotification; null means there is no view to refresh.
    /// </summary>
    public void SetNotifController(MailNotifController notif)
    {
        notifController = notif;
    }

    public void UpdateNotification()
    {
        if (notifController != null)
        {
            notifController.UpdateView();
        }
    }
}
