using System;
using System.IO;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.SceneManagement;
using Welrinor;
using Xunit;

namespace Flow
{
	public class ZProbeFlow : GameTest
	{
		[Fact]
		public void Probe()
		{
			Boot();
			Run("wait 5");
			int a = Log.Length;
			var s = Run("click Play", "wait 5", "show");
			var gc = GameplayController.Instance;
			s += $"\nSCENE {SceneManager.GetActiveScene().buildIndex} started={gc?.gameStarted} balls={gc?.remainBubbleShoot} touchable={gc?.IsGameTouchable()}";
			gc._bubbleBoard.Load("1 1 0 0 0 0 0 0 0 0");
			gc.ConvertToBoostBubble(1);
			s += Run("call GameplayController.ShootAt 0.5 4", "wait 3", "show");
			s += $"\nended={gc.gameEnded} win={GameSceneController.Instance.WinMenu.activeSelf} score={LevelPlayerPrefs.GetScore(1)} max={LevelPlayerPrefs.GetMaxUnlockedLevel()}";
			File.WriteAllText("/tmp/tf-probe1.log", Log.Substring(a) + "\n=====\n" + s);
		}
	}
}
