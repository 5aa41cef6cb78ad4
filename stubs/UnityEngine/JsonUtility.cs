// Stand-in for UnityEngine.JsonUtility: hands on to Newtonsoft.Json.
namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }
}
