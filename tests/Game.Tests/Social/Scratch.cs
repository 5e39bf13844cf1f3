using System;
using System.IO;
using UnityEngine.Host;
using Xunit;

namespace Social;

public class Scratch : GameTest
{
	[Fact]
	public void Explore()
	{
		Boot();
		Engine.Run(5);
		var cmds = File.Exists("/tmp/social-cmds.txt") ? File.ReadAllLines("/tmp/social-cmds.txt") : new string[0];
		Run(cmds);
		File.WriteAllText("/tmp/social-log.txt", Log);
	}
}
