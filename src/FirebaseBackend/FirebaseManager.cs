/*
 * Bundles the auth, database and functions helpers behind a singleton created on first use. Init
 * has to finish before most calls: once dependencies check out it creates the database and
 * functions helpers on the main thread, sets IsInitialized and raises FirebaseInitialized, and
 * until then functions is null. Player writes prefix each key with the signed-in user's root and
 * share the pending dictionaries in SaveManager.playerData with UpdatePendingPlayerData, which
 * flushes them. Reads go through Fetch and FetchDate, which turn snapshots into typed values or
 * dates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Newtonsoft.Json;
using UnityEngine;

namespace FirebaseBackend
{
    /// <summary>
    /// The one entry to the backend: sign-in (Auth), the player's record in the database, server
    /// content and the callable functions. Player paths are relative to users/&lt;uid&gt;/, e.g.
    /// "private/an". Each write to the record also stamps private/lastSavedDate. While earlier
    /// writes wait in the pending queue, a write joins the queue unless forced, so that a later
    /// flush never overwrites a newer value.
    /// </summary>
    public class FirebaseManager
    {
        /// <summary>
        /// The three strings are the JSON of the private, public and social parts of the record.
        /// </summary>
        public delegate void PlayerDataFetchedHandler(string privateDataJSON, string publicDataJSON, string socialDataJSON, AggregateException exception);

        public const string uidKey = "$uid";
        /// <summary>
        /// The placeholder is replaced by a user id, e.g. uid "u1" gives "users/u1/".
        /// </summary>
        public const string userPath = "users/" + uidKey + "/";
        public const string socialPath = "social";
        public const string friendsPath = "friends";
        public const string friendProfilePostedAtPath = "lastUpdateProfile";
        public const string friendLastSendLivesPath = "lastSendLives";
        public const string friendLastAskLivesPath = "lastAskLives";
        /// <summary>
        /// Relative to the user root, like every player path.
        /// </summary>
        const string lastSavedDatePath = "private/lastSavedDate";
        /// <summary>
        /// Relative to the database root, not to a user.
        /// </summary>
        const string adminPath = "content/admin/";

        /// <summary>
        /// Raised only once dependencies report Available, and on the main thread.
        /// </summary>
        public static event Action<DependencyStatus> FirebaseInitialized;
        public static bool IsInitialized { get; private set; }
        public static string inviteURL;

        static FirebaseManager instance;
        public static FirebaseManager Instance
        {
            get { return instance ?? (instance = new FirebaseManager()); }
        }

        public FirebaseAuthManager Auth { get; } = new FirebaseAuthManager();
        readonly FirebaseDBManager db = new FirebaseDBManager();
        FirebaseFunctionsManager functions;
        /// <summary>
        /// Keys of timeouts still due; removing a key cancels its action.
        /// </summary>
        readonly HashSet<string> timeouts = new HashSet<string>();

        string UserRoot
        {
            get { return userPath.Replace(uidKey, Auth.GetFirebaseUser().UserId); }
        }

        public void Init()
        {
            Auth.Init();
            // The continuation runs off the main thread, so the work is queued to the main thread
            // before any helper or event is touched.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (task.Result != DependencyStatus.Available)
                {
                    Debug.LogError("Firebase dependencies unavailable: " + task.Result);
                    // IsInitialized stays false and the event is never raised, so listeners such
                    // as ConnectionManager keep waiting.
                    return;
                }
                db.Init();
                functions = new FirebaseFunctionsManager();
                IsInitialized = true;
                FirebaseInitialized?.Invoke(task.Result);
            }));
        }

        #region Player record

        public void UpdatePlayerData(Dictionary<string, object> data, Action<AggregateException> OnComplete = null, bool keepIfFailed = true, bool force = false)
        {
            if (!IsInitialized || !Auth.IsLoggedIn)
            {
                // When signed out, the callback gets an exception and nothing is queued or
                // written.
                OnComplete?.Invoke(NotSignedIn());
                return;
            }
            // E.g. key "private/an" for uid "u1" becomes "users/u1/private/an".
            Dictionary<string, object> paths = data.ToDictionary(x => UserRoot + x.Key, x => x.Value);
            // Every call sets the local lastSavedDate and writes the same moment as a Unix time
            // stamp.
            paths[UserRoot + lastSavedDatePath] = StampSaveDate();
            Dictionary<string, object> pending = SaveManager.playerData.pendingDataToSave;
            // While anything is queued, the values join the queue and the callback gets null as
            // though the write had finished.
            if (!force && HasPendingData())
            {
                // A later value for the same path replaces the queued one.
                foreach (var item in paths) pending[item.Key] = item.Value;
                OnComplete?.Invoke(null);
                return;
            }
            // Queued values for these paths are dropped first, so a later flush cannot resend an
            // older value over this one.
            foreach (string key in paths.Keys) pending.Remove(key);
            db.UpdateData(paths, ex =>
            {
                // A failed write goes back into the queue for the next flush when keepIfFailed is
                // set; otherwise it is lost.
                if (ex != null && keepIfFailed)
                {
                    foreach (var item in paths) pending[item.Key] = item.Value;
                }
                OnComplete?.Invoke(ex);
            });
        }

        /// <summary>
        /// Each value is a JSON string that replaces the node at its path.
        /// </summary>
        public void UpdatePlayerDataRaw(Dictionary<string, string> data, Action<AggregateException> OnComplete = null, bool keepIfFailed = true, bool force = false)
        {
            if (!IsInitialized || !Auth.IsLoggedIn)
            {
                OnComplete?.Invoke(NotSignedIn());
                return;
            }
            // Unlike UpdatePlayerData, no date stamp rides along in the same write.
            Dictionary<string, string> paths = data.ToDictionary(x => UserRoot + x.Key, x => x.Value);
            Dictionary<string, string> pending = SaveManager.playerData.pendingRawDataToSave;
            if (!force && HasPendingData())
            {
                foreach (var item in paths) pending[item.Key] = item.Value;
                OnComplete?.Invoke(null);
                return;
            }
            foreach (string key in paths.Keys) pending.Remove(key);
            db.UpdateDataRaw(paths, ex =>
            {
                if (ex != null && keepIfFailed)
                {
                    foreach (var item in paths) pending[item.Key] = item.Value;
                }
                if (ex == null)
                {
                    // The date is stamped only after a direct raw write succeeds, as its own
                    // update with no callback.
                    db.UpdateData(new Dictionary<string, object> { { UserRoot + lastSavedDatePath, StampSaveDate() } });
                }
                OnComplete?.Invoke(ex);
            });
        }

        public void UpdatePendingPlayerData(Action<AggregateException> OnComplete = null)
        {
            db.UpdatePendingPlayerData(OnComplete);
        }

        public void ClearPendingData()
        {
            // Both queues are emptied, so any unsent writes are discarded.
            SaveManager.playerData.pendingDataToSave.Clear();
            SaveManager.playerData.pendingRawDataToSave.Clear();
        }

        public void FetchPlayerDataFromServer(PlayerDataFetchedHandler OnComplete)
        {
            db.FetchPlayerDataFromServer(OnComplete);
        }

        public void FetchLastSavedDatePlayerData(Action<DateTime, AggregateException> OnComplete)
        {
            FetchDate(UserRoot + lastSavedDatePath, OnComplete);
        }

        /// <summary>
        /// Copies the whole save to backup/&lt;uid&gt;/&lt;date&gt;, one copy a day.
        /// </summary>
        public void BackupToStorage()
        {
            // The key holds the current day as yyyyMMdd, so a second backup on the same day
            // replaces the first.
            string path = "backup/" + Auth.GetFirebaseUser().UserId + "/" + Core.Instance.timeManager.GetCurrentTime().ToString("yyyyMMdd");
            db.UpdateDataRaw(new Dictionary<string, string> { { path, JsonConvert.SerializeObject(SaveManager.playerData) } });
        }

        bool HasPendingData()
        {
            // True when either queue holds a path.
            return SaveManager.playerData.pendingDataToSave.Count > 0 || SaveManager.playerData.pendingRawDataToSave.Count > 0;
        }

        long StampSaveDate()
        {
            // Updates the local save first, then returns that moment as a Unix time stamp for the
            // server.
            SaveManager.playerData.privateData.lastSavedDate = Core.Instance.timeManager.GetCurrentTime();
            return SaveManager.playerData.privateData.lastSavedDate.ToUnixTimeStamp();
        }

        #endregion

        #region Friends, mail and gifts

        public void FetchFriends(Action<Dictionary<string, Friend>, AggregateException> OnComplete)
        {
            // E.g. uid "u1" reads users/u1/social/friends.
            Fetch(UserRoot + socialPath + "/" + friendsPath, OnComplete);
        }

        public void FetchLastUpdateFriendList(Action<DateTime, AggregateException> OnComplete)
        {
            FetchDate(UserRoot + socialPath + "/lastUpdateFriendList", OnComplete);
        }

        public void FetchReceivedAdminMailData(Action<Dictionary<string, int>, AggregateException> OnComplete)
        {
            Fetch(UserRoot + socialPath + "/d", OnComplete);
        }

        /// <summary>
        /// The admin mails, from the test box while cheats are on.
        /// </summary>
        public void FetchAdminMailData(Action<Dictionary<string, Mail>, AggregateException> OnComplete)
        {
            Fetch(adminPath + (Settings.cheatActivate ? "mails_test/" : "mails/"), OnComplete);
        }

        /// <summary>
        /// Time of the newest admin mail.
        /// </summary>
        public void FetchLastUpdateAdminMails(Action<DateTime, AggregateException> OnComplete)
        {
            FetchDate(adminPath + "last_update", OnComplete);
        }

        /// <summary>
        /// Puts the mail in each friend's inbox (users/&lt;id&gt;/social/g).
        /// </summary>
        public void SendAskLives(List<string> ids, Mail mail, Action<AggregateException> OnComplete)
        {
            string json = JsonConvert.SerializeObject(mail);
            // Each friend's inbox gets a fresh 32-digit hex key, so a new mail never overwrites an
            // older one; every inbox receives the same JSON.
            db.UpdateDataRaw(ids.ToDictionary(id => userPath.Replace(uidKey, id) + socialPath + "/g/" + Guid.NewGuid().ToString("N"), id => json), OnComplete);
        }

        public void UpdateFriends(string inviterId, Action<AggregateException> OnComplete)
        {
            functions.UpdateFriends(inviterId, OnComplete);
        }

        /// <summary>
        /// A gift is server content at content/gifts/&lt;id&gt;: its items and description.
        /// </summary>
        public void GetGiftItem(string id, Action<WebRequestResponse<WClaimGiftData>> OnComplete)
        {
            // Success needs a deserialized gift; the message prefers the exception's text and
            // falls back to "Gift not found".
            Fetch<WClaimGiftData>("content/gifts/" + id, (gift, ex) => OnComplete(new WebRequestResponse<WClaimGiftData>
            {
                success = gift != null,
                data = gift,
                message = ex != null ? ex.Message : gift == null ? "Gift not found" : null
            }));
        }

        /// <summary>
        /// Mails the facebook_connect gift, if the server holds one, to the player's own inbox.
        /// </summary>
        public void SendConnectingFacebookGift()
        {
            GetGiftItem("facebook_connect", res =>
            {
                // No mail is sent when the server holds no such gift or the read fails.
                if (!res.success) return;
                Mail mail = new Mail
                {
                    type = MailType.GIFT,
                    items = res.data.items,
                    sender = "Facebook",
                    title = res.data.description,
                    message = res.data.description,
                    date = Core.Instance.timeManager.GetCurrentTime().ToUnixTimeStamp()
                };
                // Forced, so it skips the queue and is written at once, and it is re-queued if it
                // fails.
                UpdatePlayerDataRaw(new Dictionary<string, string> { { socialPath + "/g/" + Guid.NewGuid().ToString("N"), JsonConvert.SerializeObject(mail) } }, null, true, true);
            });
        }

        /// <summary>
        /// The game page with this player as the inviter; a received link's invitedby adds the friend.
        /// </summary>
        public void GenerateInvitationURI(Action<string> OnComplete)
        {
            // Completes at once, with no server call.
            OnComplete(Settings.FACEBOOK_PAGE_URL + "?invitedby=" + Auth.GetFirebaseUser().UserId);
        }

        #endregion

        #region Tournaments and content

        /// <summary>
        /// Root-relative paths, e.g. "tournament/&lt;id&gt;/...".
        /// </summary>
        public void UpdateData(Dictionary<string, object> data, Action<AggregateException> OnComplete = null)
        {
            // Paths go unchanged: there is no user prefix, no date stamp and no queue.
            db.UpdateData(data, OnComplete);
        }

        public void JoinTournament(string tournamentId, Action<WebRequestResponse<UserTournamentData>> OnComplete)
        {
            // On error the inner exception's message is preferred; on success the data is
            // serialized and read back to turn it into the typed response.
            functions.JoinTournament(tournamentId, (data, ex) => OnComplete(ex != null
                ? new WebRequestResponse<UserTournamentData> { success = false, message = ex.InnerException != null ? ex.InnerException.Message : ex.Message }
                : JsonConvert.DeserializeObject<WebRequestResponse<UserTournamentData>>(JsonConvert.SerializeObject(data))));
        }

        public void ForceUpdateRank()
        {
            functions.ForceUpdateRank();
        }

        /// <summary>
        /// Location of a bundle (or, by platform name, of the manifest) from content/assetbundles;
        /// null when the server has none.
        /// </summary>
        public void GetAssetBundleDownloadUri(string bundleName, Action<string> OnComplete)
        {
            // Any read error is dropped; the callback sees only the uri.
            Fetch<string>("content/assetbundles/" + bundleName, (uri, ex) => OnComplete(uri));
        }

        #endregion

        #region Timeouts

        /// <summary>
        /// Runs the action after the given real-time seconds unless RemoveTimeout is called first.
        /// </summary>
        public string SetTimeout(float seconds, Action action)
        {
            string key = Guid.NewGuid().ToString("N");
            // The key is registered before the coroutine starts, so RemoveTimeout works right
            // away; the coroutine runs on Core.Instance.
            timeouts.Add(key);
            Core.Instance.StartCoroutine(RunTimeout(seconds, key, action));
            return key;
        }

        public void RemoveTimeout(string key)
        {
            timeouts.Remove(key);
        }

        IEnumerator RunTimeout(float seconds, string key, Action action)
        {
            // Real time, so a paused or slowed timeScale does not delay it.
            yield return new WaitForSecondsRealtime(seconds);
            // Remove is true only when the key is still registered, so the action runs at most
            // once and never after RemoveTimeout.
            if (timeouts.Remove(key))
            {
                action();
            }
        }

        #endregion

        void Fetch<T>(string path, Action<T, AggregateException> OnComplete)
        {
            // A missing snapshot gives default(T); a node with no JSON is read as "null", which
            // gives null for reference types.
            db.FetchData(path, (snapshot, ex) => OnComplete(snapshot == null ? default(T) : JsonConvert.DeserializeObject<T>(snapshot.GetRawJsonValue() ?? "null"), ex));
        }

        void FetchDate(string path, Action<DateTime, AggregateException> OnComplete)
        {
            // On error the callback gets Utilities.TimeStampMinValue in place of a date.
            db.FetchDate(new List<string> { path }, (dates, ex) => OnComplete(ex == null ? dates[0] : Utilities.TimeStampMinValue, ex));
        }

        static AggregateException NotSignedIn()
        {
            return new AggregateException(new Exception("Not signed in"));
        }
    }
}
