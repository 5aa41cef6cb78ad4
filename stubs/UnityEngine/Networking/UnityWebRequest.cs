// Stand-in for UnityEngine.Networking.UnityWebRequest: file paths and file:// URLs are reached; any other URL fails with a network error, as on a phone with no connection.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        readonly string url;

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            bool fileUrl = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (!((fileUrl || !url.Contains("://")) && File.Exists(fileUrl ? new Uri(url).LocalPath : url)))
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            return new UnityWebRequestAsyncOperation();
        }

        public string GetResponseHeader(string name) => null;
    }
}
