namespace WebClient.Struct
{
	/// <summary>
	/// The state of a released quest (ReleaseStatus.status): the server counts up from 0 as the quest is played,
	/// and from CLEAR on the quest is cleared (the quest lists pick the next quest among those below it).
	/// </summary>
	public class MissionStatus
	{
		public enum Type
		{
			CLEAR = 2,	//!< クリア済み
		}
	}
}
