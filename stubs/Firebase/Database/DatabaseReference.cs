// Stand-in for Firebase.Database.FirebaseDatabase and DatabaseReference: writes go to the in-memory tree; the listeners hear of them on the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference RootReference => new DatabaseReference(new string[0]);
        public DatabaseReference GetReference(string path) => new DatabaseReference(DatabaseTree.Split(path));
        public void GoOnline() { }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path) { }

        static Task Done(Action write)
        {
            try { write(); }
            catch (Exception e) { return Task.FromException(e); }
            DatabaseTree.Notify();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Keys containing '.', '#', '$', '[' or ']' are stored as given here, while the SDK
        /// rejects them.
        /// </summary>
        public Task SetValueAsync(object value) => Done(() => DatabaseTree.Set(path, value));

        public Task SetRawJsonValueAsync(string json) =>
            Done(() => DatabaseTree.Write(path, json == null ? null : DatabaseTree.Normalize(JToken.Parse(json))));

        public Task UpdateChildrenAsync(IDictionary<string, object> update) => Done(() =>
        {
            foreach (var item in update) DatabaseTree.Set(path.Concat(DatabaseTree.Split(item.Key)).ToArray(), item.Value);
        });
    }
}
