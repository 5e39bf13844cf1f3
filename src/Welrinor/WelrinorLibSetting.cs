/*
 * Which store build this is. This build is the Google Play one, so every Amazon check is false.
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor library settings.
	/// </summary>
	public static class WelrinorLibSetting
	{
		public static bool IsAmazon()
		{
			return false;
		}

		public static bool IsAmazonUnderground()
		{
			return false;
		}

		/// <summary>
		/// Whether the running device is an Amazon store install.
		/// </summary>
		public static bool IsAmazonRuntime()
		{
			return false;
		}

		public static bool IsAmazonUndergroundRuntime()
		{
			return false;
		}
	}
}
