// Stand-in for Unity's iOS device API (UnityEngine.iOS): the store review prompt is logged.
namespace UnityEngine.iOS
{
	public static class Device
	{
		public static void RequestStoreReview() => Debug.Log("iOS: store review requested");
	}
}
