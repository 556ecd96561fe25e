// Stand-in for the AppsFlyer SDK: each call logs what would be sent, and nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AppsFlyerSDK
{
	public static class AppsFlyer
	{
		public static void setAppsFlyerKey(string key)
		{
			Log("setAppsFlyerKey " + key);
		}

		public static void setAppID(string appID)
		{
			Log("setAppID " + appID);
		}

		public static void init(string devKey)
		{
			Log("init " + devKey);
		}

		/// <summary>
		/// The named object never gets a conversion-data callback in this stub, unlike the SDK,
		/// which sends the results to that object as messages.
		/// </summary>
		public static void loadConversionData(string callbackObject)
		{
			Log("loadConversionData " + callbackObject);
		}

		public static void createValidateInAppListener(string callbackObject, string successMethod, string failureMethod)
		{
			Log("createValidateInAppListener " + callbackObject + " " + successMethod + " " + failureMethod);
		}

		public static void trackEvent(string eventName, string eventValue)
		{
			Log("trackEvent " + eventName + " " + eventValue);
		}

		public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
		{
			string values = eventValues == null ? "" : string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value));
			Log("trackRichEvent " + eventName + " {" + values + "}");
		}

		private static void Log(string message)
		{
			Debug.Log("AppsFlyer (not sent): " + message);
		}
	}
}
