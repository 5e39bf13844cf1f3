using System;
using System.IO;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Meta;

public class ZProbe : GameTest
{
	void P(string name, Action a)
	{
		try { a(); } catch (Exception e) { File.AppendAllText("/tmp/meta-probe.txt", name + " EXC " + e + "\n"); }
	}
	void W(string s) => File.AppendAllText("/tmp/meta-probe.txt", s + "\n");

	[Fact]
	public void Probe()
	{
		File.WriteAllText("/tmp/meta-probe.txt", "");
		P("boot", () => { Boot(); W(Run("wait 3", "show")); });
		P("quest", () => { var q = WelrinorQuestManager.Instance.ActiveQuest; W("quest " + q); });
		P("crown", () => W("crown live " + CrownRushManager.Instance.IsCrownRushLive() + " avail " + CrownRushManager.Instance.IsCrownRushAvailable));
		P("nl", () => W("tickets " + NItemManager.Ticket + " " + NeverlandManager.Instance.GetRemainingTime()));
		P("unlock", () => W("max " + UnlockManager.Instance.MaxLevelUnlocked));
		P("ach", () => W("ach " + WelrinorMapAchievementManager.Instance.IsAchievementLevel(20)));
		P("settings", () => W(Run("call PopupCanvas.Show SETTING", "wait 1", "call SettingToggle.SetMusicEnable false", "prefs")));
		P("coins", () => W(Run("call CoinManager.Add 5", "call CoinManager.CheckCoins 3")));
		P("nlstart", () => W(Run("call NeverlandManager.StartNeverland false", "wait 5")));
		W("LOG:\n" + Log);
	}
}
