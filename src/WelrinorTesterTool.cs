/*
 * Keeps a persisted tester flag that shows or hides a debug console. The flag is toggled by a
 * hidden sequence of language switches, and only while the downloaded config marks the device as a
 * tester. Start loads the flag before LInit creates the language list and subscribes to language
 * changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;

public class WelrinorTesterTool : WelrinorSingletonSafe<WelrinorTesterTool> {
	private const string PP_KEY_TESTER_STATUS = "WelrinorTesterTool.TesterStatus";
	[SerializeField] private GameObject debugConsole;
	private int testerStatus = 0;
	private List<string> languageOrder;

	public static Action TesterVerified = delegate { };

	public bool IsTester {
		// Requires both the saved flag and the current config flag.
		get { return testerStatus == 1 && WelrinorSingleton<ConfigDownloader>.Instance.config.IsTester; }
	}

	void Start () {
		Initialize ();
		LInit ();
	}

	public void Initialize () { 
		testerStatus = ObscuredPrefs.GetInt (PP_KEY_TESTER_STATUS, 0);
		if (testerStatus == 1) {
			OnTesterVerifcationSuccess ();
		}
	}

	protected override void Save () {
		base.Save ();
		ObscuredPrefs.SetInt (PP_KEY_TESTER_STATUS, testerStatus);
	}

	void OnLanguageChanged () {
		if (!WelrinorSingleton<ConfigDownloader>.HasInstance || WelrinorSingleton<ConfigDownloader>.Instance.config == null || !WelrinorSingleton<ConfigDownloader>.Instance.config.IsTester)
			return;

		// Switching to EN resets the sequence.
		if (WelrinorSingleton<TextStrings>.Instance.LanguageCode == "EN") {
			languageOrder.Clear ();
			return;
		}

		languageOrder.Add (WelrinorSingleton<TextStrings>.Instance.LanguageCode);
		int yo = languageOrder.Count;
		// The toggle fires when the last three codes are DE, AR, FR in that order. For [ES, DE,
		// AR, FR], yo starts at 4 and is decremented to check indexes 3, 2 and 1.
		if (yo >= 3 && languageOrder [--yo] == "FR" && languageOrder [--yo] == "AR" && languageOrder [--yo] == "DE") {
			TogglePlayerAsTester ();
			languageOrder.Clear ();
		}

		// Caps the history so it cannot grow without bound.
		if (languageOrder.Count > 25) {
			languageOrder.Clear ();
		}
	}

	public void TogglePlayerAsTester () {
		// Does nothing unless the config marks this device as a tester.
		if (WelrinorSingleton<ConfigDownloader>.Instance.config.IsTester) {
			if (testerStatus == 1) {
				testerStatus = 0;
				OnTesterVerifcationFailed ();
			} else {
				testerStatus = 1;
				OnTesterVerifcationSuccess ();
			}
		}
	}

	private void OnTesterVerifcationSuccess () {
		debugConsole.SetActive (true);
	}

	private void OnTesterVerifcationFailed () {
		debugConsole.SetActive (false);
	}

	private void LInit () {
		languageOrder = new List<string> ();
		TextStrings.LanguageChanged -= OnLanguageChanged;
		TextStrings.LanguageChanged += OnLanguageChanged;
	}
}
