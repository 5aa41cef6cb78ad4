/*
 * Reads and writes the Firebase Realtime Database for the game and hands each outcome to a caller
 * callback, with either a result or an AggregateException but not both. Init sets the editor
 * database URL and brings the default database online before the other calls are used. Each read
 * or write method turns its Firebase tasks into one of three callback outcomes: faulted, cancelled
 * or success. UpdatePendingPlayerData reads the pending dictionaries in SaveManager.playerData,
 * writes them and then removes only the entries that were written and have not changed since they
 * were sent.
 */
using Firebase.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FirebaseBackend
{
    class FirebaseDBManager
    {
        public FirebaseDBManager()
        {
        }

        /// <summary>
        /// Must run before the fetch and update methods, because it sets the editor database URL
        /// and calls GoOnline.
        /// </summary>
        internal void Init()
        {
            var app = Firebase.FirebaseApp.DefaultInstance;

            // NOTE: You'll need to replace this url with your Firebase App's database
            // path in order for the database connection to work correctly in editor.
           app.SetEditorDatabaseUrl("https://game-database.example/");
            // A URL present in the app options takes precedence over the hard-coded editor URL set
            // just above.
            if (app.Options.DatabaseUrl != null)
                app.SetEditorDatabaseUrl(app.Options.DatabaseUrl);

            FirebaseDatabase.DefaultInstance.GoOnline();
            UnityEngine.Debug.Log("DB Online");
        }

        /// <summary>
        /// Reads one database path and reports (snapshot, null) on success or (null, exception) on
        /// fault or cancellation. The read itself is started inside the dispatcher action, not at
        /// call time.
        /// </summary>
        internal void FetchData(string key, Action<DataSnapshot, AggregateException> OnComplete)
        {
            DatabaseReference dbRef = FirebaseDatabase.DefaultInstance.GetReference(key);
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                dbRef.GetValueAsync().ContinueWith((res) =>
                {
                    if (res.IsFaulted)
                    {
                        if (OnComplete != null)
                            OnComplete(null, res.Exception);
                    }
                    else if (res.IsCanceled)
                    {
                        // Cancellation carries no exception of its own, so one is built to give
                        // callers a single non-null error signal.
                        if (OnComplete != null)
                            OnComplete(null, new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {
                        if (OnComplete != null)
                            OnComplete(res.Result, null);
                    }
                });
            });
        }

        /// <summary>
        /// Reads several paths as one batch; a fault or cancel in any read fails the whole batch
        /// and no partial results are returned.
        /// </summary>
        internal void FetchData(List<string> key, Action<List<DataSnapshot>, AggregateException> OnComplete)
        {
            List<System.Threading.Tasks.Task<DataSnapshot>> tasks = new List<System.Threading.Tasks.Task<DataSnapshot>>();
            // The reads start here, on the calling thread; only the wait on their combined
            // completion goes through the dispatcher.
            for (int i = 0; i < key.Count; i++)
            {
                DatabaseReference dbRef = FirebaseDatabase.DefaultInstance.GetReference(key[i]);
                tasks.Add(dbRef.GetValueAsync());
            }
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                // WhenAll keeps input order, so snapshot i belongs to key[i]; an empty key list
                // completes at once with an empty list.
                System.Threading.Tasks.Task.WhenAll(tasks).ContinueWith((res) =>
                {
                    if (res.IsFaulted)
                    {
                        if (OnComplete != null)
                            OnComplete(null, res.Exception);
                    }
                    else if (res.IsCanceled)
                    {
                        if (OnComplete != null)
                            OnComplete(null, new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {
                        if (OnComplete != null)
                            OnComplete(res.Result.ToList(), null);
                    }
                });
            });
        }

        /// <summary>
        /// Pushes pending player data: each raw JSON entry is set at its own path, and all keyed
        /// entries go in one multi-path update from the root. Entries leave the pending
        /// dictionaries only after their write succeeds, so anything not written stays pending for
        /// the next call.
        /// </summary>
        internal void UpdatePendingPlayerData(Action<AggregateException> OnComplete = null)
        {
            // With both dictionaries empty, nothing is written and the callback gets null at once,
            // as it would for a successful write.
            if (SaveManager.playerData.pendingDataToSave.Keys.Count == 0 && SaveManager.playerData.pendingRawDataToSave.Keys.Count == 0)
            {
                if (OnComplete != null)
                    OnComplete(null);
                return;
            }

            var user = FirebaseManager.Instance.Auth.GetFirebaseUser();
            
            List<System.Threading.Tasks.Task> tasks = new List<System.Threading.Tasks.Task>();
            List<string> JsonDataKeyList = new List<string>();
            List<string> JsonDataValueList = new List<string>();
            // Raw writes take task indices 0 to n-1 in step with JsonDataKeyList and
            // JsonDataValueList; the value is recorded at send time so it can be compared later.
            foreach (var key in SaveManager.playerData.pendingRawDataToSave.Keys)
            {
                var reference = FirebaseDatabase.DefaultInstance
                    .GetReference(key);

                tasks.Add(reference.SetRawJsonValueAsync(SaveManager.playerData.pendingRawDataToSave[key]));
                JsonDataKeyList.Add(key);
                JsonDataValueList.Add(SaveManager.playerData.pendingRawDataToSave[key]);
            }

            if(SaveManager.playerData.pendingDataToSave == null)
                SaveManager.playerData.pendingDataToSave = new Dictionary<string, object>();

            var r = FirebaseDatabase.DefaultInstance.RootReference;
            // A copy of the pending entries is what gets sent, so changes made to the live
            // dictionary while the write is in flight are not removed by the completion handler.
            var sentData = new Dictionary<string, object>(SaveManager.playerData.pendingDataToSave);
            // The children update is always the last task, so its index equals
            // JsonDataKeyList.Count.
            tasks.Add(r.UpdateChildrenAsync(sentData));

            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                // Unlike the other methods here, the continuation is scheduled on the
                // synchronization context current when the dispatcher runs this action, so the
                // pending dictionaries are changed on that context.
                System.Threading.Tasks.Task.WhenAll(tasks).ContinueWith((task) =>
                {
                    if (task.IsFaulted)
                    {
                        for (int i = 0; i < tasks.Count; i++)
                        {
                            // Index i below JsonDataKeyList.Count is the raw write for that key.
                            // Any higher index is the children update, so its success removes the
                            // entries it sent.
                            if (!tasks[i].IsCanceled && !tasks[i].IsFaulted)
                            {
                                if (JsonDataKeyList.Count > i)
                                    RemoveIfUnchanged(SaveManager.playerData.pendingRawDataToSave, JsonDataKeyList[i], JsonDataValueList[i]);
                                else
                                    foreach (var sentKey in sentData.Keys)
                                        RemoveIfUnchanged(SaveManager.playerData.pendingDataToSave, sentKey, sentData[sentKey]);
                            }
                        }
                        if (OnComplete != null)
                            OnComplete(task.Exception);
                    }
                    else if (task.IsCanceled)
                    {
                        // A cancelled batch clears the same successful writes as the faulted
                        // branch, then reports a synthesized cancellation exception.
                        for (int i = 0; i < tasks.Count; i++)
                        {
                            if (!tasks[i].IsCanceled && !tasks[i].IsFaulted)
                            {
                                if (JsonDataKeyList.Count > i)
                                    RemoveIfUnchanged(SaveManager.playerData.pendingRawDataToSave, JsonDataKeyList[i], JsonDataValueList[i]);
                                else
                                    foreach (var sentKey in sentData.Keys)
                                        RemoveIfUnchanged(SaveManager.playerData.pendingDataToSave, sentKey, sentData[sentKey]);
                            }
                        }
                        if (OnComplete != null)
                            OnComplete(new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {
                        // Removing all sent entries is only reached when every write finished.
                        for (int i = 0; i < JsonDataKeyList.Count; i++)
                            RemoveIfUnchanged(SaveManager.playerData.pendingRawDataToSave, JsonDataKeyList[i], JsonDataValueList[i]);
                        // Example: "score" was sent as 10 and then set to 12 before completion; 12
                        // does not equal 10, so the key stays pending and is sent on the next
                        // call.
                        foreach (var sentKey in sentData.Keys)
                            RemoveIfUnchanged(SaveManager.playerData.pendingDataToSave, sentKey, sentData[sentKey]);
                        if (OnComplete != null)
                            OnComplete(null);
                    }
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            });
        }

        /// <summary>
        /// Removes key only if it is still present and its value equals the sent value under
        /// object.Equals, so boxed numbers and strings compare by value and two nulls count as
        /// equal.
        /// </summary>
        private static void RemoveIfUnchanged<T>(IDictionary<string, T> pending, string key, T sentValue)
        {
            T current;
            if (pending.TryGetValue(key, out current) && Equals(current, sentValue))
                pending.Remove(key);
        }

        /// <summary>
        /// Sets raw JSON at each given path, all started at once, and reports only the combined
        /// outcome; an empty dictionary completes with a null exception.
        /// </summary>
        internal void UpdateDataRaw(Dictionary<string, string> JSONdata, Action<AggregateException> OnComplete = null)
        {
            List<System.Threading.Tasks.Task> tasks = new List<System.Threading.Tasks.Task>();
            foreach (var key in JSONdata.Keys)
            {
                var reference = FirebaseDatabase.DefaultInstance
                    .GetReference(key);

                tasks.Add(reference.SetRawJsonValueAsync(JSONdata[key]));
            }
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                System.Threading.Tasks.Task.WhenAll(tasks).ContinueWith((task) =>
                {
                    if (task.IsFaulted)
                    {
                        if (OnComplete != null)
                            OnComplete(task.Exception);
                    }
                    else if (task.IsCanceled)
                    {
                        if (OnComplete != null)
                            OnComplete(new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {
                        if (OnComplete != null)
                            OnComplete(null);
                    }
                });
            });
        }

        /// <summary>
        /// Sends one multi-path update from the root, where each key is a full path; a null
        /// dictionary becomes an empty update.
        /// </summary>
        internal void UpdateData(Dictionary<string, object> childData, Action<AggregateException> OnComplete = null)
        {
            if (childData == null)
                childData = new Dictionary<string, object>();

            DatabaseReference dbRef = FirebaseDatabase.DefaultInstance.RootReference;
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                dbRef.UpdateChildrenAsync(childData).ContinueWith(task =>
                {
                    UnityEngine.Debug.Log("Update child complete");
                    if (task.IsFaulted)
                    {
                        // The keys are collected only to log which paths the failed update
                        // covered.
                        List<string> keys = new List<string>();
                        foreach (var key in childData.Keys)
                            keys.Add(key);

                        UnityEngine.Debug.Log("Update Failed For Keys " + string.Join(", ", keys.ToArray()));
                        foreach(var ex in task.Exception.InnerExceptions)
                            UnityEngine.Debug.Log(ex);
                        if (OnComplete != null)
                            OnComplete(task.Exception);
                    }
                    else if (task.IsCanceled)
                    {
                        UnityEngine.Debug.Log("Update Cancelled");
                        if (OnComplete != null)
                            OnComplete(new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {
                        if (OnComplete != null)
                            OnComplete(null);
                    }
                });
            });
        }

        /// <summary>
        /// Reads each path as a Unix timestamp and returns one DateTime per key, in key order; any
        /// read failure fails the whole batch.
        /// </summary>
        internal void FetchDate(List<string> keys, Action<List<DateTime>, AggregateException> OnComplete = null)
        {
            UnityEngine.Debug.Log("Fetching Date");
            List<System.Threading.Tasks.Task<DataSnapshot>> tasks = new List<System.Threading.Tasks.Task<DataSnapshot>>();

            for(int i=0; i < keys.Count; i++)
            {
                DatabaseReference dbRef = FirebaseDatabase.DefaultInstance.GetReference(keys[i]);
                tasks.Add(dbRef.GetValueAsync());
            }
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                System.Threading.Tasks.Task.WhenAll(tasks).ContinueWith((task) =>
                {
                    if (task.IsFaulted)
                    {
                        if(OnComplete!=null)
                            OnComplete(null, task.Exception);
                    }
                    else if (task.IsCanceled)
                    {
                        if (OnComplete != null)
                            OnComplete(null, new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {
                        
                        List<DateTime> dataToRet = new List<DateTime>();
                        for(int i=0; i < tasks.Count; i++)
                        {
                            // A missing snapshot or value gives Utilities.TimeStampMinValue, so
                            // the list length always matches keys.Count.
                            if (tasks[i].Result != null && tasks[i].Result.Value != null)
                            {
                                DateTime date = Utilities.TimeStampMinValue;
                                try
                                {
                                    // The long cast unboxes the stored value; a value stored with
                                    // another type throws here, which the catch turns into
                                    // TimeStampMinValue.
                                    UnityEngine.Debug.Log("last saved long value " + (long)tasks[i].Result.Value);
                                    date = Utilities.UnixTimeStampToDateTime((long)tasks[i].Result.Value);
                                }
                                catch(Exception ex)
                                {
                                    date = Utilities.TimeStampMinValue;
                                    UnityEngine.Debug.Log(ex);
                                }
                                dataToRet.Add(date);
                            }
                            else
                                dataToRet.Add(Utilities.TimeStampMinValue);
                        }
                        if (OnComplete != null)
                            OnComplete(dataToRet, null);
                    }
                });
            });
        }

        /// <summary>
        /// Reads the private, public and social subtrees of the signed-in user and passes their raw
        /// JSON to the callback in that order. It expects a signed-in user, because UserId is read
        /// from the returned user.
        /// </summary>
        internal void FetchPlayerDataFromServer(FirebaseManager.PlayerDataFetchedHandler OnComplete = null)
        {
            var user = FirebaseManager.Instance.Auth.GetFirebaseUser();
            
            // "$uid" is replaced with the user id, giving paths such as "users/abc/private/".
            DatabaseReference clientDataReference = FirebaseDatabase.DefaultInstance
                    .GetReference("users/$uid/".Replace("$uid", user.UserId) + "private/");

            DatabaseReference publicDataReference = FirebaseDatabase.DefaultInstance
                    .GetReference("users/$uid/".Replace("$uid", user.UserId) + "public/");
            DatabaseReference socialReference = FirebaseDatabase.DefaultInstance
                    .GetReference("users/$uid/".Replace("$uid", user.UserId) + "social/");

            List<System.Threading.Tasks.Task<DataSnapshot>> tasks = new List<System.Threading.Tasks.Task<DataSnapshot>>();
            tasks.Add(clientDataReference.GetValueAsync());
            tasks.Add(publicDataReference.GetValueAsync());
            tasks.Add(socialReference.GetValueAsync());
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                System.Threading.Tasks.Task.WhenAll(tasks).ContinueWith((res) =>
                {
                    if (res.IsFaulted)
                    {
                        if (OnComplete != null)
                            OnComplete(null, null, null, res.Exception);
                    }
                    else if (res.IsCanceled)
                    {
                        if (OnComplete != null)
                            OnComplete(null, null, null, new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                    }
                    else
                    {

                        string client = null, publicD = null, social = null;
                        // The result indices follow the order in which tasks were added: 0 is
                        // private, 1 is public, 2 is social.
                        if (res.Result[0] != null)
                            client = res.Result[0].GetRawJsonValue();

                        if (res.Result[1] != null)
                            publicD = res.Result[1].GetRawJsonValue();

                        if (res.Result[2] != null)
                            social = res.Result[2].GetRawJsonValue();
               
                        if (OnComplete != null)
                            OnComplete(client, publicD, social, null);
                    }
                });
            });
        }
    }
}
