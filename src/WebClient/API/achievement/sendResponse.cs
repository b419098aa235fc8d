namespace WebClient.API.achievement
{
	/// <summary>
	/// Nothing but the common fields.
	/// </summary>
	public class sendResponse : WebClient.Struct.ApiStructBase
	{
	}
}
