// Stand-in for Firebase App (namespace Firebase): the app and its dependency check. Every
// dependency is present here, so the check answers Available and the default app is at hand.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public class AppOptions
    {
        public string AppId { get; set; }
        public string ProjectId { get; set; }
    }

    public class FirebaseApp
    {
        static FirebaseApp _default;

        public string Name { get; private set; }
        public AppOptions Options { get; private set; }

        public static FirebaseApp DefaultInstance
        {
            get
            {
                return _default ?? (_default = new FirebaseApp
                {
                    Name = "__FIRAPP_DEFAULT",
                    Options = new AppOptions { AppId = "local", ProjectId = "local" },
                });
            }
        }

        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        // Nothing is ever missing, so there is nothing to fix.
        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
