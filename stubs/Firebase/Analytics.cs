// Stand-in for Firebase Analytics (Firebase.Analytics): each event, user property and screen is written to the log.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string Name, Value;
		public Parameter(string name, string value) { Name = name; Value = value; }
		public Parameter(string name, long value) { Name = name; Value = value.ToString(CultureInfo.InvariantCulture); }
		public Parameter(string name, double value) { Name = name; Value = value.ToString(CultureInfo.InvariantCulture); }
	}

	public static class FirebaseAnalytics
	{
		public const string EventAppOpen = "app_open", EventLogin = "login", EventLevelStart = "level_start", EventLevelEnd = "level_end",
			EventLevelUp = "level_up", EventPostScore = "post_score", EventSpendVirtualCurrency = "spend_virtual_currency",
			EventEarnVirtualCurrency = "earn_virtual_currency", EventSignUp = "sign_up", EventShare = "share", EventSelectContent = "select_content";
		public const string ParameterLevel = "level", ParameterLevelName = "level_name", ParameterSuccess = "success", ParameterValue = "value",
			ParameterScore = "score", ParameterVirtualCurrencyName = "virtual_currency_name", ParameterItemName = "item_name",
			ParameterItemId = "item_id", ParameterSignUpMethod = "method", ParameterContentType = "content_type";
		public const string UserPropertySignUpMethod = "sign_up_method";

		static bool collectionEnabled = true;

		public static void SetAnalyticsCollectionEnabled(bool enabled) { collectionEnabled = enabled; }

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			if (collectionEnabled) Debug.Log("FirebaseAnalytics event " + name + " " + string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value)));
		}

		public static void SetUserProperty(string name, string property)
		{
			if (collectionEnabled) Debug.Log("FirebaseAnalytics user property " + name + "=" + property);
		}

		public static void SetCurrentScreen(string screenName, string screenClass)
		{
			if (collectionEnabled) Debug.Log("FirebaseAnalytics screen " + screenName + " (" + screenClass + ")");
		}
	}
}
