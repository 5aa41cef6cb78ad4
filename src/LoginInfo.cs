/// <summary>
/// Value of SaveManager needToShowLoginInfo after signing in to an account that was already linked.
/// </summary>
public enum LoginInfo
{
    LoginSucceeds = 2
}
