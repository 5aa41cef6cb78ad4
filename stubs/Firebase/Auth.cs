// Stand-in for Firebase.Auth: a local sign-in service; anonymous users get a local id, Facebook credentials are checked against the Facebook stand-in; the users and the signed-in one are kept in FirebaseAuth.json in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Auth
{
    public interface IUserInfo
    {
        string ProviderId { get; }
    }

    class ProviderInfo : IUserInfo
    {
        public string ProviderId { get; set; }
        public string UserId { get; set; }
    }

    public class Credential
    {
        internal string Provider, Token;
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) => new Credential { Provider = "facebook.com", Token = accessToken };
    }

    public class FirebaseUser
    {
        internal readonly List<ProviderInfo> providers = new List<ProviderInfo>();

        internal FirebaseUser(string userId) { UserId = userId; }

        public string UserId { get; }
        public string DisplayName { get; internal set; } = "";
        public IEnumerable<IUserInfo> ProviderData => providers.ToList();

        /// <summary>
        /// forceRefresh is ignored, and the token is a fixed string rather than the signed ID token
        /// the SDK returns, so a server cannot verify it.
        /// </summary>
        public Task<string> TokenAsync(bool forceRefresh) => Task.FromResult("local-id-token-" + UserId);

        public Task<FirebaseUser> LinkWithCredentialAsync(Credential credential)
        {
            string account = FirebaseAuth.Account(credential);
            if (account == null) return FirebaseAuth.Fail("The supplied auth credential is malformed or has expired.");
            if (providers.Any(p => p.ProviderId == credential.Provider)) return FirebaseAuth.Fail("User has already been linked to the given provider.");
            if (FirebaseAuth.DefaultInstance.Owner(credential.Provider, account) != null)
                return FirebaseAuth.Fail("This credential is already associated with a different user account.", 10);
            providers.Add(new ProviderInfo { ProviderId = credential.Provider, UserId = account });
            if (string.IsNullOrEmpty(DisplayName)) DisplayName = Facebook.Unity.FB.TestUserName;
            FirebaseAuth.DefaultInstance.Save();
            return Task.FromResult(this);
        }

        public Task<FirebaseUser> UnlinkAsync(string providerId)
        {
            if (providers.RemoveAll(p => p.ProviderId == providerId) == 0) return FirebaseAuth.Fail("User was not linked to an account with the given provider.");
            FirebaseAuth.DefaultInstance.Save();
            return Task.FromResult(this);
        }
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        readonly List<FirebaseUser> users = new List<FirebaseUser>();
        static string FilePath => Path.Combine(UnityEngine.Application.persistentDataPath, "FirebaseAuth.json");

        // The SDK remembers the signed-in user across starts: the users and the current one come back from the file.
        FirebaseAuth()
        {
            if (!File.Exists(FilePath)) return;
            var saved = JObject.Parse(File.ReadAllText(FilePath));
            foreach (var u in saved["users"])
            {
                var user = new FirebaseUser((string)u["id"]) { DisplayName = (string)u["name"] };
                user.providers.AddRange(u["providers"].ToObject<List<ProviderInfo>>());
                users.Add(user);
            }
            CurrentUser = users.FirstOrDefault(u => u.UserId == (string)saved["current"]);
        }

        internal void Save() => File.WriteAllText(FilePath, new JObject
        {
            ["users"] = new JArray(users.Select(u => new JObject { ["id"] = u.UserId, ["name"] = u.DisplayName, ["providers"] = JArray.FromObject(u.providers) })),
            ["current"] = CurrentUser?.UserId,
        }.ToString());

        public FirebaseUser CurrentUser { get; private set; }
        public event EventHandler StateChanged;
        /// <summary>
        /// IdTokenChanged fires only when the signed-in user changes; the SDK also raises it when
        /// the token is refreshed.
        /// </summary>
        public event EventHandler IdTokenChanged;

        internal static Task<FirebaseUser> Fail(string message, int code = 1) => Task.FromException<FirebaseUser>(new FirebaseException(code, message));

        // The Facebook user behind a credential: the Facebook stand-in's current token is the only valid one.
        internal static string Account(Credential c)
        {
            var token = Facebook.Unity.AccessToken.CurrentAccessToken;
            return c != null && c.Provider == "facebook.com" && token != null && c.Token == token.TokenString ? token.UserId : null;
        }

        internal FirebaseUser Owner(string provider, string account) =>
            users.FirstOrDefault(u => u.providers.Any(p => p.ProviderId == provider && p.UserId == account));

        FirebaseUser NewUser()
        {
            // Ids are numbered from the count of users, not random as Firebase's are.
            var user = new FirebaseUser("localuser" + (users.Count + 1));
            users.Add(user);
            return user;
        }

        Task<FirebaseUser> SignIn(FirebaseUser user)
        {
            if (CurrentUser != user)
            {
                CurrentUser = user;
                Save();
                StateChanged?.Invoke(this, EventArgs.Empty);
                IdTokenChanged?.Invoke(this, EventArgs.Empty);
            }
            // Tasks here are already finished when returned, so continuations may run straight
            // away; the SDK's tasks finish later, off the main thread.
            return Task.FromResult(user);
        }

        public Task<FirebaseUser> SignInAnonymouslyAsync() =>
            SignIn(CurrentUser != null && !CurrentUser.providers.Any() ? CurrentUser : NewUser());

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string account = Account(credential);
            if (account == null) return Fail("The supplied auth credential is malformed or has expired.");
            var user = Owner(credential.Provider, account);
            if (user == null)
            {
                user = NewUser();
                user.providers.Add(new ProviderInfo { ProviderId = credential.Provider, UserId = account });
                user.DisplayName = Facebook.Unity.FB.TestUserName;
            }
            return SignIn(user);
        }

        /// <summary>
        /// Email sign-in always fails here, whatever the email and password.
        /// </summary>
        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password) =>
            Fail("There is no user record corresponding to this identifier.");

        public void SignOut() => SignIn(null);
    }
}
