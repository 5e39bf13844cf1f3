using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Meta;

public class ZScratchMeta : MetaTest
{
	[Fact]
	public void HelpWithContent()
	{
		StartGame();
		Run("wait 1");
		var sb = HelpScreenUI.Instance.content.manager.myScrollBar;
		sb.content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
		sb.content.SetParent(sb.transform, false);
		string output = Run("call HowToPlayHelp.Show", "call HelpScreenUI.Show Boost", "wait 1");
		Assert.False(output.Contains("[host]"), output);
	}

	[Fact]
	public void ThemeWithHolder()
	{
		StartGame(320);
		Run("wait 1");
		var f = typeof(ThemeUI).GetField("skeletonGraphicsAnim", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		var holder = new GameObject("characterHolder", typeof(TweenMe));
		holder.transform.SetParent(ThemeUI.Instance.transform, false);
		var sg = new GameObject("skeletonGraphicsAnim", typeof(Spine.Unity.SkeletonGraphic)).GetComponent<Spine.Unity.SkeletonGraphic>();
		sg.transform.SetParent(holder.transform, false);
		f.SetValue(ThemeUI.Instance, sg);
		string output = Run("call ThemeUI.Show", "wait 1", "call ThemeUI.Next", "call ThemeUI.Next", "call ThemeUI.SelectClicked", "call ThemeUI.TabClicked DRAGON", "call ThemeUI.Next", "call ThemeUI.SelectClicked", "wait 1");
		Assert.False(output.Contains("[host]"), output);
	}
}
