// Stand-in for Firebase.InstanceId: a local instance id token.
using System.Threading.Tasks;

namespace Firebase.InstanceId
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();

        public Task<string> GetTokenAsync() => Task.FromResult("local-instance-id-token");
    }
}
