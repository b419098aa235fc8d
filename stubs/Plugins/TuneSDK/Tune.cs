// Stand-in for the TUNE tracking SDK (TuneSDK): measured events are not sent anywhere.
namespace TuneSDK
{
	public class TuneItem
	{
		public string name;
		public double unitPrice;
		public int quantity;

		public TuneItem(string name)
		{
			this.name = name;
		}
	}

	public class TuneEvent
	{
		public string name;
		public TuneItem[] eventItems;
		public string contentId;
		public double revenue;
		public string currencyCode;

		public TuneEvent(string name)
		{
			this.name = name;
		}
	}

	public static class Tune
	{
		public static void MeasureEvent(string event_name)
		{
		}

		public static void MeasureEvent(TuneEvent tune_event)
		{
		}
	}
}
