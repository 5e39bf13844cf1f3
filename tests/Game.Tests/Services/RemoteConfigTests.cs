using System.Text.RegularExpressions;
using UnityEngine.Host;
using ValbeNex;
using Xunit;

namespace Services;

/// <summary>Job 53: remote config is fetched at the start and fetched again only after 8 hours.</summary>
public class RemoteConfigTests : Social.SocialTest
{
	[Fact]
	public void ConfigIsFetchedAtStartAndNotAgainOnAQuickResume()
	{
		int updates = 0;
		ValbeNexConfigManager.ConfigUpdated += () => updates++;
		Boot();
		Assert.True(Until(() => updates > 0));

		Engine.Pause(true);
		Engine.Pause(false);
		Run("wait 1");
		Assert.Single(Regex.Matches(Log, "Remote Config Fetching data"));
	}
}
