// Stand-in for the SmartBeat crash reporting SDK: nothing is reported.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static void setUserId(string user_id)
		{
		}
	}
}
