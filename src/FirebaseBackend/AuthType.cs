/*
 * Holds the backend's sign-in kinds; Facebook is the only one.
 */
namespace FirebaseBackend
{
    public enum AuthType
    {
        Facebook
    }
}
