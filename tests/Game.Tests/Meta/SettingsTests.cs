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
		Run("wait 3");
		Assert.Contains(BgMusicManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.loop);
		string output = Run("click settingButton", "wait 1", "click MusicToggle", "click SoundToggle");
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
		string settings = Run("wait 1", "click settingButton", "wait 1", "show");
		Assert.DoesNotContain("IosRecordingToggle", settings);
		Assert.False(Setting.recordingOn);

		Run("click RecordingToggle", "wait 1");
		Restart();
		Assert.True(Setting.recordingOn);
	}
}
