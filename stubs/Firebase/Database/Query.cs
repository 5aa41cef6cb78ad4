// Stand-in for Firebase.Database.Query: ordered, filtered reads and listeners on the in-memory tree; listeners get their events later, on the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class Query
    {
        internal readonly string[] path;
        string orderByChild;
        JToken startAt, equalTo;
        internal JToken Seen;
        EventHandler<ValueChangedEventArgs> valueChanged, newValueChanged;
        EventHandler<ChildChangedEventArgs> childAdded, newChildAdded, childChanged;

        internal Query(string[] path) { this.path = path; }

        string Key => path.Length == 0 ? null : path[^1];

        Query With(Action<Query> change)
        {
            var q = new Query(path) { orderByChild = orderByChild, startAt = startAt, equalTo = equalTo };
            change(q);
            return q;
        }

        public Query OrderByChild(string child) => With(q => q.orderByChild = child);
        public Query StartAt(double value) => With(q => q.startAt = new JValue(value));
        public Query EqualTo(bool value) => With(q => q.equalTo = new JValue(value));

        JToken OrderValue(JProperty p) => orderByChild == null ? null : Child(p.Value, DatabaseTree.Split(orderByChild));

        static JToken Child(JToken node, string[] sub)
        {
            foreach (var s in sub) node = (node as JObject)?[s];
            return node;
        }

        // The value this query sees now: a detached copy, children in query order.
        internal JToken Current()
        {
            JToken node = DatabaseTree.Get(path);
            bool filtered = orderByChild != null || startAt != null || equalTo != null;
            if (!(node is JObject o)) return filtered ? null : node?.DeepClone();
            var props = o.Properties().Where(p => (startAt == null || DatabaseTree.Compare(OrderValue(p), startAt) >= 0)
                                                && (equalTo == null || DatabaseTree.Compare(OrderValue(p), equalTo) == 0)).ToList();
            props.Sort((a, b) =>
            {
                int c = DatabaseTree.Compare(OrderValue(a), OrderValue(b));
                return c != 0 ? c : DatabaseTree.CompareKeys(a.Name, b.Name);
            });
            var result = new JObject();
            foreach (var p in props) result[p.Name] = p.Value.DeepClone();
            return result.HasValues ? result : null;
        }

        /// <summary>
        /// This returns an already completed task holding a synchronous read, while the Firebase
        /// SDK completes GetValueAsync later, after a cache or server read.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(new DataSnapshot(Key, Current()));

        // A listener added here gets its first event (the value, or each child) in the next delivery pass.
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add { newValueChanged += value; DatabaseTree.Watch(this); }
            remove { valueChanged -= value; newValueChanged -= value; Release(); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add { newChildAdded += value; DatabaseTree.Watch(this); }
            remove { childAdded -= value; newChildAdded -= value; Release(); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { childChanged += value; DatabaseTree.Watch(this); }
            remove { childChanged -= value; Release(); }
        }

        void Release()
        {
            if (valueChanged == null && newValueChanged == null && childAdded == null && newChildAdded == null && childChanged == null) DatabaseTree.Unwatch(this);
        }

        // One delivery pass: the listeners added since the last pass get the whole value, the others what changed.
        internal void Fire()
        {
            JToken now = Current(), before = Seen;
            Seen = now;
            var value = valueChanged;
            var added = childAdded;
            var changed = childChanged;
            var firstValue = newValueChanged;
            var firstChildren = newChildAdded;
            newValueChanged = null;
            newChildAdded = null;
            valueChanged += firstValue;
            childAdded += firstChildren;
            if (!JToken.DeepEquals(now, before))
            {
                value?.Invoke(this, new ValueChangedEventArgs(new DataSnapshot(Key, now)));
                var old = before as JObject;
                foreach (var child in new DataSnapshot(Key, now).Children)
                {
                    JToken prev = old?[child.Key];
                    if (prev == null) added?.Invoke(this, new ChildChangedEventArgs(child));
                    else if (!JToken.DeepEquals(prev, child.Token)) changed?.Invoke(this, new ChildChangedEventArgs(child));
                }
            }
            firstValue?.Invoke(this, new ValueChangedEventArgs(new DataSnapshot(Key, now)));
            if (firstChildren != null)
                foreach (var child in new DataSnapshot(Key, now).Children) firstChildren(this, new ChildChangedEventArgs(child));
        }
    }
}
