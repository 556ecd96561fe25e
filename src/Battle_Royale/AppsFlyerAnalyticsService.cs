/*
 * Forwards analytics calls to the AppsFlyer SDK. The SDK is configured and started when the object
 * spawns, plain events pass straight through, and purchases become one rich event with currency,
 * revenue and a fixed quantity of 1. Flush does nothing here.
 */
using System.Collections.Generic;
using AppsFlyerSDK;

namespace Battle_Royale {
	public class AppsFlyerAnalyticsService : BaseObj, IAnalyticsService {

		protected override void OnSpawn() {
			AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
			AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
			AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
			AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
			AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
		}

		public void Event(string eventName) {
			// A parameterless event is sent with an empty parameter string.
			Event(eventName, string.Empty);
		}

		public void Event(string eventName, string eventParam) {
			AppsFlyer.trackEvent(eventName, eventParam);
		}

		public void Purchase(string currency, string revenue) {
			Dictionary<string, string> eventValue = new Dictionary<string, string>();
			eventValue.Add("af_currency", currency);
			eventValue.Add("af_revenue", revenue);
			eventValue.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase_new", eventValue);
		}

		public void Flush() {
		}
	}
}
