// Stand-in for Firebase.Database.DataSnapshot: a detached copy of one node of the in-memory tree.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DataSnapshot
    {
        internal readonly JToken Token;

        internal DataSnapshot(string key, JToken token) { Key = key; Token = token; }

        public string Key { get; }
        public object Value => DatabaseTree.Plain(Token);
        public bool Exists => Token != null;

        public IEnumerable<DataSnapshot> Children =>
            Token is JObject o ? o.Properties().Select(p => new DataSnapshot(p.Name, p.Value)).ToList() : new List<DataSnapshot>();

        public string GetRawJsonValue() => Token == null ? null : JsonConvert.SerializeObject(Value);
    }
}
