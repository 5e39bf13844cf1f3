// The scene list: what each build index holds, as the game's code says (see README.md).
using UnityEngine.Host;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, "Start", () => { });
	}
}
