// Stand-in for Firebase.DynamicLinks: no link arrives by itself; Receive hands one to the game as if the app had been opened by it.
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
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        public static void Receive(string url) =>
            DynamicLinkReceived?.Invoke(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = new Uri(url) } });
    }
}
