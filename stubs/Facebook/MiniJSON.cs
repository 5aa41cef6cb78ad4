// Stand-in for Facebook.MiniJSON.Json: parses with Newtonsoft.Json into MiniJSON's shapes (Dictionary<string, object>, List<object>, long, double, bool, string).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => json == null ? null : Plain(JToken.Parse(json));

        static object Plain(JToken t) => t switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value,
            _ => null
        };
    }
}
