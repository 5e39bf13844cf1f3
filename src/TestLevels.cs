/*
 * Debug tool that survives scene loads and edits saved level progress. Awake can wipe saved data
 * and publishes the rigged flag; Start unlocks levels after a short delay, can lock all levels at
 * once, and subscribes to scene loads so that, once, the scene at build index 3 jumps straight
 * into gotoLevel. OnGUI draws either a small "^" button or a centered tester window whose buttons
 * unlock, lock or complete levels, add gems, wipe data and drive quests, notifications and time
 * offset.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestLevels : MonoBehaviour
{
	/// <summary>
	/// Static copy of test_rigged, set in Awake, readable without a reference to this component.
	/// </summary>
	public static bool TEST_RIGGED;

	public static TestLevels Instance = null;

	public bool unlock;

	public int unlockTill;

	public bool lockAll;

	public bool freshStart;

	public bool test_rigged;

	public int gotoLevel;

	private bool gotoCompleted;

	private bool showDebugControls;

	private Vector2 scrollPosition;

	public float avgBallsMultiplier = 1f;

	public int forcedBubbleCount = 35;

	/// <summary>
	/// The text field contents live in these fields because GUILayout.TextField returns the edited
	/// string each frame and keeps no state of its own.
	/// </summary>
	private string levels = "0";

	private string coins = "0";

	private string cLevel = "0";

	private void Awake()
	{
		Instance = this;
		Object.DontDestroyOnLoad(this);
		if (freshStart)
		{
			PlayerPrefs.DeleteAll();
			WelrinorSingleton<Welrinor.DownloadImage>.Instance.Clear();
		}
		TEST_RIGGED = test_rigged;
	}

	private void Start()
	{
		if (unlock || gotoLevel > 0)
		{
			// The unlock waits 0.2 s through LeanTween, with gotoLevel taking precedence over
			// unlockTill; LockAllLevels below runs at once, so with both set the levels are locked
			// first and unlocked after the delay.
			LeanTween.delayedCall(0.2f, delegate
			{
				if (gotoLevel > 0)
				{
					UnlockAllLevels(gotoLevel);
				}
				else
				{
					UnlockAllLevels(unlockTill);
				}
			});
		}
		if (lockAll)
		{
			LockAllLevels();
		}
		// Removing first keeps the handler from being registered twice.
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Runs once per session, only for build index 3 and a target from 1 to 6000.
		if (!gotoCompleted && scene.buildIndex == 3 && gotoLevel > 0 && gotoLevel <= 6000)
		{
			gotoCompleted = true;
			LevelSelectController.LastVisit = gotoLevel;
			UnlockAllLevels(gotoLevel);
			LevelSelectController levelSelectController = Object.FindObjectOfType<LevelSelectController>();
			if (levelSelectController != null)
			{
				LevelSelectController.QueuedLevel = gotoLevel;
				levelSelectController.preLevelPopup.PlayGame();
			}
		}
	}

	private void UnlockAllLevels(int max = 6000)
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		Debug.Log("Editor: UnlockAllLevels");
		// Walks from max down to 0 inclusive, giving every level score 100; levels with config
		// data are also reported to the skill profiler with ceil(AverageBalls ×
		// avgBallsMultiplier) balls, e.g. 12.3 × 1 reports 13.
		for (int num = max; num >= 0; num--)
		{
			LevelPlayerPrefs.SetUnlock(num);
			LevelPlayerPrefs.SetScore(num, 100);
			if (GlobalData.LevelConfigDataMap.ContainsKey(num))
			{
				WelrinorSingleton<WelrinorSkillProfiler>.Instance.ReportLevelCompleted(num, Mathf.CeilToInt(GlobalData.LevelConfigDataMap[num].AverageBalls * avgBallsMultiplier));
			}
		}
		Debug.Log("Editor: " + WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked + " : Done : " + (Time.realtimeSinceStartup - realtimeSinceStartup));
	}

	private void Unlock(int num)
	{
		// The top is clamped to 6000: MaxLevelUnlocked 10 and num 5 give 15, while 5998 and 5 give
		// 6000. The lower limit is reread from UnlockManager on every pass.
		int num2 = Mathf.Min(6000, WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked + num);
		for (int i = num2; i >= WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked; i--)
		{
			LevelPlayerPrefs.SetUnlock(i);
			LevelPlayerPrefs.SetScore(i, 100);
			if (GlobalData.LevelConfigDataMap.ContainsKey(i))
			{
				WelrinorSingleton<WelrinorSkillProfiler>.Instance.ReportLevelCompleted(i, Mathf.CeilToInt(GlobalData.LevelConfigDataMap[i].AverageBalls * avgBallsMultiplier));
			}
		}
	}

	private void Lock(int num)
	{
		int num2 = Mathf.Max(1, WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked - num);
		for (int i = num2; i <= WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked; i++)
		{
			LevelPlayerPrefs.DeleteUnlock(i);
			LevelPlayerPrefs.DeleteScore(i);
		}
	}

	private void LockAllLevels(int max = 6000)
	{
		// Inclusive of both 0 and max, so the default clears 6001 unlock and score entries.
		for (int i = 0; i <= max; i++)
		{
			LevelPlayerPrefs.DeleteUnlock(i);
			LevelPlayerPrefs.DeleteScore(i);
		}
	}

	private void OnGUI()
	{
		// The window is 90% of the screen width by 30% of its height, centered with integer math;
		// while hidden, a "^" button an eighth of the width wide sits at the right edge.
		int num = Mathf.RoundToInt(Screen.width * 0.9f);
		int num2 = Mathf.RoundToInt(Screen.height * 0.3f);
		if (showDebugControls)
		{
			GUI.Window(0, new Rect(Screen.width / 2 - num / 2, Screen.height / 2 - num2 / 2, num, num2), TesterToolWindow, "Tester Tool");
		}
		else if (GUI.Button(new Rect(Screen.width - Screen.width / 8, Screen.height / 2 - num2 / 36, Screen.width / 8, Screen.height / 15), "^"))
		{
			showDebugControls = true;
		}
	}

	private void TesterToolWindow(int windowId)
	{
		int num = Mathf.RoundToInt(Screen.width / 8);
		int num2 = Mathf.RoundToInt(Screen.height / 16);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Unlock All Level", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			UnlockAllLevels();
		}
		if (GUILayout.Button("Lock All Level", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			LockAllLevels();
		}
		GUILayout.BeginVertical(GUILayout.Width(num), GUILayout.Height(num2 * 3));
		levels = GUILayout.TextField(levels, GUILayout.Width(num), GUILayout.Height(num2));
		if (GUILayout.Button("Unlock Till", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			// A failed parse leaves 0. Everything is locked first, then Unlock(N - 1) covers N
			// levels from whatever MaxLevelUnlocked reports after the wipe, e.g. 20 unlocks that
			// level and the 19 above it.
			int result = 0;
			int.TryParse(levels, out result);
			LockAllLevels();
			Unlock(result - 1);
			WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(3);
		}
		if (GUILayout.Button("Unlock +", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			// Unlock(N) reaches N levels above the current maximum, covering N + 1 levels
			// including it.
			int result2 = 0;
			int.TryParse(levels, out result2);
			Unlock(result2);
			WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(3);
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical(GUILayout.Width(num), GUILayout.Height(num2 * 2));
		coins = GUILayout.TextField(coins, GUILayout.Width(num), GUILayout.Height(num2));
		if (GUILayout.Button("Add Coins", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			int result3 = 0;
			int.TryParse(coins, out result3);
			WelrinorSingleton<GiftManager>.Instance.AddGems(result3, ReasonLabel.Testing);
		}
		if (GUILayout.Button("Reset DATA", GUILayout.Width(num), GUILayout.Height(num2 / 2)))
		{
			PlayerPrefs.DeleteAll();
			ObscuredPrefs.DeleteAll();
		}
		if (GUILayout.Button("SPEED UP", GUILayout.Width(num), GUILayout.Height(num2 / 2)))
		{
			WelrinorSingleton<TimeScalor>.Instance.IstimeScalingEnable = !WelrinorSingleton<TimeScalor>.Instance.IstimeScalingEnable;
			// When scaling is switched off, the animation speed is put back to 1.
			if (!WelrinorSingleton<TimeScalor>.Instance.IstimeScalingEnable)
			{
				WelrinorSingleton<TimeScalor>.Instance.SetAnimationSpeed(1f);
			}
		}
		// The button is drawn before the HasInstance check so the layout stays the same on every
		// pass; the toggle runs only when a setting instance exists.
		if (GUILayout.Button("Switch Mode", GUILayout.Width(num), GUILayout.Height(num2 / 2)) && WelrinorSingleton<WelrinorSetting>.HasInstance)
		{
			WelrinorSingleton<WelrinorSetting>.Instance.userSetting.tapToShoot = !WelrinorSingleton<WelrinorSetting>.Instance.userSetting.tapToShoot;
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical(GUILayout.Width(num), GUILayout.Height(num2 * 2));
		cLevel = GUILayout.TextField(cLevel, GUILayout.Width(num), GUILayout.Height(num2));
		if (GUILayout.Button("Complete Level", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			// Gives level N a score of 20000 and unlocks N + 1. NewUnlockedLevel is capped at 6000
			// and NeedShowLevelsComplete is set only past the last level: N = 6000 gives 6000 and
			// true, N = 10 gives 11 and false.
			int result4 = 0;
			int.TryParse(cLevel, out result4);
			GlobalData.SetCurrentLevel(result4);
			LevelSelectController.LastVisit = result4;
			LevelPlayerPrefs.SetScore(result4, 20000);
			LevelPlayerPrefs.SetUnlock(result4 + 1);
			if (GlobalData.LevelConfigDataMap.ContainsKey(result4 + 1))
			{
				WelrinorSingleton<WelrinorSkillProfiler>.Instance.ReportLevelCompleted(result4 + 1, Mathf.CeilToInt(GlobalData.LevelConfigDataMap[result4 + 1].AverageBalls * avgBallsMultiplier));
			}
			LevelSelectController.NewUnlockedLevel = Mathf.Min(result4 + 1, 6000);
			LevelSelectController.NeedUpdateMoveSquirrelIcon = true;
			LevelSelectController.NewLevelRewardRecieved = false;
			LevelSelectController.NeedShowLevelsComplete = result4 + 1 > 6000;
			WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(3);
		}
		if (GUILayout.Button("Close", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			showDebugControls = false;
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		if (GUILayout.Button("RefresgQuest", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			WelrinorSingleton<WelrinorQuestManager>.Instance.RefreshQuest();
		}
		if (GUILayout.Button("Complete\nQuest", GUILayout.Width(num), GUILayout.Height(num2)) && WelrinorSingleton<WelrinorQuestManager>.HasInstance)
		{
			// Sets every active-quest task's counter to its end value.
			foreach (WelrinorQuestTask task in WelrinorSingleton<WelrinorQuestManager>.Instance.ActiveQuest.tasks)
			{
				task.counter = task.endCounter;
			}
		}
		if (GUILayout.Button("Test Schedule", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			WelrinorSingleton<LocalNotifications>.Instance.isTest = true;
			WelrinorSingleton<LocalNotifications>.Instance.Initialize();
			WelrinorSingleton<LocalNotifications>.Instance.ScheduleFullLife(5);
			WelrinorSingleton<LocalNotifications>.Instance.ScheduleSpinWheel(5);
		}
		if (GUILayout.Button("Updating time offset", GUILayout.Width(num), GUILayout.Height(num2)))
		{
			UnbiasedTime.Instance.UpdateTimeOffset();
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
}
