using System;
using System.IO;
using UnityEngine.Host;
using Xunit;

namespace Social;

public class Scratch : SocialTest
{
	[Fact]
	public void Explore()
	{
		Boot();
		Run(File.ReadAllLines("/tmp/social-cmds.txt"));
		Console.WriteLine("GAMEID=[" + Welrinor.Dalmelix.Dalmelix.Instance.GameId + "]");
		typeof(AppVersionReader).GetMethod("FileDownloaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(AppVersionReader.Instance, new object[] { "GameId,Platform,MinimumVersion,LatestVersion\nFrozenPop,Android,1.0,1.1" });
		Console.WriteLine("UA=" + AppVersionReader.Instance.UpdateAvailable);
		File.WriteAllText("/tmp/social-log.txt", Log);
	}
}
