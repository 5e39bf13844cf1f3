using System;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Slips
{
	/// <summary>The downloaded-image cache that is cleaned every 15 days.</summary>
	public class ImageCacheTests : GameTest
	{
		[Fact]
		public void TheFirstStartRecordsWhenTheCacheWasCleaned()
		{
			var images = DownloadImage.Instance;
			Engine.Step();

			Assert.NotEqual(DateTime.MinValue, WelrinorPlayerPrefs.GetDate("LastClean", DateTime.MinValue));
		}
	}
}
