/*
 * Calls named Firebase HTTPS callable functions for rank updates, joining tournaments and friend
 * updates, using the default Functions instance obtained once at construction. Payloads are built
 * from the current values in SaveManager.playerData.publicData. Most methods pass the function
 * result data or an AggregateException to the callback, and cancellation is turned into a
 * synthesized exception. These continuations are not sent through UnityMainThreadDispatcher as the
 * database calls are.
 */
using Firebase.Functions;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FirebaseBackend
{
    class FirebaseFunctionsManager
    {
        FirebaseFunctions functions;
        internal FirebaseFunctionsManager()
        {
            functions = FirebaseFunctions.DefaultInstance;
        }
        /// <summary>
        /// Calls "UpdateRank" with no arguments and returns its result Data; each inner exception
        /// message is logged before the callback is invoked.
        /// </summary>
        internal void UpdateRank(Action<object, AggregateException> OnComplete)
        {
            var postLogout = functions.GetHttpsCallable("UpdateRank");
            postLogout.CallAsync().ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    foreach (var ex in task.Exception.InnerExceptions)
                    {
                        Debug.Log("Error " + ex.Message);
                    }
                    if (OnComplete != null)
                        OnComplete(null, task.Exception);
                }
                else if (task.IsCanceled)
                {
                    if (OnComplete != null)
                        OnComplete(null, new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                }
                else
                {
                    if (OnComplete != null)
                        OnComplete(task.Result.Data, null);
                }
            });
        }

        /// <summary>
        /// Makes the same "UpdateRank" call as UpdateRank, but without a callback, so callers only
        /// see the logged outcome.
        /// </summary>
        internal void ForceUpdateRank()
        {
            var postLogout = functions.GetHttpsCallable("UpdateRank");
            postLogout.CallAsync().ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    foreach (var ex in task.Exception.InnerExceptions)
                    {
                        Debug.Log("Error " + ex.Message);
                    }
                }
                else if (task.IsCanceled)
                {
                    Debug.Log("Update Rank Canceled");
                }
                else
                {
                    Debug.Log("Success Update");
                }
            });
        }

        /// <summary>
        /// Sends the tournament id together with the player's name and Facebook id, read at call
        /// time, and returns the function's result Data.
        /// </summary>
        internal void JoinTournament(string tournamentId, Action<object, AggregateException> OnComplete)
        {
            var postLogout = functions.GetHttpsCallable("JoinTournament");
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["tournament"] = tournamentId;
            data["playerName"] = SaveManager.playerData.publicData.playerName;
            data["facebookId"] = SaveManager.playerData.publicData.facebookId;
            postLogout.CallAsync(data).ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    foreach (var ex in task.Exception.InnerExceptions)
                    {
                        Debug.Log("Error " + ex.Message);
                    }
                    if (OnComplete != null)
                        OnComplete(null, task.Exception);
                }
                else if (task.IsCanceled)
                {
                    if (OnComplete != null)
                        OnComplete(null, new AggregateException(new List<Exception> { new Exception("Request Cancelled") }));
                }
                else
                {
                    if (OnComplete != null)
                        OnComplete(task.Result.Data, null);
                }
            });
        }

        /// <summary>
        /// Sends the invite id together with the player's own name, Facebook id and current level;
        /// the function's result data is discarded, and success reports a null exception.
        /// </summary>
        internal void UpdateFriends(string id, Action<AggregateException> OnComplete)
        {
            var postLogout = functions.GetHttpsCallable("UpdateFriends");
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["inviteId"] = id;
            data["my_name"] = SaveManager.playerData.publicData.playerName;
            data["my_facebook_id"] = SaveManager.playerData.publicData.facebookId;
            data["my_level"] = SaveManager.playerData.publicData.currentLevelPlayed;
            postLogout.CallAsync(data).ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    foreach (var ex in task.Exception.InnerExceptions)
                    {
                        // The whole exception is logged here, not just its message as in the other
                        // methods, so the stack trace is kept.
                        Debug.Log("Error " + ex);
                    }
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
        }
    }
}
