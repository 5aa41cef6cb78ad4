// Stand-in for UnityEngine.RemoteSettings: values from the JSON object in the file named by REMOTE_SETTINGS_JSON, else the caller's default; the fetch has completed for every handler attached.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        static readonly JObject values = Load();

        static JObject Load()
        {
            string file = Environment.GetEnvironmentVariable("REMOTE_SETTINGS_JSON");
            return string.IsNullOrEmpty(file) ? new JObject() : JObject.Parse(File.ReadAllText(file));
        }

        public static event Action Updated
        {
            add { value(); }
            remove { }
        }

        public static string GetString(string key, string defaultValue) => values[key]?.ToString() ?? defaultValue;
    }
}
