// Stand-in for Facebook Audience Network's AudienceNetwork.AdSettings: test device ids are written to the log.
namespace AudienceNetwork
{
	public static class AdSettings
	{
		public static void AddTestDevice(string deviceID) { UnityEngine.Debug.Log("AudienceNetwork: test device " + deviceID); }
	}
}
