// Stand-in for Firebase.Messaging: the registration token arrives as soon as a handler is attached; nothing is ever pushed.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token) { Token = token; }

        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            // The handler is called once, right away, and not kept, unlike Firebase, which keeps
            // it for later token refreshes.
            add { value(null, new TokenReceivedEventArgs("local-messaging-token")); }
            remove { }
        }

        public static Task RequestPermissionAsync() => Task.CompletedTask;
        public static Task SubscribeAsync(string topic) { Debug.Log("Messaging: subscribe " + topic); return Task.CompletedTask; }
        public static Task UnsubscribeAsync(string topic) { Debug.Log("Messaging: unsubscribe " + topic); return Task.CompletedTask; }
    }
}
