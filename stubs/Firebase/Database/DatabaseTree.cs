// Stand-in for the Firebase Realtime Database server: one in-memory JSON tree per process, seeded from the file named by FIREBASE_DB_JSON (its ".info" sets the server's .info, e.g. serverTimeOffset); a write's listener events follow in a pass on the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    internal static class DatabaseTree
    {
        /// <summary>
        /// .info/connected is true from the start and never changes here, and serverTimeOffset
        /// stays 0 unless the seed file sets it; in the SDK, connected starts false and follows the
        /// connection, and the offset is estimated from the server's clock.
        /// </summary>
        static readonly JObject info = new JObject { ["serverTimeOffset"] = 0L, ["connected"] = true };
        static JObject root = Load();
        static readonly List<Query> watched = new List<Query>();
        static bool passQueued;
        static readonly Regex arrayIndex = new Regex("^(0|[1-9][0-9]{0,8})$");

        static JObject Load()
        {
            string file = Environment.GetEnvironmentVariable("FIREBASE_DB_JSON");
            if (string.IsNullOrEmpty(file)) return new JObject();
            var seed = Normalize(JToken.Parse(File.ReadAllText(file))) as JObject ?? new JObject();
            if (seed[".info"] is JObject seedInfo) { info.Merge(seedInfo); seed.Remove(".info"); }
            return seed;
        }

        internal static string[] Split(string path) => (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);

        internal static JToken Get(string[] path)
        {
            bool isInfo = path.Length > 0 && path[0] == ".info";
            JToken node = isInfo ? info : root;
            for (int i = isInfo ? 1 : 0; i < path.Length && node != null; i++)
                node = (node as JObject)?[path[i]];
            return node is JObject o && !o.HasValues ? null : node;
        }

        internal static void Set(string[] path, object value) => Write(path, Normalize(value == null ? null : value as JToken ?? JToken.FromObject(value)));

        /// <summary>
        /// No security rules are checked here or in Get, while the server applies the database's
        /// rules to each read and write and fails those the rules deny.
        /// </summary>
        internal static void Write(string[] path, JToken value)
        {
            if (path.Length > 0 && path[0] == ".info") return;
            if (path.Length == 0) { root = value as JObject ?? new JObject(); return; }
            if (value == null)
            {
                var chain = new List<JObject> { root };
                for (int i = 0; i < path.Length - 1; i++)
                {
                    if (!(chain[^1][path[i]] is JObject next)) return;
                    chain.Add(next);
                }
                chain[^1].Remove(path[^1]);
                for (int i = chain.Count - 1; i > 0 && !chain[i].HasValues; i--) chain[i - 1].Remove(path[i - 1]);
                return;
            }
            JObject node = root;
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(node[path[i]] is JObject next)) { next = new JObject(); node[path[i]] = next; }
                node = next;
            }
            node[path[^1]] = value;
        }

        // Firebase keeps no nulls, empty objects or arrays: arrays become objects keyed by index, whole doubles become integers.
        internal static JToken Normalize(JToken t)
        {
            if (t == null) return null;
            switch (t.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Array:
                case JTokenType.Object:
                    var o = new JObject();
                    var items = t is JArray a ? a.Select((v, i) => (i.ToString(), v)) : ((JObject)t).Properties().Select(p => (p.Name, p.Value));
                    foreach (var (k, v) in items)
                    {
                        var n = Normalize(v);
                        if (n != null) o[k] = n;
                    }
                    return o.HasValues ? o : null;
                case JTokenType.Float:
                    double d = t.Value<double>();
                    return d == Math.Floor(d) && Math.Abs(d) < 9e18 ? new JValue((long)d) : new JValue(d);
                case JTokenType.Integer:
                case JTokenType.Boolean:
                case JTokenType.String:
                    return new JValue(((JValue)t).Value);
                default:
                    return new JValue(t.ToString());
            }
        }

        // The value as Unity's Firebase gives it: Dictionary<string, object>, List<object> for array-like objects, long, double, bool, string.
        internal static object Plain(JToken t)
        {
            if (t is JObject o)
            {
                var props = o.Properties().ToList();
                if (props.All(p => arrayIndex.IsMatch(p.Name)))
                {
                    int max = props.Max(p => int.Parse(p.Name));
                    if (props.Count * 2 > max + 1)
                    {
                        var list = new List<object>(new object[max + 1]);
                        foreach (var p in props) list[int.Parse(p.Name)] = Plain(p.Value);
                        return list;
                    }
                }
                var dict = new Dictionary<string, object>();
                foreach (var p in props) dict[p.Name] = Plain(p.Value);
                return dict;
            }
            return (t as JValue)?.Value;
        }

        // Firebase ordering: null, false, true, numbers, strings, objects.
        internal static int Compare(JToken a, JToken b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            if (ra == 3) return a.Value<double>().CompareTo(b.Value<double>());
            if (ra == 4) return string.CompareOrdinal(a.Value<string>(), b.Value<string>());
            return 0;
        }

        static int Rank(JToken t) => t == null ? 0
            : t.Type == JTokenType.Boolean ? (t.Value<bool>() ? 2 : 1)
            : t.Type == JTokenType.Integer || t.Type == JTokenType.Float ? 3
            : t.Type == JTokenType.String ? 4 : 5;

        // Key ordering: 32-bit integer keys first, numerically, then the rest as strings.
        internal static int CompareKeys(string a, string b)
        {
            bool ia = int.TryParse(a, out int na) && na.ToString() == a, ib = int.TryParse(b, out int nb) && nb.ToString() == b;
            if (ia && ib) return na.CompareTo(nb);
            if (ia != ib) return ia ? -1 : 1;
            return string.CompareOrdinal(a, b);
        }

        internal static void Watch(Query q)
        {
            if (!watched.Contains(q)) { watched.Add(q); q.Seen = q.Current(); }
            Notify();
        }

        internal static void Unwatch(Query q) => watched.Remove(q);

        // Listeners hear of a change later, as the SDK's callbacks arrive: one delivery pass on the frame loop after the call.
        internal static void Notify()
        {
            if (passQueued) return;
            passQueued = true;
            Task.Factory.StartNew(() =>
            {
                passQueued = false;
                foreach (var q in watched.ToList())
                    if (watched.Contains(q))
                        try { q.Fire(); }
                        catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }, CancellationToken.None, TaskCreationOptions.None, UnityEngine.MainThreadTasks.Instance);
        }
    }
}
