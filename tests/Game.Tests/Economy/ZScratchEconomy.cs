using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Welrinor;
using UnityEngine;
using UnityEngine.Host;
namespace Economy;
public class ZScratchEconomy : Flow.FlowTest
{
	readonly ITestOutputHelper o;
	public ZScratchEconomy(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Probe()
	{
		StartGame(30);
		GlobalData.SetCurrentLevel(30);
		Run("scene 4", "wait 3");
		var game = GameplayController.Instance;
		game._bubbleBoard.Load("1 2 0 0 0 0 0 0 0 0");
		for (int k = 0; k < 4; k++)
		{
			game.remainBubbleShoot = 1;
			game.ConvertToBoostBubble(1);
			var p = game._bubbleBoard.CellToWorld(0, 9);
			int from = Log.Length;
			Run($"call GameplayController.ShootAt {p.x} {p.y}", "wait 2");
			var cont = UnityEngine.Object.FindObjectOfType<ContinueUI>();
			var ad = cont.transform.GetComponentsInChildren<Transform>(true).First(t => t.name == "rewardedAd").gameObject;
			o.WriteLine("ended " + game.gameEnded + " count " + game.ContinueCount + " ad " + ad.activeInHierarchy + " hasvideo " + AdvManager.Instance.HasRewardedVideo(false));
			Run("call ContinueUI.RewardedVideoPressed", "wait 1");
			o.WriteLine("balls " + game.remainBubbleShoot + " ended " + game.gameEnded);
		}
	}
}
