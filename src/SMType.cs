/// <summary>
/// Types of the events that a quest's waves are made of (WaveData.event_type, QuestData.Param.type_).
/// </summary>
public static class SMType
{
	public enum Event
	{
		Wave = 10,			//!< メインクエストウェイブ
		Boss = 20,			//!< ボスウェイブ
	}
}
