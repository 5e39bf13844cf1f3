using System.Linq;
using UnityEngine;
using Xunit;

namespace Slips
{
	/// <summary>Level buttons and map buttons.</summary>
	public class MapTests : Flow.FlowTest
	{
		[Fact]
		public void OnlyLevelsThatUnlockSomethingAreDrawnAsPowerLevels()
		{
			Boot();
			Run("wait 3", "scene 3", "wait 3");
			string power = SpriteLoader.Instance.effects.PowerMapButton.name;
			var buttons = Object.FindObjectsOfType<SelectLevel>();
			bool Drawn(int level) => buttons.Single(b => b.ID == level).GetComponentsInChildren<Transform>(true).Any(t => t.name.StartsWith(power));

			Assert.False(Drawn(5));
			Assert.True(Drawn(7));
		}

		[Fact]
		public void ANeverlandClickStopsTheAutomaticPlayDialog()
		{
			// Level 25 won, the map opens the next level's play dialog once the player's icon has moved on; Neverland is clicked before.
			StartGame(25);
			Run("click Play", "wait 3", "call LevelSelectController.ShowPlayDialog 25", "wait 1", "click PlayGame", "wait 3");
			CloseLevelHelp();
			WinWithOneShot();
			Run("click NextLevel", "wait 1", "click NeverlandButton", "wait 2");
			Assert.Contains("playBtnObj", Run("show"));

			Run("click closeButton", "wait 5");
			Assert.False(Object.FindObjectOfType<LevelSelectController>().preLevelPopup.gameObject.activeInHierarchy);
		}
	}
}
