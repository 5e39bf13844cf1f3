using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace UI;

/// <summary>The tween and anti-cheat prefs libraries as the gem wallet uses them (job 17).</summary>
public class LibraryTests : GameTest
{
	[Fact]
	public void GiftedGemsFlyInOverGameTime()
	{
		LevelPlayerPrefs.SetMaxUnlockedLevel(2);
		Boot();
		Run("wait 3", "click Play", "wait 5");

		GiftManager.Instance.AddGems(10, ReasonLabel.Testing, new Vector3(0f, -5f, 0f));
		Run("wait 1");
		var gem = Object.FindObjectOfType<MoveMe>();
		float far = Vector3.Distance(gem.transform.position, gem.destination.position);
		Run("wait 0.2");
		Assert.True(Vector3.Distance(gem.transform.position, gem.destination.position) < far);
		Assert.Equal(0, ItemManager.Gems);

		Run("wait 1");
		Assert.True(gem == null);
		Assert.Equal(10, ItemManager.Gems);
	}
}
