// Stand-in for Firebase Dynamic Links (Firebase.DynamicLinks): a short link is made locally from the components (domain plus a hash of the long link); a link the player follows comes from the host (Follow).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Firebase.DynamicLinks
{
	public enum DynamicLinkPathLength { Default, Short }

	public class IOSParameters
	{
		public string BundleId { get; set; }
		public string AppStoreId { get; set; }
		public string IPadBundleId { get; set; }
		public IOSParameters(string bundleId) { BundleId = bundleId; }
	}

	public class AndroidParameters
	{
		public string PackageName { get; set; }
		public AndroidParameters(string packageName) { PackageName = packageName; }
	}

	public class DynamicLinkComponents
	{
		public Uri Link { get; set; }
		public string DomainUriPrefix { get; set; }
		public IOSParameters IOSParameters { get; set; }
		public AndroidParameters AndroidParameters { get; set; }
		public DynamicLinkComponents(Uri link, string domainUriPrefix) { Link = link; DomainUriPrefix = domainUriPrefix; }
	}

	public class DynamicLinkOptions
	{
		public DynamicLinkPathLength PathLength { get; set; }
	}

	public class ShortDynamicLink
	{
		public Uri Url { get; internal set; }
	}

	public class ReceivedDynamicLink
	{
		public Uri Url { get; internal set; }
	}

	public sealed class ReceivedDynamicLinkEventArgs : EventArgs
	{
		public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; }
	}

	public static class DynamicLinks
	{
		public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

		// The host's side: the OS hands the running app a link the player followed.
		public static void Follow(string url) =>
			DynamicLinkReceived?.Invoke(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = new Uri(url) } });

		public static Task<ShortDynamicLink> GetShortLinkAsync(DynamicLinkComponents components, DynamicLinkOptions options)
		{
			string domain = components.DomainUriPrefix.Contains("://") ? components.DomainUriPrefix : "https://" + components.DomainUriPrefix;
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(components.Link?.ToString() ?? string.Empty));
			int length = options != null && options.PathLength == DynamicLinkPathLength.Short ? 4 : 17;
			string code = Convert.ToBase64String(hash).Replace("+", "").Replace("/", "").Replace("=", "").Substring(0, length);
			return Task.FromResult(new ShortDynamicLink { Url = new Uri(domain.TrimEnd('/') + "/" + code) });
		}
	}
}
