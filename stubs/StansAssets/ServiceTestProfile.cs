// Stand-in data for the service SDKs (not an SDK type): the local test profile that a sign-in through a stand-in signs in.
// The environment variable GAME_PROFILE picks it (default local-player-1): the four local-player-N are friends of each other,
// a profile of another name has no friends.
using System;
using System.Collections.Generic;
using System.Linq;

internal static class ServiceTestProfile
{
	static readonly string[] Ids = { "local-player-1", "local-player-2", "local-player-3", "local-player-4" };
	static readonly string[] Names = { "Local Player", "Local Friend Ann", "Local Friend Bo", "Local Friend Cy" };

	internal static string PlayerId => Environment.GetEnvironmentVariable("GAME_PROFILE") is string p && p != "" ? p : Ids[0];
	internal static string PlayerName => FriendName(PlayerId) ?? PlayerId;
	internal static string Email => PlayerId + "@localhost";
	internal static string[] FriendIds => Ids.Contains(PlayerId) ? Ids.Where(id => id != PlayerId).ToArray() : new string[0];
	internal static string[] FriendNames => FriendIds.Select(FriendName).ToArray();

	internal static string FriendName(string id)
	{
		int i = Array.IndexOf(Ids, id);
		return i < 0 ? null : Names[i];
	}

	internal static List<string> Friends() => new List<string>(FriendIds);
}
