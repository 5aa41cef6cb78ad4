// Stand-in for Firebase.Analytics: events are logged, nothing is sent.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;

        public Parameter(string name, long value) { text = name + "=" + value; }
        public Parameter(string name, double value) { text = name + "=" + value; }
        public Parameter(string name, string value) { text = name + "=" + value; }

        public override string ToString() => text;
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Names go unchecked here, whereas the Firebase SDK drops events whose names break its
        /// naming rules.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("FirebaseAnalytics.LogEvent " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
    }
}
