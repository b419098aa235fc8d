namespace WebClient.Struct
{
	/// <summary>
	/// Numbers that the server's database flags stand for in the answers.
	/// </summary>
	public static class DatabaseCharIntCast
	{
		/// <summary>
		/// GiftData.invalid
		/// </summary>
		public enum InvalidFlag
		{
			NEW,
		}

		/// <summary>
		/// GiftData.receipt_period
		/// </summary>
		public enum ReceiptPeriod
		{
			INFINITE,
		}
	}
}
