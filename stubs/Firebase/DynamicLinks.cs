// Stand-in for Firebase.DynamicLinks: the link that opened the app (FIREBASE_DYNAMIC_LINK) reaches the first handler added, as the SDK hands it on once the app listens; Receive hands one to the game as if the app had been opened by it.
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public Uri Url { get; internal set; }
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; }
    }

    public static class DynamicLinks
    {
        static EventHandler<ReceivedDynamicLinkEventArgs> received;
        static string launchLink = Environment.GetEnvironmentVariable("FIREBASE_DYNAMIC_LINK");

        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived
        {
            add
            {
                received += value;
                if (string.IsNullOrEmpty(launchLink)) return;
                string url = launchLink;
                launchLink = null;
                Receive(url);
            }
            remove { received -= value; }
        }

        public static void Receive(string url) =>
            received?.Invoke(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = new Uri(url) } });
    }
}
