using System;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

/// <summary>The plumbing every job stands on: singletons, saved prefs and the interval updater.</summary>
public class FoundationTests : GameTest
{
	[Fact]
	public void SingletonMakesOneInstanceAndDestroysASecond()
	{
		var first = WelrinorSingleton<WelrinorTween>.Instance;
		Assert.Same(first, WelrinorSingleton<WelrinorTween>.Instance);

		var second = new GameObject("copy").AddComponent<WelrinorTween>();
		Engine.Step();
		Assert.True(second == null);
		Assert.Same(first, WelrinorSingleton<WelrinorTween>.Instance);
	}

	[Fact]
	public void PlayerPrefsDateLastsAfterARestart()
	{
		var when = new DateTime(2026, 12, 18, 10, 30, 0);
		WelrinorPlayerPrefs.SetDate("test.date", when);
		Engine.Step();
		Engine.Reset();

		Assert.Equal(when, WelrinorPlayerPrefs.GetDate("test.date"));
		Assert.Equal(DateTime.MinValue, WelrinorPlayerPrefs.GetDate("never.set"));
	}

	class Counter : IUpdate
	{
		public int Calls;
		public void WelrinorUpdate() => Calls++;
	}

	[Fact]
	public void UpdaterCallsRegisteredItemsUntilDeregistered()
	{
		var counter = new Counter();
		int? id = WelrinorUpdateManager.Register(counter, 0f, false);
		Engine.Run(0.5f);
		Assert.InRange(counter.Calls, 25, 31);

		id = WelrinorUpdateManager.DeRegister(id);
		int calls = counter.Calls;
		Engine.Run(0.5f);
		Assert.Null(id);
		Assert.Equal(calls, counter.Calls);
	}
}
