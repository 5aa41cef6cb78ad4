// Stand-in for the Firebase core SDK (Firebase.FirebaseApp, DependencyStatus, FirebaseException).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class AppOptions
    {
        public string DatabaseUrl { get; set; }
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();

        /// <summary>
        /// Always reports Available at once, while the SDK first checks Google Play services and,
        /// on Android, can try to fix them.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);

        public void SetEditorDatabaseUrl(string url) { }
    }

    public class FirebaseException : Exception
    {
        public int ErrorCode { get; }

        public FirebaseException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
    }
}
