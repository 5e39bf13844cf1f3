using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Slips
{
	/// <summary>Level buttons and map buttons.</summary>
	public class MapTests : GameTest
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
			Boot();
			LevelPlayerPrefs.SetUnlock(25);
			var button = Engine.CreateSceneObject<NeverlandButton>("NeverlandButton");
			Engine.Step();
			LevelSelectController.NeedShowPlayDialog = true;

			button.FireClick();

			Assert.False(LevelSelectController.NeedShowPlayDialog);
		}
	}
}
