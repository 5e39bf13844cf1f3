/*
 * Forwards sharing, mail and text-message requests from C# to static methods of a Java class on
 * Android. The class handle is created on first use and then cached. Every public method passes
 * its arguments straight to the Java method of the same name, so the argument order must match the
 * Java signatures.
 */
using UnityEngine;

public class WelrinorSocialSharingAndroid {
	//Name of the calling Java class
	private const string CLASS_NAME = "com.welrinor.socialshare.SocialShareManager";
	
	/// <summary>
	/// Null until GetPluginClass first runs; every call after that reuses this handle.
	/// </summary>
	private static AndroidJavaClass pluginClass =null;
	
	//Creates a connetions 
	private static AndroidJavaClass GetPluginClass()
	{
		if (pluginClass == null)
		{
			pluginClass = new AndroidJavaClass(CLASS_NAME);
		}
		return pluginClass;
	}

	//Displays the popup menu with the sharing options
	public static void StartShareIntent(string caption, string message, string subject,string filters)
	{
		if (GetPluginClass() != null)
			GetPluginClass().CallStatic("StartShareIntent", caption, message, subject, filters);
	}
	
	public static void StartShareIntentMedia(string caption, string message, string subject, string base64Image, string filters)
	{
		if (GetPluginClass() !=null)
			GetPluginClass().CallStatic("StartShareIntentMedia",caption,message,subject,base64Image,filters);
	}

	public static void SendMail(string subject,string message,string recipients,string caption="")
	{
		// The Java method takes caption first, so the C# parameters are reordered here; caption
		// defaults to empty.
		if (GetPluginClass() !=null)
			GetPluginClass().CallStatic("SendMail",caption,message,subject,recipients);
	}

	public static void SendMailWithImage(string caption, string message, string subject,string recipients,string base64Image)
	{
		if (GetPluginClass() !=null)
			GetPluginClass().CallStatic("SendMailWithImage",caption,message,subject,recipients,base64Image);
	}
	//Shortcuts
	public static void PostInstagramImage(string caption, string base64Image)
	{
		// Message and subject are left empty, and a package name is passed as the filter so the
		// share goes to that one app.
		StartShareIntentMedia(caption, string.Empty, string.Empty, base64Image, "com.instagram.android");
	}


	public static void SendTextMessage(string message, string recipient)
	{
		if (GetPluginClass() !=null)
			GetPluginClass().CallStatic("SendTextMessage",message,recipient);
	}
	
}
