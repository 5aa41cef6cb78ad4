// Stand-in for Firebase.Functions: the server's callables (UpdateRank, JoinTournament, UpdateFriends) done locally against the in-memory database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;
using Newtonsoft.Json.Linq;

namespace Firebase.Functions
{
    public class FirebaseFunctions
    {
        public static FirebaseFunctions DefaultInstance { get; } = new FirebaseFunctions();

        public HttpsCallableReference GetHttpsCallable(string name) => new HttpsCallableReference(name);
    }

    public class HttpsCallableResult
    {
        internal HttpsCallableResult(object data) { Data = data; }

        public object Data { get; }
    }

    public class HttpsCallableReference
    {
        readonly string name;

        internal HttpsCallableReference(string name) { this.name = name; }

        public Task<HttpsCallableResult> CallAsync() => CallAsync(null);

        /// <summary>
        /// The callable runs in-process here, and the task is already completed on return. With
        /// Firebase, the task completes after an HTTPS round trip to the server.
        /// </summary>
        public Task<HttpsCallableResult> CallAsync(object data)
        {
            var args = data == null ? new JObject() : JObject.FromObject(data);
            string uid = FirebaseAuth.DefaultInstance.CurrentUser?.UserId;
            if (uid == null) return Task.FromException<HttpsCallableResult>(new FirebaseException(16, "UNAUTHENTICATED"));
            object result;
            switch (name)
            {
                case "UpdateRank": result = UpdateRank(); break;
                case "JoinTournament": result = JoinTournament(uid, args); break;
                case "UpdateFriends": result = UpdateFriends(uid, args); break;
                default: return Task.FromException<HttpsCallableResult>(new FirebaseException(5, "NOT_FOUND"));
            }
            DatabaseTree.Notify();
            return Task.FromResult(new HttpsCallableResult(result));
        }

        static JToken Get(string path) => DatabaseTree.Get(DatabaseTree.Split(path));
        static void Set(string path, object value) => DatabaseTree.Set(DatabaseTree.Split(path), value);

        // Ranks every room's players by progress, highest first; equal progress shares a rank.
        static object UpdateRank()
        {
            if (!(Get("tournament") is JObject tournaments)) return null;
            foreach (var t in tournaments.Properties().Where(p => p.Name != "settings"))
                foreach (var type in (t.Value["rooms"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    foreach (var room in (type.Value["roomIds"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    {
                        var players = (room.Value["players"] as JObject)?.Properties().ToList() ?? new List<JProperty>();
                        var levels = players.Select(p => (long?)p.Value["progress"] ?? 0).Distinct().OrderByDescending(x => x).ToList();
                        foreach (var p in players)
                        {
                            int rank = levels.IndexOf((long?)p.Value["progress"] ?? 0) + 1;
                            Set($"tournament/{t.Name}/rooms/{type.Name}/roomIds/{room.Name}/players/{p.Name}/rank", rank);
                            Set($"tournament/{t.Name}/players/{p.Name}/rank", rank);
                        }
                    }
            return null;
        }

        // Puts the player in the room for their level band (users/<uid>/public/b is the level) and counts the entrant.
        static object JoinTournament(string uid, JObject args)
        {
            string id = (string)args["tournament"], t = "tournament/" + id;
            var me = Get($"{t}/players/{uid}")?.DeepClone() as JObject ?? new JObject();
            if (string.IsNullOrEmpty((string)me["room"]))
            {
                long count = (long?)Get(t + "/participantsCount") ?? 0, max = (long?)Get($"tournament/settings/{id}/maxParticipant") ?? -1;
                if (max != -1 && count >= max)
                    return new Dictionary<string, object> { ["success"] = false, ["errorCode"] = 1, ["message"] = "Tournament is full" };
                long band = ((long?)Get($"users/{uid}/public/b") ?? 0) / 50 * 50;
                string type = band + "-" + (band + 49);
                me["room"] = "room1|" + type;
                me["progress"] = (long?)me["progress"] ?? 0;
                me["playerName"] = args["playerName"];
                me["facebookId"] = args["facebookId"];
                me["hasJoined"] = true;
                Set($"{t}/players/{uid}", me);
                Set($"{t}/rooms/{type}/roomIds/{me["room"]}/players/{uid}",
                    new JObject { ["progress"] = me["progress"], ["playerName"] = me["playerName"], ["facebookId"] = me["facebookId"] });
                Set(t + "/participantsCount", count + 1);
            }
            return new Dictionary<string, object> { ["success"] = true, ["errorCode"] = 0, ["message"] = "", ["data"] = DatabaseTree.Plain(Get($"{t}/players/{uid}")) };
        }

        // Makes the inviter and the invited player friends: each gets the other's profile under users/<uid>/social/friends/<friend uid>.
        static object UpdateFriends(string uid, JObject args)
        {
            string inviter = (string)args["inviteId"];
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Set($"users/{inviter}/social/friends/{uid}", new JObject
            {
                ["name"] = args["my_name"], ["facebookId"] = args["my_facebook_id"], ["level"] = args["my_level"], ["friendSince"] = now, ["lastUpdateProfile"] = now
            });
            Set($"users/{uid}/social/friends/{inviter}", new JObject
            {
                ["name"] = Get($"users/{inviter}/public/a"), ["level"] = Get($"users/{inviter}/public/b"), ["friendSince"] = now, ["lastUpdateProfile"] = now
            });
            return null;
        }
    }
}
