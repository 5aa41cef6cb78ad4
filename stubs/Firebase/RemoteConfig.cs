// Stand-in for Firebase.RemoteConfig: values from the JSON object in the file named by REMOTE_SETTINGS_JSON, else empty.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly JObject values = Load();

        static JObject Load()
        {
            string file = Environment.GetEnvironmentVariable("REMOTE_SETTINGS_JSON");
            return string.IsNullOrEmpty(file) ? new JObject() : JObject.Parse(File.ReadAllText(file));
        }

        public static ConfigValue GetValue(string key) => new ConfigValue { StringValue = values[key]?.ToString() ?? "" };
    }
}
