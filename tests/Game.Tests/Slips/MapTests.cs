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
			string power = SpriteLoader.Instance.effects.PowerMapButton.name;

			var plain = Button(5);
			var bomb = Button(7);

			Assert.DoesNotContain(plain.GetComponentsInChildren<Transform>(true), t => t.name.StartsWith(power));
			Assert.Contains(bomb.GetComponentsInChildren<Transform>(true), t => t.name.StartsWith(power));
		}

		static SelectLevel Button(int level)
		{
			var button = Engine.CreateSceneObject<SelectLevel>("Level" + level);
			button.bgroundSprite.gameObject.AddComponent<Animation>();
			button.SetLevel(level);
			return button;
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
