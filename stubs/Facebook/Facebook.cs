// Stand-in for the Facebook SDK for Unity (Facebook.Unity): starts logged out (SPFacebook.Login signs in the local test profile; the login lasts
// across launches, its token kept in facebook-token in the data folder, until a logout); share, feed and app-request dialogs report success at once; graph calls answer from the local profile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IShareResult : IResult { string PostId { get; } }
	public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
	public interface IGraphResult : IResult { }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	internal class LocalResult : IShareResult, IAppRequestResult, IGraphResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; } = "{}";
		public string PostId { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
	}

	public class AccessToken
	{
		static AccessToken current;
		static string loadedFrom;

		// The token kept on this install, read again when the data folder changes (a new install, a new test).
		public static AccessToken CurrentAccessToken
		{
			get
			{
				string file = FB.TokenFile;
				if (file != loadedFrom) { loadedFrom = file; current = File.Exists(file) ? FB.LocalToken(File.ReadAllText(file)) : null; }
				return current;
			}
			internal set
			{
				current = value;
				if (value == null) File.Delete(FB.TokenFile); else File.WriteAllText(FB.TokenFile, value.TokenString);
			}
		}
		public string UserId { get; private set; }
		public string TokenString { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal AccessToken(string userId, string token, IEnumerable<string> permissions) { UserId = userId; TokenString = token; Permissions = permissions; }
	}

	public static class FB
	{
		static int lastId;

		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		internal static string LocalId(string profileId) => "fb-" + profileId;

		internal static string TokenFile => Path.Combine(UnityEngine.Application.persistentDataPath, "facebook-token");

		internal static AccessToken LocalToken(string token) =>
			new AccessToken(LocalId(ServiceTestProfile.PlayerId), token, new[] { "public_profile", "email", "user_friends", "publish_actions" });

		internal static void SignInLocal() { AccessToken.CurrentAccessToken = LocalToken("local-token-" + Guid.NewGuid().ToString("N")); }

		internal static void SignOutLocal() { AccessToken.CurrentAccessToken = null; }

		// Whose token this is (as Facebook answers a service checking it), or null for one it did not issue.
		internal static string TokenOwner(string token) => IsLoggedIn && AccessToken.CurrentAccessToken.TokenString == token ? AccessToken.CurrentAccessToken.UserId : null;

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			UnityEngine.Debug.Log("FB.ShareLink: " + contentURL + " " + contentTitle);
			callback?.Invoke(new LocalResult { PostId = "local-post-" + ++lastId });
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			UnityEngine.Debug.Log("FB.FeedShare to " + toId + ": " + linkCaption);
			callback?.Invoke(new LocalResult { PostId = "local-post-" + ++lastId });
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			var recipients = to == null ? new List<string>() : to.ToList();
			UnityEngine.Debug.Log("FB.AppRequest to " + recipients.Count + " friends: " + message);
			callback?.Invoke(new LocalResult { RequestID = "local-request-" + ++lastId, To = recipients });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			var result = new LocalResult();
			if (!IsLoggedIn) result.Error = "Not logged in";
			else if (query.TrimStart('/').StartsWith("me"))
				result.RawResult = "{\"id\":\"" + AccessToken.CurrentAccessToken.UserId + "\",\"name\":\"" + ServiceTestProfile.PlayerName + "\"}";
			else result.RawResult = "{\"data\":[]}";
			callback?.Invoke(result);
		}
	}
}
