// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: Java is only reachable on Android, so this desktop player refuses them.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject() => throw new PlatformNotSupportedException("AndroidJavaObject is only supported on Android.");
        public T Call<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
