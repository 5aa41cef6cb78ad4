/*
 * Keeps a sorted in-memory list of the signed-in player's friends, mirrored from the saved social
 * data and a Firebase database node. Init runs once: it rebuilds the list from save data,
 * subscribes to sign-in and connection events, and calls FetchFriendsAndListen. That method
 * compares the server's last-update time with the saved one and downloads the full friend map only
 * when they differ. It then attaches a ChildAdded listener for friends posted after that time.
 * Each new child is merged into save data, and UpdateFriendList re-sorts the list and raises
 * FriendListChanged.
 */
using System;
using System.Collections.Generic;
using Firebase.Auth;
using Firebase.Database;
using FirebaseBackend;
using Newtonsoft.Json;
using UnityEngine;

public class FriendsManager : MonoBehaviour
{


	public delegate void FriendListChangedEvent();

	public event FriendListChangedEvent FriendListChanged;

	List<Friend> friends = new List<Friend>();

	/// <summary>
	/// The filtered query that OnNewFriendAdded is attached to, kept so the handler can be detached
	/// on a user change or on destroy.
	/// </summary>
	Query listenToFriendListDBRef;

	/// <summary>
	/// userId is the user whose list is already being listened to. It is set only after a
	/// successful fetch, so failures and timeouts leave it unchanged and the next trigger retries.
	/// </summary>
	string userId, timeOutId;
	/// <summary>
	/// isFetching blocks overlapping fetches; isTimeout makes callbacks that arrive after the
	/// timeout return without effect.
	/// </summary>
	bool isFetching, isTimeout, alreadyInit;

	void Awake ()
	{
	}

	public void Init()
	{
		if (alreadyInit) {
			return;
		}
		UpdateFriendList();

		// Removing before adding leaves exactly one subscription even if the handler was attached
		// earlier.
		FirebaseAuthManager.SignedIn -= OnSignedIn;
		FirebaseAuthManager.SignedIn += OnSignedIn;

		Core.Instance.connectionManager.FirebaseConnectionChanged -= OnConnectionStatusChanged;
		Core.Instance.connectionManager.FirebaseConnectionChanged += OnConnectionStatusChanged;

		// Clearing userId keeps the same-user check in FetchFriendsAndListen from skipping this
		// first fetch.
		listenToFriendListDBRef = null;
		userId = null;
		FetchFriendsAndListen();

		alreadyInit = true;
		Debug.Log("Init FriendsManager");
	}

	void OnDestroy ()
	{
		// Cleanup is skipped while the app is quitting.
		if (Core.isQuitting) {
			return;
		}
		friends.Clear();
		friends = null;
		if (listenToFriendListDBRef != null) {
			listenToFriendListDBRef.ChildAdded -= OnNewFriendAdded;
			listenToFriendListDBRef = null;
		}
		FirebaseAuthManager.SignedIn -= OnSignedIn;
		Core.Instance.connectionManager.FirebaseConnectionChanged -= OnConnectionStatusChanged;
	}

	void OnConnectionStatusChanged (bool connected)
	{
		// Refetches only on reconnect with a logged-in user; for a user already being listened to,
		// the userId check still returns early.
		if (connected && FirebaseManager.Instance.Auth.IsLoggedIn) {
			FetchFriendsAndListen();
		}
	}

	void OnSignedIn ()
	{
		FetchFriendsAndListen();
	}

	void FetchFriendsAndListen()
	{
		if (isFetching) {
			Debug.Log("isFetching Friends");
			return;
		}
		if (!FirebaseManager.IsInitialized) {
			Debug.Log("Firebase is not initialized");
			return;
		}
		FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();
		if (user == null) {
			Debug.Log("User is not LoggedIn");
			return;
		}

		string id = user.UserId;
		// Returns when this user's list was already fetched and its listener is attached.
		if (id == userId) {
			Debug.Log("Already fetched and listening to friendsList");
			return;
		}
		// Detaches the previous user's handler before a new listener is built for this user.
		if (listenToFriendListDBRef != null) {
			listenToFriendListDBRef.ChildAdded -= OnNewFriendAdded;
		}
		isFetching = true;
		isTimeout = false;
		// After 5 seconds, a fetch that is still pending is marked timed out and isFetching is
		// cleared so a later call can start over.
		timeOutId = FirebaseManager.Instance.SetTimeout(5f, () =>
			{
				if (!isFetching) {
					return;
				}
				isTimeout = true;
				isFetching = false;
				Debug.Log("Fetch friends timeout");
			});
		Debug.Log("Fetching last update friend list");
		FirebaseManager.Instance.FetchLastUpdateFriendList((dt, ex) =>
			{ // Complete
				if (isTimeout) {
					return;
				}
				Debug.Log("Fetch last update friend list complete");
				if (ex == null) {
					// The full friend map is downloaded only when the server's last-update time
					// differs from the saved one.
					if (dt != SaveManager.playerData.socialData.lastUpdateFriendList) {
						Debug.Log("Fetch friend list");
						FirebaseManager.Instance.FetchFriends((friends, er) =>
							{ // Complete
								if (isTimeout) {
									return;
								}
								if (er == null) {
									// A null result is stored as an empty map so UpdateFriendList
									// and HasFriend can read it.
									if (friends == null) {
										friends = new Dictionary<string, Friend>();
									}
									SaveManager.playerData.socialData.friends = friends;
									SaveManager.playerData.socialData.lastUpdateFriendList = dt;
									
									SaveManager.SaveGame(true, false, true);
									
									listenToFriendListDBRef = FirebaseDatabase.DefaultInstance.GetReference(FirebaseManager.userPath.Replace(FirebaseManager.uidKey, id) + FirebaseManager.socialPath + "/" + FirebaseManager.friendsPath);
									// StartAt uses the saved last-update stamp plus one, so the
									// listener reports only friends posted strictly after it: a
									// saved stamp of 1000 starts the query at 1001.
									listenToFriendListDBRef = listenToFriendListDBRef.OrderByChild(FirebaseManager.friendProfilePostedAtPath).StartAt(Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateFriendList) + 1);
									listenToFriendListDBRef.ChildAdded += OnNewFriendAdded;
									userId = id;
									isFetching = false;

									FirebaseManager.Instance.RemoveTimeout(timeOutId);

									// Update friends
									UpdateFriendList();
								}
								else {
									isFetching = false;

									FirebaseManager.Instance.RemoveTimeout(timeOutId);
								}
							});
					}
					else {
						// Times match, so the download is skipped; the time is stored, saved, and
						// the listener attached as in the other branch, without rebuilding the
						// list.
						SaveManager.playerData.socialData.lastUpdateFriendList = dt;

						SaveManager.SaveGame(true, false, true);

						listenToFriendListDBRef = FirebaseDatabase.DefaultInstance.GetReference(FirebaseManager.userPath.Replace(FirebaseManager.uidKey, id) + FirebaseManager.socialPath + "/" + FirebaseManager.friendsPath);
						listenToFriendListDBRef = listenToFriendListDBRef.OrderByChild(FirebaseManager.friendProfilePostedAtPath).StartAt(Utilities.ToUnixTimeStamp(SaveManager.playerData.socialData.lastUpdateFriendList) + 1);
						listenToFriendListDBRef.ChildAdded += OnNewFriendAdded;
						userId = id;
						isFetching = false;

						FirebaseManager.Instance.RemoveTimeout(timeOutId);
					}
				}
				else {
					// On failure the flag and timeout are cleared and userId is left as it was, so
					// a later sign-in or reconnect retries.
					isFetching = false;

					FirebaseManager.Instance.RemoveTimeout(timeOutId);
				}
			});
	}

	/// <summary>
	/// Rebuilds the list from the saved map, writes each dictionary key into its friend's Id, sorts
	/// oldest FriendSince first, then notifies listeners.
	/// </summary>
	void UpdateFriendList ()
	{
		friends.Clear();
		foreach (string id in SaveManager.playerData.socialData.friends.Keys) {
			SaveManager.playerData.socialData.friends[id].Id = id;
			friends.Add(SaveManager.playerData.socialData.friends[id]);
		}
		friends.Sort((Friend a, Friend b) =>
		{
			if (a.FriendSince > b.FriendSince)
				return 1;
			else if (a.FriendSince < b.FriendSince)
				return -1;
			else
				return 0;
		});
		if (FriendListChanged != null)
		{
			FriendListChanged();
		}
	}

	void OnNewFriendAdded (object sender, ChildChangedEventArgs e)
	{
		// Database errors and empty snapshots are logged and dropped without touching save data.
		if (e.DatabaseError != null) {
			Debug.Log(e.DatabaseError);
			return;
		}
		if (e.Snapshot == null || e.Snapshot.Value == null) {
			Debug.Log("No new friends");
			return;
		}
		string key;
		Friend friend = null;
		try {
			key = (string)e.Snapshot.Key;
			friend = JsonConvert.DeserializeObject<Friend>(e.Snapshot.GetRawJsonValue());
		}
		catch (Exception ex) {
			Debug.LogError(ex);
			return;
		}

		// The friend is added, or it replaces the stored entry with the same key.
		if (!SaveManager.playerData.socialData.friends.ContainsKey(key)) {
			SaveManager.playerData.socialData.friends.Add(key, friend);
		}
		else {
			SaveManager.playerData.socialData.friends[key] = friend;
		}
		// The saved last-update time moves to this friend's lastUpdateProfile; the active query
		// keeps the start point it was built with.
		SaveManager.playerData.socialData.lastUpdateFriendList = Utilities.UnixTimeStampToDateTime(friend.lastUpdateProfile);

		SaveManager.SaveGame(true, false, true);

		UpdateFriendList();
	}

	public int Count {
		get {
			return friends.Count;
		}
	}

	/// <summary>
	/// Indexes the sorted list, so index 0 is the friend with the earliest FriendSince.
	/// </summary>
	public Friend GetFriend (int index)
	{
		return friends[index];
	}

	public Friend GetFriend (string id)
	{
		// Reads the saved map directly; an unknown id makes the dictionary indexer throw
		// KeyNotFoundException.
		return SaveManager.playerData.socialData.friends[id];
	}

	public bool HasFriend (string id)
	{
		// A null or empty saved map returns false.
		if (SaveManager.playerData.socialData.friends == null || SaveManager.playerData.socialData.friends.Count == 0) {
			return false;
		}
		return SaveManager.playerData.socialData.friends.ContainsKey(id);
	}

	public bool CanAskLives(Friend friend)
	{
		// Without server time, asking is never allowed.
		if (!Core.Instance.timeManager.isServerTimeAvailable) {
			return false;
		}
		DateTime serverTime = Core.Instance.timeManager.serverTime;
		DateTime targetDate;
		if (Settings.cheatActivate) {
			targetDate = friend.LastAskLives.AddMinutes(1); // debug
		}
		else {
			// The cooldown is one day, or one minute with the cheat flag. With a last ask at
			// 10:00, asking is allowed from 10:00 the next day, since a difference of zero counts.
			targetDate = friend.LastAskLives.AddDays(1);
		}
		if (targetDate.Subtract(serverTime).TotalSeconds <= 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each id must be a key in the saved friend map. The mail carries one "1 lives" item. The
	/// local save and event log run at once; the remote timestamp write waits for the mail send to
	/// succeed.
	/// </summary>
	public void SendLives (List<string> ids, Action<AggregateException> OnComplete = null)
	{
		FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();

		// Create mail
		Mail mail = new Mail();
		mail.items = new List<string>() { "1 lives" };
		mail.senderID = user.UserId;
		mail.sender = SaveManager.playerData.publicData.playerName;
		mail.type = MailType.SEND_LIVES;
		mail.date = Utilities.ToUnixTimeStamp(Core.Instance.timeManager.serverTime);

		Dictionary<string, object> dataToSave = new Dictionary<string, object>();
		for (int i = 0; i < ids.Count; i++) {
			SaveManager.playerData.socialData.friends[ids[i]].LastSendLives = Core.Instance.timeManager.serverTime;
			// Collects one path-to-value entry per friend so a single UpdatePlayerData call writes
			// all timestamps.
			dataToSave["social/" + FirebaseManager.friendsPath + "/" + ids[i] + "/" + FirebaseManager.friendLastSendLivesPath] = SaveManager.playerData.socialData.friends[ids[i]].lastSendLives;
		}
		FirebaseManager.Instance.SendAskLives(ids, mail, (ex) =>
			{
				if (ex == null) {
					FirebaseManager.Instance.UpdatePlayerData(dataToSave, OnComplete);
				}
				else if (OnComplete != null) {
					OnComplete(ex);
				}
			});
		WrapperClass.LogEvent("Send Lives", null, true);
		SaveManager.SaveGame(true, false, true);
	}

	/// <summary>
	/// Mirrors SendLives but stamps LastAskLives, the value CanAskLives checks to enforce the
	/// cooldown.
	/// </summary>
	public void AskLives (List<string> ids, Action<AggregateException> OnComplete = null)
	{
		// Create mail
		Mail mail = new Mail();
		mail.items = new List<string>() { "1 lives" };
		FirebaseUser user = FirebaseManager.Instance.Auth.GetFirebaseUser();
		mail.senderID = user.UserId;
		mail.sender = SaveManager.playerData.publicData.playerName;
		mail.type = MailType.ASK_LIVES;
		mail.date = Utilities.ToUnixTimeStamp(Core.Instance.timeManager.serverTime);

		Dictionary<string, object> dataToSave = new Dictionary<string, object>();
		for (int i = 0; i < ids.Count; i++) {
			SaveManager.playerData.socialData.friends[ids[i]].LastAskLives = Core.Instance.timeManager.serverTime;
			dataToSave["social//" + FirebaseManager.friendsPath + "/" + ids[i] + "/" + FirebaseManager.friendLastAskLivesPath] = SaveManager.playerData.socialData.friends[ids[i]].lastAskLives;
		}
		FirebaseManager.Instance.SendAskLives(ids, mail, (ex) =>
			{
				if (ex == null) {
					// The timestamps are written remotely only after the mails were sent without
					// error; otherwise the error goes straight to OnComplete.
					FirebaseManager.Instance.UpdatePlayerData(dataToSave, OnComplete);
				}
				else if (OnComplete != null) {
					OnComplete(ex);
				}
			});
		WrapperClass.LogEvent("Ask Lives", null, true);
		SaveManager.SaveGame(true, false, true);
	}
	
}
