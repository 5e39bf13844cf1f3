using System;
using System.IO;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Meta;

public class ZProbe : MetaTest
{
	void W(string s) => File.AppendAllText("/tmp/meta-probe.txt", s + "\n");

	[Fact]
	public void Probe()
	{
		File.WriteAllText("/tmp/meta-probe.txt", "");
		StartGame(320);
		Run("wait 1");
		foreach (var c in new[] { "call ThemeUI.Show", "call ThemeUI.Next", "call ThemeUI.SelectClicked", "call ThemeUI.TabClicked DRAGON", "call ThemeUI.Next", "call ThemeUI.SelectClicked" })
			W(c + " => " + Run(c).Split('\n')[0] + " || idx " + typeof(ThemeUI).GetField("index", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).GetValue(ThemeUI.Instance) + " order " + string.Join(",", (System.Collections.Generic.List<CharacterTheme>)typeof(ThemeUI).GetField("characterOrder", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).GetValue(ThemeUI.Instance)) + " " + BubbleThemeManager.Instance.charTheme + " " + BubbleThemeManager.Instance.dragTheme);
	}
}
