/// <summary>
/// Spine animation names of the bird, the player character and the enemies.
/// </summary>
public class AnimName
{
	public static class BirdAnimation
	{
		public static string Walk = "Walk";
	}

	public static class PlayerAnimation
	{
		public static string[] Idle = { "Idle", "Idle_2" };
		public static string[] Win = { "Win", "Win_2" };
	}

	/// <summary>
	/// Names shared by every enemy; an empty Die_Ctd means no loop after dying.
	/// </summary>
	public class EnemyAnimation
	{
		public string Entry = "Entry";
		public string Idle = "Idle";
		public string Hit = "Hit";
		public string Die = "Die";
		public string Die_Ctd = string.Empty;
		public string Continue = "Continue";
		public string Happy = "Happy";
		public string Aim = "Aim";
		public string Bubble_Hit = "Bubble_Hit";
		public string Bubble_Miss = "Bubble_Miss";
	}

	public class BossAnimation : EnemyAnimation
	{
		public BossAnimation()
		{
			Die_Ctd = "Die_Ctd";
		}
	}

	public class MiniBossAnimation : EnemyAnimation
	{
		public MiniBossAnimation()
		{
			Die_Ctd = "Die_Ctd";
		}
	}

	public class MinionAnimation : EnemyAnimation
	{
		public MinionAnimation()
		{
			Entry = "Walk";
		}
	}
}
