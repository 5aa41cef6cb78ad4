// Stand-in for UnityEngine.GameObject: components, active flags, tags, layers and lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal int sceneHandle;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            sceneHandle = SceneManagement.SceneManager.activeHandle;
            // Every new object gets a RectTransform as its transform here; Unity gives a plain
            // Transform unless a RectTransform is asked for.
            var t = new RectTransform();
            t.go = this;
            this.components.Add(t);
            if (!isAsset) Engine.Register(this);
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept as the layer in this stub; Unity accepts only 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return transform;
            // Only the first type of each RequireComponent is added here; Unity also adds its
            // second and third types.
            foreach (var req in componentType.GetCustomAttributes<RequireComponent>(true))
                foreach (var rt in new[] { req.m_Type0 })
                    if (rt != null && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal IEnumerable<Component> Live => components.Where(c => !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        /// <summary>
        /// This object's own components count even when it is inactive; Unity returns a component
        /// only from an active object.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive) => Live.OfType<T>().Concat(GetComponentsInChildren<T>(includeInactive)).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Descend(this, includeInactive).SelectMany(g => g.Live).OfType<T>().ToArray();
        public T GetComponentInParent<T>() => Ascend(false).SelectMany(g => g.Live).OfType<T>().FirstOrDefault();

        IEnumerable<GameObject> Ascend(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || isAsset) yield return t.gameObject;
        }
        internal static IEnumerable<GameObject> Descend(GameObject g, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy && !g.isAsset) yield break;
            if (!includeInactive && g.isAsset && !g.active) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Descend(c.gameObject, includeInactive)) yield return d;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) { foreach (var c in Live.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, methodName, value); }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null);
        public void BroadcastMessage(string methodName, object value) { foreach (var g in Descend(this, false).ToArray()) g.SendMessage(methodName, value); }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string first = i < 0 ? path : path.Substring(0, i);
                foreach (var r in (name.StartsWith("/") ? Engine.Roots() : Engine.AllActive()).Where(r => r.name == first && r.activeInHierarchy))
                {
                    var t = i < 0 ? r.transform : r.transform.Find(path.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.AllActive().FirstOrDefault(g => g.name == name);
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.AllActive().FirstOrDefault(g => g.tag == tag);
    }
}
