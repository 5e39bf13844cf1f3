// Stand-in data for the service SDKs (not an SDK type): the local test profile that a sign-in through a stand-in signs in.
using System.Collections.Generic;

internal static class ServiceTestProfile
{
	internal const string PlayerId = "local-player-1", PlayerName = "Local Player", Email = "local-player-1@localhost";
	internal static readonly string[] FriendIds = { "local-player-2", "local-player-3", "local-player-4" };
	internal static readonly string[] FriendNames = { "Local Friend Ann", "Local Friend Bo", "Local Friend Cy" };

	internal static string FriendName(string id)
	{
		int i = System.Array.IndexOf(FriendIds, id);
		return i < 0 ? null : FriendNames[i];
	}

	internal static List<string> Friends() => new List<string>(FriendIds);
}
