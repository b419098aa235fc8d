// Stand-in for the Facebook SDK (Facebook.Unity): app events are not sent anywhere.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		public static void LogAppEvent(string log_event, float? value_to_sum = null, Dictionary<string, object> parameters = null)
		{
		}

		public static void LogPurchase(float log_purchase, string currency = null, Dictionary<string, object> parameters = null)
		{
		}
	}

	public static class AppEventName
	{
		public const string SpentCredits = "fb_mobile_spent_credits";
	}
}
