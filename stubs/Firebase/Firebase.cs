// Stand-in for the Firebase Unity SDK core (Firebase.FirebaseApp): dependency checks complete at once with DependencyStatus.Available.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available }

	public sealed class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
		public string Name => "[DEFAULT]";

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
		public static Task<DependencyStatus> CheckDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
	}
}
