/*
 * Handles the Android write-external-storage permission for photo sharing. It records in prefs
 * that a request was made, asks through PermissionsManager, and runs a stored callback when the
 * request completes. As shown, HasExtPermission and CanPromptForExtPermission both return false,
 * so RequestExtPermForPhoto runs the callback at once.
 */
using UnityEngine;
using Welrinor;
using System;

using SA.Common.Pattern;
using SA.Android.Manifest;

public class WelrinorPermissionRequester : WelrinorSingleton<WelrinorPermissionRequester> {

	public const string EXT_PROMPT_TIME_PERF = "EXT_PROMPT_TIME_PERF";
	const int EXT_PROMPT_GAP_PERF = 168;

	const string EXT_PERMISSION_REQUESTED_KEY = "WelrinorPermissionRequester.EXT_PERMISSION_REQUESTED_KEY";
	const string EXT_PERMISSION_PHONE_SETTING_KEY = "WelrinorPermissionRequester.EXT_PERMISSION_PHONE_SETTING_KEY";


	Action photoShareCallback;



	public bool HasExtPermission() {
		return false;
	}


	void RedirectToAppSetting() {
		AndroidNativeUtility.OpenSettingsPage ("android.settings.APPLICATION_DETAILS_SETTINGS");
	}




	/// <summary>
	/// Android reports no need to show a rationale both before the first request and after the user
	/// chose never to be asked again. The stored request flag tells these two cases apart.
	/// </summary>
	bool HasDeclinedExtPermForever() {
		return WelrinorPlayerPrefs.GetBool (WelrinorPermissionRequester.EXT_PERMISSION_REQUESTED_KEY) && 
			!PermissionsManager.ShouldShowRequestPermission (AN_Permission.WRITE_EXTERNAL_STORAGE);
	}

	bool HasShownOpenAppSettingPrompt () {
		return (WelrinorPlayerPrefs.GetBool (WelrinorPermissionRequester.EXT_PERMISSION_PHONE_SETTING_KEY));
	}



	public bool CanPromptForExtPermission(bool photoShareMode) {
		return false;
	}

	public void RequestExtPermForPerf () {
	}

	void RequestExtPermission () {
		WelrinorPlayerPrefs.SetBool(EXT_PERMISSION_REQUESTED_KEY, true);
		PermissionsManager.Instance.RequestPermissions(AN_Permission.WRITE_EXTERNAL_STORAGE);
	}

	public void RequestExtPermForPhoto (Action onCallback) {
		photoShareCallback = onCallback;
		if (HasExtPermission () || !CanPromptForExtPermission (true)) {
			CallbackForPhoto ();
		}
	}

	void OnYes() {
		bool declinedForever = HasDeclinedExtPermForever();

		if (declinedForever) {
			RedirectToAppSetting();
		} else {
			// Removing the handler before adding it keeps it from being registered twice if OnYes
			// runs again before the request completes.
			PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
			PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
			RequestExtPermission();
		}
	}
	
	void HandleActionPermissionsRequestCompleted (AN_GrantPermissionsResult res)
	{
		// The handler unsubscribes itself, so each request triggers the photo callback only once.
		PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
		CallbackForPhoto ();
	}

	void CallbackForPhoto () {
		if (photoShareCallback != null)
			photoShareCallback();
	}
}
