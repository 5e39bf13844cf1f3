using System.Collections.Generic;
using Welrinor;

/// <summary>
/// Passes the level's moments on to every registered character (player, enemy).
/// </summary>
public class GameplayAnimReporter : WelrinorSingletonScene<GameplayAnimReporter>
{
	readonly List<IGameplayAnim> anims = new List<IGameplayAnim>();

	/// <summary>
	/// True while a running level is down to its last few balls.
	/// </summary>
	public bool IsTension
	{
		get
		{
			GameplayController controller = WelrinorSingletonScene<GameplayController>.Instance;
			return controller != null && controller.GameType != GameType.Infinte && !controller.gameEnded &&
				controller.remainBubbleShoot <= AppConfig.TENSION_BALLS;
		}
	}

	public void Add(IGameplayAnim anim)
	{
		if (anim != null && !anims.Contains(anim))
		{
			anims.Add(anim);
		}
	}

	public void Remove(IGameplayAnim anim)
	{
		anims.Remove(anim);
	}

	public void GameStarting()
	{
		ForAll(a => a.GameStarting());
	}

	public void Throw()
	{
		ForAll(a => a.Throw());
	}

	public void BirdLanded(bool final)
	{
		ForAll(a => a.BirdLanded(final));
	}

	public void Normal()
	{
		ForAll(a => a.Normal());
	}

	public void Win()
	{
		ForAll(a => a.Win());
	}

	public void WinOver()
	{
		ForAll(a => a.WinOver());
	}

	public void Lose()
	{
		ForAll(a => a.Lose());
	}

	public void Continue()
	{
		ForAll(a => a.Continue());
	}

	public void GameOver()
	{
		ForAll(a => a.GameOver());
	}

	public void Aim()
	{
		ForAll(a => a.Aim());
	}

	public void SpecialAnim(SpecialState specialState)
	{
		ForAll(a => a.Special(specialState));
	}

	/// <summary>
	/// Skips characters destroyed meanwhile (Unity's null rule).
	/// </summary>
	void ForAll(System.Action<IGameplayAnim> call)
	{
		foreach (IGameplayAnim anim in anims.ToArray())
		{
			UnityEngine.Object obj = anim as UnityEngine.Object;
			if (obj == null || obj)
			{
				call(anim);
			}
		}
	}
}
