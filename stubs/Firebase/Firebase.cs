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

namespace Firebase.Extensions
{
	// The SDK's main-thread continuation: game code runs on the host's main scheduler, which a plain continuation keeps.
	public static class TaskExtension
	{
		public static Task ContinueWithOnMainThread<T>(this Task<T> task, System.Action<Task<T>> continuation) => task.ContinueWith(continuation, TaskScheduler.Current);
		public static Task ContinueWithOnMainThread(this Task task, System.Action<Task> continuation) => task.ContinueWith(continuation, TaskScheduler.Current);
	}
}
