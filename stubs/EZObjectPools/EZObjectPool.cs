// Stands in for EZ Object Pools' EZObjectPool: keeps clones of a template under its own object,
// hands out an inactive one (growing the pool when allowed) and takes it back when deactivated.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        GameObject template;
        bool autoResize;
        int size;
        readonly List<GameObject> objects = new List<GameObject>();

        public static EZObjectPool CreateObjectPool(GameObject template, string name, int size, bool autoResize, bool instantiateImmediate, bool shared)
        {
            var pool = new GameObject(name).AddComponent<EZObjectPool>();
            pool.template = template;
            pool.autoResize = autoResize;
            pool.size = size;
            if (instantiateImmediate)
                for (int i = 0; i < size; i++) pool.AddObject();
            return pool;
        }

        GameObject AddObject()
        {
            var obj = Instantiate(template, transform);
            obj.SetActive(false);
            objects.Add(obj);
            return obj;
        }

        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            objects.RemoveAll(o => o == null);
            obj = objects.Find(o => !o.activeSelf);
            if (obj == null && (autoResize || objects.Count < size)) obj = AddObject();
            if (obj == null) return false;
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return true;
        }
    }
}
