/*
 * Keeps a persisted test flag: Start sends one analytics screen hit with a campaign source and
 * name, loads the saved flag, keeps the object across scenes and pushes the flag into
 * AppConfig.TEST.
 */
using Welrinor;
using UnityEngine;

public class TestButton : MonoBehaviour
{
	private bool isTest;

	private void Start()
	{
		SendCampaignHit();
		isTest = WelrinorPlayerPrefs.GetBool("test", isTest);
		Object.DontDestroyOnLoad(base.gameObject);
		Refresh();
	}

	private void SendCampaignHit()
	{
		SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.Screen);
		SA.Analytics.Google.Manager.Client.SetCampaignSource("source");
		SA.Analytics.Google.Manager.Client.SetCampaignName("campaign");
		SA.Analytics.Google.Manager.Client.Send();
	}

	private void UrlParamTest()
	{
		WelrinorStringLib.RandomizeDaily("http://myphoto.com?hello=1243&apple=bcd.com");
		WelrinorStringLib.RandomizeDaily("http://myphoto.com?hello&");
		WelrinorStringLib.RandomizeDaily("http://config.example/ref/configV2.txt");
	}

	private void Refresh()
	{
		AppConfig.TEST = isTest;
		WelrinorPlayerPrefs.SetBool("test", isTest);
	}

	private void UnlockAllLevels(int max = 6000)
	{
		for (int i = 0; i <= max; i++)
		{
			LevelPlayerPrefs.SetScore(i, 0);
			LevelPlayerPrefs.SetUnlock(i);
		}
	}

	private void OnGUI()
	{
		// The corner button shows the current mode; each press flips it, unlocks levels 0 to 6000
		// with score 0 and saves the new flag.
		if (GUI.Button(new Rect(10f, 10f, (float)Screen.width / 8f, (float)Screen.height / 16f), (!isTest) ? "REAL" : "TEST"))
		{
			isTest = !isTest;
			UnlockAllLevels();
			Refresh();
		}
	}
}
