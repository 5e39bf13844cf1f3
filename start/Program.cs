// The host program: plays Unity's part. It registers the game's scenes, loads build index 0, runs frames
// and reads typed commands from standard input, one a line (see README.md).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost.Boot();
		string line;
		while (!GameHost.Quitting && (line = Console.ReadLine()) != null)
		{
			GameHost.Execute(line, Console.Out);
		}
		GameHost.Execute("quit", Console.Out);
		return 0;
	}
}
