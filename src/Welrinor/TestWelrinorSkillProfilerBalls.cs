/*
 * Inspector-driven check of the skill profiler. Awake loads level data and initializes the
 * profiler. Update then logs a level's average and original ball counts with the skill computed
 * from ballsUsed, but only in frames where level or ballsUsed changed.
 */
using UnityEngine;
using Led.ThreadHelpers;

namespace Welrinor
{
	public class TestWelrinorSkillProfilerBalls : MonoBehaviour {
		
		private int preLevel;
	
		public int level = 1;

		public int ballsUsed = 3;
		
		private string preToAddlog = string.Empty;
		
		private int preBallsUsed;

		private string prelog;
	
		void Awake()
		{
			GlobalData.LoadLevelData();
			WelrinorSingleton<WelrinorSkillProfiler>.Instance.Initialize();
		}

		void Update()
		{
			// Zero in either field pauses logging; any other level must be a key of
			// LevelConfigDataMap.
			if(ballsUsed == 0 || level == 0)
			{
				return;
			}
	
			string log = "[" + level + "]: " + "Avg: "+ GlobalData.LevelConfigDataMap[level].AverageBalls + " Orig:"+ GlobalData.LevelConfigDataMap[level].Balls;
	
			if(preLevel != level || ballsUsed != this.preBallsUsed) //prevent calculation every frame
			{
				string toAddlog = log + " , Used: "+ ballsUsed + " , Skill = " + WelrinorSingleton<WelrinorSkillProfiler>.Instance.CalculateSkill(level, ballsUsed, GlobalData.LevelConfigDataMap[level].AverageBalls);
				Debug.LogWarning(toAddlog);
			}
	
			this.preLevel = level;
			this.preBallsUsed = ballsUsed;
		}
	}
}
