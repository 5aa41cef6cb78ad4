// Stand-in for UnityEngine.WWW: file paths and file:// URLs read the file at once; any other URL fails as on a phone with no connection.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
            bool fileUrl = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (fileUrl || !url.Contains("://"))
            {
                try { text = File.ReadAllText(fileUrl ? new Uri(url).LocalPath : url); }
                catch (Exception e) { error = e.Message; }
            }
            else error = "Cannot resolve destination host";
            if (error != null) Debug.Log("WWW " + url + ": " + error);
        }

        public bool isDone => true;
        public string text { get; } = "";
        string error;
    }
}
