/*
 * Wraps Firebase Auth and the Facebook SDK so callers can sign in anonymously, by email or with a
 * Facebook credential, and link or unlink Facebook on the signed-in user. Init must run first: it
 * takes the default auth instance, starts the Facebook SDK and waits for FirebaseManager's
 * initialization event, which attaches the auth state and token listeners. The cached user field
 * changes only in AuthStateChanged, which raises the static SignedIn and SignedOut events. Async
 * operations report through a callback with a RequestResult holding the result, the exceptions and
 * a cancel flag.
 */
using System;
using Firebase;
using Firebase.Auth;
using System.Linq;
using Facebook.Unity;
using System.Collections.Generic;
using Newtonsoft.Json;
using Facebook.MiniJSON;
	
namespace FirebaseBackend
{
	public class FirebaseAuthManager
	{
		
		public delegate void SignInEvent();
		/// <summary>
		/// Static, so subscribers hear sign-ins from every instance of this manager.
		/// </summary>
		public static event SignInEvent SignedIn;

		public delegate void SignedOutEvent();
		public static event SignedOutEvent SignedOut;

		private FirebaseAuth auth;
		/// <summary>
		/// Cached copy of the signed-in user, kept in step with auth.CurrentUser only by
		/// AuthStateChanged.
		/// </summary>
		private FirebaseUser user;

		/// <summary>
		/// Reads the current Facebook session's token, so it is used only after a Facebook login
		/// succeeded or FB.IsLoggedIn is true.
		/// </summary>
		string FBAccessToken{ get { return AccessToken.CurrentAccessToken.TokenString; } }

		public void Init()
		{
			// Listeners on auth are attached later, in OnFirebaseInitialized, once Firebase
			// reports it is ready.
			FirebaseManager.FirebaseInitialized += OnFirebaseInitialized;
			auth = FirebaseAuth.DefaultInstance;

		    // The first delegate runs when the SDK finishes initializing. The second runs when the
		    // game is hidden or shown, pausing and resuming through timeScale.
		    FB.Init(delegate{
				if (FB.IsInitialized) {
					FB.ActivateApp();
				} else {
					if (UnityEngine.Debug.isDebugBuild) {
						UnityEngine.Debug.Log("Failed to Initialize the Facebook SDK");
					}
				}
			}, 
			delegate(bool isGameShown) {
				if (!isGameShown) 
				{
					//Pause the game - we will need to hide
					UnityEngine.Time.timeScale = 0;
				}else
				{
					//Resume the game - we're getting focus again
					UnityEngine.Time.timeScale = 1;
				}});		
		}

		void OnFirebaseInitialized(DependencyStatus status)
		{
			auth.StateChanged += AuthStateChanged;
			auth.IdTokenChanged += IdTokenChanged;
			// Calling the handler directly picks up a user who is already signed in, since no
			// state change may follow.
			AuthStateChanged (auth, null);
		}


		public void Destroy()
		{
			// Must be the last call on this instance, because every other method dereferences
			// auth.
			auth.StateChanged -= AuthStateChanged;
			auth.IdTokenChanged -= IdTokenChanged;
			auth = null;
		}


		public void SignInAnonymously(Action<RequestResult<FirebaseUser>> OnComplete)
		{
			auth.SignInAnonymouslyAsync().ContinueWith(task => {

				// A faulted or cancelled task yields a null user, and its exception and cancel
				// flag are passed on.
				if(task.IsFaulted || task.IsCanceled)
				{
					if (OnComplete != null) 
						OnComplete(new RequestResult<FirebaseUser>(null, task.Exception, task.IsCanceled));
					return;
				}
				if (OnComplete != null) 
					OnComplete(new RequestResult<FirebaseUser>(task.Result, task.Exception, task.IsCanceled));
			});
		}

		public void  SignInUsingEmail(string email, string password, Action<RequestResult<FirebaseUser>> OnComplete)
		{
			auth.SignInWithEmailAndPasswordAsync(email, password).ContinueWith(task => {
				UnityEngine.Debug.Log("Sign In Task : fault=" + task.IsFaulted + "; canceled=" + task.IsCanceled);
				
				if(!task.IsFaulted && !task.IsCanceled)
				{
					if (OnComplete != null) 
						OnComplete(new RequestResult<FirebaseUser>(task.Result, task.Exception, task.IsCanceled));
				}else
				{
					if (OnComplete != null) 
						OnComplete(new RequestResult<FirebaseUser>(null, task.Exception, task.IsCanceled));
				}
			});
		}

		/// <summary>
		/// Logs out of Facebook before Firebase. The Firebase sign-out then reaches
		/// AuthStateChanged, which clears user and raises SignedOut.
		/// </summary>
		public void SignOut()
		{
			if (FB.IsLoggedIn) 
            {
				FB.LogOut();
			}
			auth.SignOut();
		}

		// provider credential
		private void GetProviderCredential (AuthType authType, Action<RequestResult<Credential>> OnComplete)
		{
			// Only Facebook is handled; for any other type OnComplete is never invoked. OnComplete
			// is called without a null check here.
			if (authType == AuthType.Facebook) 
            {
				if (!FB.IsLoggedIn) {
					// Asks the user to log in with these read permissions. On success the
					// credential is built from the token of the new session.
					FB.LogInWithReadPermissions (new List<string> (){ "public_profile", "email", "user_friends" }, delegate(ILoginResult res) {
						AggregateException ex=null;
						if (string.IsNullOrEmpty (res.Error) && !res.Cancelled) {
							OnComplete (new RequestResult<Credential> (FacebookAuthProvider.GetCredential (this.FBAccessToken), null, res.Cancelled));
						} else {
							// A cancel without an error leaves the exception null, so the caller
							// sees only isCancelled set to true.
							if (!string.IsNullOrEmpty (res.Error)) {
								ex = new AggregateException (new List<Exception>{
									new Exception (res.Error),
								});
							}
							OnComplete (new RequestResult<Credential> (null, ex, res.Cancelled));
						}           
					});
				} else {
					// Already logged in to Facebook, so the existing token is reused without a
					// login prompt.
					OnComplete(new RequestResult<Credential>(FacebookAuthProvider.GetCredential(this.FBAccessToken), null, false));
				}
			}
		}

		// link with credentials (post sign)
		public void LinkWithCredential(AuthType authType, Action<RequestResult<FirebaseUser>> OnComplete = null)
		{
			// Checks the cached user, which stays null until AuthStateChanged has recorded a
			// sign-in.
			if (user != null) 
            {
				if(!IsUserLinkedTo(authType))
				{
					GetProviderCredential(authType, delegate(RequestResult<Credential> res) {
						// A null credential means the provider login failed or was cancelled, and
						// its exceptions and cancel flag are forwarded unchanged.
						if(res.result != null)
						{
							user.LinkWithCredentialAsync(res.result).ContinueWith(task => {
								if (OnComplete != null)
								{
									if(!task.IsFaulted && !task.IsCanceled)
									{
										OnComplete(new RequestResult<FirebaseUser>(task.Result, task.Exception, task.IsCanceled));
									}
									else
									{
										OnComplete(new RequestResult<FirebaseUser>(null, task.Exception, task.IsCanceled));
									}
								}
							});
						}else
						{
							if (OnComplete != null)
								OnComplete(new RequestResult<FirebaseUser>(null, res.exceptions, res.isCancelled));
						}
					});
				}
				else
				{
					if (OnComplete != null)
					{
						AggregateException ex = new AggregateException (new List<Exception>{
							new Exception ("user already linked facebook account"),
						});
						OnComplete(new RequestResult<FirebaseUser>(null, ex, false));
					}	
				}
			}
            else
			{
				if (OnComplete != null)
				{
					AggregateException ex = new AggregateException (new List<Exception>{
						new Exception ("please login first"),
					});
					OnComplete(new RequestResult<FirebaseUser>(null, ex, false));
				}
			}
	    }

		private void SignOutProviderCredential(AuthType authType)
		{
			if (authType == AuthType.Facebook) 
            {
				if (FB.IsLoggedIn) 
                {
					FB.LogOut();
				}
			}
		}

		// sign in with provider credential (pre sign)
		public void SignInWithCredential(AuthType authType, Action<RequestResult<FirebaseUser>> OnComplete)
		{
			// Unlike linking, this needs no existing user: the provider credential signs in
			// directly.
			GetProviderCredential(authType, delegate(RequestResult<Credential> res) {
				if(res.result != null)
				{
					auth.SignInWithCredentialAsync(res.result).ContinueWith(task => {
						if (OnComplete != null)
						{
							if(!task.IsCanceled && !task.IsFaulted)
							{
								OnComplete(new RequestResult<FirebaseUser>(task.Result, task.Exception, task.IsCanceled));
							}else
							{
								OnComplete(new RequestResult<FirebaseUser>(null, task.Exception, task.IsCanceled));                    
							}
						}
					});
				}else
				{
					if (OnComplete != null)
						OnComplete(new RequestResult<FirebaseUser>(null, res.exceptions, res.isCancelled));
				}
			});
		}

		// unlink with provider
		public void UnlinkAccount(AuthType authType, Action<RequestResult<FirebaseUser>> OnComplete)
		{
			if (auth.CurrentUser != null) 
            {
				string providerID = GetProviderId(authType);
				// Looks for a provider entry whose ID matches, e.g. "facebook.com", to tell
				// whether there is anything to unlink.
				IUserInfo info = auth.CurrentUser.ProviderData.ToList ().Find (x => (x.ProviderId == providerID));
				if (info != null) 
                {
					auth.CurrentUser.UnlinkAsync(providerID).ContinueWith(task => {
						if (OnComplete != null)
						{	
							if(!task.IsCanceled && !task.IsFaulted)
							{
								// Perform provider sign out
								SignOutProviderCredential(authType);
								OnComplete(new RequestResult<FirebaseUser>(task.Result, task.Exception, task.IsCanceled));
							}
							else
							{
								OnComplete(new RequestResult<FirebaseUser>(null, task.Exception, task.IsCanceled));
							}
						}

					});
				}else
				{
					if (OnComplete != null)
					{
						AggregateException ex = new AggregateException (new List<Exception>{
							new Exception ("user are not linked with this provider"),
						});
						OnComplete(new RequestResult<FirebaseUser>(null, ex, false));
					}
				}
			}
            else
			{
				if (OnComplete != null)
				{
					AggregateException ex = new AggregateException (new List<Exception>{
						new Exception ("please login to unlink with this provider"),
					});
					OnComplete(new RequestResult<FirebaseUser>(null, ex, false));
				}
			}

		}

		/// <summary>
		/// Facebook maps to "facebook.com"; every other AuthType falls back to "firebase".
		/// </summary>
		public string GetProviderId(AuthType authType)
		{
			if (authType == AuthType.Facebook) 
            {
				return "facebook.com";
			}
			return "firebase";
		}

		public bool IsUserLinkedTo(AuthType authType)
		{
 			if (authType == AuthType.Facebook) 
            {
				// Reads auth.CurrentUser rather than the cached user, so a signed-in user must
				// exist.
				return auth.CurrentUser.ProviderData.ToList ().Find (x => (x.ProviderId == GetProviderId(AuthType.Facebook))) != null;
			}
			return false;
		}

        public FirebaseUser GetFirebaseUser()
        {
            if (user != null)
            {
                return user;
            }
            return null;
        }
		public bool IsLoggedIn{
            get{
                return GetFirebaseUser() != null;
            }
        }

		void IdTokenChanged(object sender, EventArgs e)
		{
			FirebaseAuth senderAuth = sender as FirebaseAuth;
			if (senderAuth == auth && senderAuth.CurrentUser != null)
			{
				// TokenAsync(false) does not force a refresh. Only the first 8 characters of the
				// token are logged.
				senderAuth.CurrentUser.TokenAsync(false).ContinueWith(task => UnityEngine.Debug.Log(
					String.Format("Token[0:8] = {0}", task.Result.Substring(0, 8))));
			}
		}
		
		// Track state changes of the auth object.
		void AuthStateChanged(object sender, System.EventArgs e) 
		{
			UnityEngine.Debug.Log("AuthStateChanged");
			FirebaseAuth senderAuth = sender as FirebaseAuth;
			// Reference comparison: the handler acts only when the auth object's user differs from
			// the cached one.
			if (senderAuth == auth && senderAuth.CurrentUser != user)
			{
				// Trace: cached null and current A gives signedIn true, user becomes A and
				// SignedIn fires. Cached A and current null gives signedIn false, user is cleared
				// and SignedOut fires. Cached A and current B sets user to B and fires SignedIn
				// with no SignedOut before it.
				bool signedIn = user != senderAuth.CurrentUser && senderAuth.CurrentUser != null;
				if (!signedIn && user != null)
				{
					user = null;
					if(SignedOut != null) SignedOut();
				}
				else
				{
					user =  senderAuth.CurrentUser;
					if (signedIn)
					{
						UnityEngine.Debug.Log("Signed In");
						if(SignedIn != null) SignedIn();
					}
				}            
			}
		}

		public void GetFacebookFriendsPlayingThisGame() {

			string query = "/me/friends";
			// Queries the Graph API friends edge, parses the raw JSON into a dictionary with
			// MiniJSON and logs its "data" list. Nothing is returned to the caller.
			FB.API(query, HttpMethod.GET, delegate(IGraphResult result) {

				Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(result.RawResult);

				List<object> arr = (List<object>)dict["data"];
				UnityEngine.Debug.Log(JsonConvert.SerializeObject(arr));
			});
		}
	}
}
