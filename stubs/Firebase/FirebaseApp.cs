// Stand-in for the Firebase Unity SDK's app core (Firebase.FirebaseApp, Firebase.DependencyStatus).
// Nothing to fetch here: the dependency check completes at once with Available. As in the SDK, a
// ContinueWith on the returned task runs on a thread-pool thread, not on the player loop.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}
