using UnityEngine.Host;
using Xunit;

namespace Slips
{
	/// <summary>The chosen player and enemy themes.</summary>
	public class ThemeTests : GameTest
	{
		[Fact]
		public void TheChosenEnemyIsKeptAfterARestart()
		{
			UnlockManager.Instance.Initialize();
			BubbleThemeManager.Instance.Initialize();
			BubbleThemeManager.Instance.SetTheme(EnemyTheme.Minion_Second);
			Engine.Step();
			Engine.Reset();

			UnlockManager.Instance.Initialize();
			BubbleThemeManager.Instance.Initialize();

			Assert.Equal(EnemyTheme.Minion_Second, BubbleThemeManager.Instance.dragTheme);
		}
	}
}
