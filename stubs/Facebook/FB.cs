// Stand-in for the Facebook SDK (Facebook.Unity): Init succeeds and brings back the last login (Facebook.json in persistentDataPath), login answers as one local test account, Graph calls answer locally.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        [JsonProperty] public string UserId { get; internal set; }
        [JsonProperty] public string TokenString { get; internal set; }
    }

    public static class FB
    {
        internal const string TestUserId = "100000000000001", TestUserName = "Test User";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        static string FilePath => Path.Combine(Application.persistentDataPath, "Facebook.json");

        /// <summary>
        /// onHideUnity is never called and no app id is needed; initialization always succeeds at
        /// once.
        /// </summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            if (File.Exists(FilePath)) AccessToken.CurrentAccessToken = JsonConvert.DeserializeObject<AccessToken>(File.ReadAllText(FilePath));
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB.ActivateApp");

        /// <summary>
        /// permissions are ignored and no dialog shows. Login always succeeds as the test account,
        /// and the result carries no error, no cancel and no raw data.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken { UserId = TestUserId, TokenString = "local-facebook-token-" + TestUserId };
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(AccessToken.CurrentAccessToken));
            callback?.Invoke(new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(FilePath);
        }

        // "/me/friends" lists the friends in the file named by FB_FRIENDS_JSON (a JSON array); any other query has no answer offline.
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            var result = new Result();
            if (query.TrimEnd('/') == "/me/friends" && IsLoggedIn)
            {
                string file = Environment.GetEnvironmentVariable("FB_FRIENDS_JSON");
                var friends = string.IsNullOrEmpty(file) ? new JArray() : JArray.Parse(File.ReadAllText(file));
                result.RawResult = new JObject { ["data"] = friends }.ToString(Formatting.None);
            }
            else
                result.Error = "Graph request failed: " + query;
            callback?.Invoke(result);
        }

        /// <summary>
        /// valueToSum is dropped and nothing is sent, whereas the SDK logs the event to Facebook
        /// with its value.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) =>
            Debug.Log("FB.LogAppEvent " + logEvent + (parameters == null ? "" : " " + JsonConvert.SerializeObject(parameters)));
    }
}
