using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;
using Xunit;

namespace Startup
{
	/// <summary>The start-up (AppManager in scene 0) and the way from the menu through a level back to the map.</summary>
	public class StartupTests : GameTest
	{
		static int Scene => SceneManager.GetActiveScene().buildIndex;

		[Fact]
		public void BootInitialisesTheManagersAndReachesTheMenu()
		{
			Boot();
			Run("wait 3");

			Assert.Equal(2, Scene);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<HomeCanvas>());
			Assert.NotNull(WelrinorSetting.Instance.userSetting);
			Assert.True(GlobalData.LevelConfigDataMap.ContainsKey(1));
			Assert.True(LevelPlayerPrefs.GetUnlock(1));
			Assert.Equal(ItemManager.CapOfLife, ItemManager.Lifes);
			Assert.Equal(0, ItemManager.Gems);
			Assert.DoesNotContain("[Exception]", Log);
		}

		[Fact]
		public void AWonLevelUnlocksTheNextOneAndKeepsItAfterARestart()
		{
			UnityEngine.Random.InitState(1);
			Boot();
			Run("wait 3", "call HomeCanvas.Play", "wait 3");
			Assert.Equal(4, Scene);
			Assert.Equal(1, GlobalData.GetCurrentLevel());
			// The aim tutorial pauses play until its button closes it.
			Run("wait 3", "click button", "wait 1");

			var game = GameplayController.Instance;
			var won = GameSceneController.Instance.WinMenu;
			for (int shot = 0; shot < 100 && !won.activeInHierarchy; shot++)
			{
				if (game.gameEnded)
				{
					// Out of balls: a rewarded video gives more (the ad stand-in completes it).
					Run(game.remainBubbleShoot == 0 ? "call ContinueUI.RewardedVideoPressed" : "wait 1", "wait 1");
					continue;
				}
				// As a player would: bring the lowest bubble's colour into the cannon if the next bubble has it,
				// then aim at the lowest bubble of the loaded colour.
				var bubbles = game._bubbleBoard.getBubbleList().Where(b => b != null).OrderBy(b => b.transform.position.y).ToList();
				if (game._loadedBubble.originalId != bubbles[0].originalId) Tap(game.GetLoadedBubblePos() + new Vector3(-0.9f, -0.3f, 0f));
				Tap((bubbles.FirstOrDefault(b => b.originalId == game._loadedBubble.originalId) ?? bubbles[0]).transform.position);
				Run("wait 1");
			}
			Assert.True(won.activeInHierarchy, "level 1 was not won");
			Assert.True(LevelPlayerPrefs.GetUnlock(2));

			Run("click CloseWinMenu", "wait 5");
			Assert.Equal(3, Scene);
			Assert.DoesNotContain("[Exception]", Log);

			// A new run of the start with the same data folder finds level 2 open.
			Assert.Contains("LevelPlayerPrefs.GetUnlock -> True", Restart("call LevelPlayerPrefs.GetUnlock 2"));
		}

		// A finger down and up on the bubble at a world point (the next bubble swaps in; one above the cannon is shot at).
		void Tap(Vector3 world)
		{
			var s = Camera.main.WorldToScreenPoint(world);
			Run(FormattableString.Invariant($"touch {s.x} {s.y}"), FormattableString.Invariant($"release {s.x} {s.y}"));
		}

		// Runs the built start program as a new process on this test's data folder.
		static string Restart(params string[] commands)
		{
			var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Start.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
			};
			using var process = Process.Start(start);
			process.StandardInput.Write(string.Join("\n", commands.Prepend("wait 1")) + "\nquit\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}
}
