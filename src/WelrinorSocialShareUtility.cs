/*
 * Shares text, an image or a mail through the platform: on Android it hands on to the Java share
 * plugin (WelrinorSocialSharingAndroid); elsewhere there is no share sheet, so it only logs.
 */
using System;
using UnityEngine;

public static class WelrinorSocialShareUtility
{
	/// <summary>
	/// Opens the share sheet with text, and the image when one is given.
	/// </summary>
	public static void ShareMedia(string title, string text, Texture2D image = null)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			WelrinorLog.Info("Share (no share sheet on this platform): " + title + " : " + text);
			return;
		}

		if (image == null)
		{
			WelrinorSocialSharingAndroid.StartShareIntent(title, text, title, string.Empty);
		}
		else
		{
			WelrinorSocialSharingAndroid.StartShareIntentMedia(title, text, title, Convert.ToBase64String(image.EncodeToPNG()), string.Empty);
		}
	}

	/// <summary>
	/// Opens a mail to the given address.
	/// </summary>
	public static void SendMail(string subject, string body, string to)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			WelrinorLog.Info("Mail (no mail client on this platform) to " + to + " : " + subject);
			return;
		}

		WelrinorSocialSharingAndroid.SendMail(subject, body, to);
	}
}
