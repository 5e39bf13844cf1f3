using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Meta;

/// <summary>Jobs 46 and 43: settings saved in PlayerPrefs "WelrinorSetting"; the iOS recording setting.</summary>
public class SettingsTests : MetaTest
{
	static WelrinorSetting.UserSetting Setting => WelrinorSetting.Instance.userSetting;

	[Fact]
	public void MusicAndSoundSwitchedOffStayOffAfterARestart()
	{
		StartGame();
		string output = Run("wait 1", "call PopupCanvas.Show SETTING", "wait 1",
			"call SettingToggle.SetMusicEnable false", "call SettingToggle.SetSoundEnable false");
		Assert.False(output.Contains("[host]"), output);

		Restart();
		Run("wait 2");
		Assert.False(Setting.musicOn);
		Assert.False(Setting.soundOn);
		Assert.Contains("WelrinorSetting", Engine.PlayerPrefsEntries().Select(kv => kv.Key));
		Assert.DoesNotContain(BgMusicManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
	}

	[Fact]
	public void RecordingToggleIsHiddenOnAndroidButKeepsTheSetting()
	{
		StartGame();
		Run("wait 1");
		var toggle = Engine.CreateSceneObject<IosRecordingToggle>("IosRecordingToggle");
		Assert.False(toggle.gameObject.activeSelf);

		toggle.SetToggle(true);
		Restart();
		Assert.True(Setting.recordingOn);
	}
}
