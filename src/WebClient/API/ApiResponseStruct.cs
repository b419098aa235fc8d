using System;

namespace WebClient.API
{
	/// <summary>
	/// The envelope of an answer as saved in the master data files: its response part is itself
	/// JSON text.
	/// </summary>
	[Serializable]
	public class ApiResponseStruct
	{
		public string response = string.Empty;
	}
}
