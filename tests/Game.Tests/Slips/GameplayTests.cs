using Flow;
using UnityEngine;
using Xunit;

namespace Slips
{
	/// <summary>The level's enemy.</summary>
	public class GameplayTests : FlowTest
	{
		[Fact]
		public void ADoubleBossLevelKeepsItsBoss()
		{
			StartGame(100);
			GlobalData.SetCurrentLevel(100);
			Run("scene 4", "wait 3");
			var manager = Object.FindObjectOfType<LevelCharacterManager>();
			Assert.Equal(EnemyTheme.DoubleBossOne, manager.selectedDragon.GetComponentInParent<DragonItemSpawner>().me);
		}
	}
}
