// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: the request is answered at once, so it is done when returned.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
