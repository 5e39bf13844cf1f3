// Stand-in for the Cognito identity pool's records: each provider login ("provider|user") is linked to one identity, the first that signed in with it.
namespace ServerStandIn
{
	public static partial class GameServer
	{
		// The identity linked to the login; a login seen for the first time is linked to the caller's identity.
		public static string CognitoIdentity(string login, string identityId)
		{
			if (!Store.Identities.TryGetValue(login, out string linked))
				Store.Identities[login] = linked = identityId;
			Answer(null);
			return linked;
		}
	}
}
