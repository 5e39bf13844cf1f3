using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Slips
{
	/// <summary>The level's enemy and the in-level dialogs.</summary>
	public class GameplayTests : GameTest
	{
		[Fact]
		public void ADoubleBossLevelKeepsItsBoss()
		{
			UnlockManager.Instance.Initialize();
			BubbleThemeManager.Instance.Initialize();
			Engine.CreateSceneObject<GameplayAnimReporter>("GameplayAnimReporter");
			GlobalData.SetCurrentLevel(100);
			try
			{
				var root = new GameObject("Level");
				var player = new GameObject("Player").AddComponent<CharacterItemSpawner>();
				player.me = CharacterTheme.PlrCharacter_1;
				player.transform.SetParent(root.transform);
				foreach (var theme in new[] { EnemyTheme.Minion_First, EnemyTheme.DoubleBossOne, EnemyTheme.DoubleBossTwo })
				{
					var spawner = new GameObject(theme.ToString()).AddComponent<DragonItemSpawner>();
					spawner.me = theme;
					spawner.transform.SetParent(root.transform);
				}

				var manager = root.AddComponent<LevelCharacterManager>();

				Assert.Equal(EnemyTheme.DoubleBossOne, manager.selectedDragon.GetComponentInParent<DragonItemSpawner>().me);
			}
			finally
			{
				GlobalData.SetCurrentLevel(0);
			}
		}
	}
}
