/*
 * Inspector-driven check of the skill profiler in reverse. After Awake loads level data and
 * initializes the profiler, Update logs how many balls the profiler gives a level for the chosen
 * skill, only in frames where level or skill changed.
 */
using UnityEngine;
using Led.ThreadHelpers;

namespace Welrinor
{
	public class TestWelrinorSkillProfilerSkill : MonoBehaviour {
		
		private int preLevel;
	
		public int level = 1;

		public int skill = 0;
		
		private string preToAddlog = string.Empty;
		
		private int preSkill;

		private string prelog;
	
		void Awake()
		{
			GlobalData.LoadLevelData();
			WelrinorSingleton<WelrinorSkillProfiler>.Instance.Initialize();
		}

		void Update()
		{
			if(level == 0)
			{
				return;
			}
		
			// The clamped value is written back to the field, so 15 typed in the Inspector becomes
			// 10 and is logged as 10.
			skill = Mathf.Clamp(skill, -10, 10);
		
			string log = "[" + level + "]: " + "Avg: "+ GlobalData.LevelConfigDataMap[level].AverageBalls + " Orig:"+ GlobalData.LevelConfigDataMap[level].Balls;
	
			if(preLevel != level || skill != this.preSkill) //prevent calculation every frame
			{
				string toAddlog = log + " , Skill: "+ skill + " , BallsToAdd = " + WelrinorSingleton<WelrinorSkillProfiler>.Instance.GetBallsForSkill(skill, GlobalData.LevelConfigDataMap[level].AverageBalls, GlobalData.LevelConfigDataMap[level].Balls);
				Debug.LogWarning(toAddlog);
			}
	
			this.preLevel = level;
			this.preSkill = skill;
		}
	}
}
