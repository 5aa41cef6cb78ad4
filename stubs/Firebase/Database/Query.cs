// Stand-in for Firebase.Database.Query: ordered, filtered reads and listeners on the in-memory tree.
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
        EventHandler<ValueChangedEventArgs> valueChanged;
        EventHandler<ChildChangedEventArgs> childAdded, childChanged;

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

        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(new DataSnapshot(Key, Current()));

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add { valueChanged += value; DatabaseTree.Watch(this); value(this, new ValueChangedEventArgs(new DataSnapshot(Key, Current()))); }
            remove { valueChanged -= value; Release(); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add
            {
                childAdded += value;
                DatabaseTree.Watch(this);
                foreach (var child in new DataSnapshot(Key, Current()).Children) value(this, new ChildChangedEventArgs(child));
            }
            remove { childAdded -= value; Release(); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { childChanged += value; DatabaseTree.Watch(this); }
            remove { childChanged -= value; Release(); }
        }

        void Release()
        {
            if (valueChanged == null && childAdded == null && childChanged == null) DatabaseTree.Unwatch(this);
        }

        internal void Fire()
        {
            JToken now = Current(), before = Seen;
            if (JToken.DeepEquals(now, before)) return;
            Seen = now;
            valueChanged?.Invoke(this, new ValueChangedEventArgs(new DataSnapshot(Key, now)));
            var old = before as JObject;
            foreach (var child in new DataSnapshot(Key, now).Children)
            {
                JToken prev = old?[child.Key];
                if (prev == null) childAdded?.Invoke(this, new ChildChangedEventArgs(child));
                else if (!JToken.DeepEquals(prev, child.Token)) childChanged?.Invoke(this, new ChildChangedEventArgs(child));
            }
        }
    }
}
