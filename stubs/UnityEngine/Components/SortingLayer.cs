// Stand-in for UnityEngine.SortingLayer: each layer name gets a stable id ("Default" is 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return i;
        }

        internal static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";
    }
}
