using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;
using Xunit.Abstractions;

public class UIScratchTests : GameTest
{
	readonly ITestOutputHelper o;
	public UIScratchTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void ProbeSpin()
	{
		try {
		LevelPlayerPrefs.SetMaxUnlockedLevel(20);
		Boot();
		Engine.CreateSceneObject<GiftUI>("GiftUI");
		var b = Engine.CreateSceneObject<SpinWheelButton>("SpinWheelButton");
		int from = Log.Length;
		o.WriteLine("spins0 " + ItemManager.Spins);
		o.WriteLine(Run("click SpinWheelButton", "wait 1"));
		o.WriteLine(string.Join("\n", Log.Split('\n').Where(l => l.Contains("pin"))));
		foreach (var x in Resources.FindObjectsOfTypeAll<SpinWheelUI>()) o.WriteLine("found " + x.name + " " + x.gameObject.activeInHierarchy);
		ItemManager.Instance.AddGems(100, ReasonLabel.Testing);
		o.WriteLine(Run("call SpinWheelUI.BuySpinClicked", "wait 1"));
		o.WriteLine("gems " + ItemManager.Gems + " spins " + ItemManager.Spins);
		o.WriteLine(Run("click wheel", "wait 6"));
		o.WriteLine("gems " + ItemManager.Gems + " spins " + ItemManager.Spins + " angle " + UnityEngine.Object.FindObjectOfType<LuckyWheel>().transform.localEulerAngles.z);
		o.WriteLine(Run("click wheel", "wait 6"));
		o.WriteLine(Run("show"));
		}
		catch (Exception e) { o.WriteLine("EXC " + e); }
		System.IO.File.WriteAllText("/tmp/tests-ui-log.txt", Log);
	}
}
