/// <summary>
/// The kind of missions that the mission screen lists. The main story is set and read under
/// three names.
/// </summary>
public enum MissionType
{
	None,
	Story,					//!< メインストーリー
	SpecialMission,			//!< イベント
	AdventMission,			//!< 降臨
	SpeedrunMission,		//!< スピードラン
	CollaborationQuest,		//!< コラボ
	StoryMission = Story,
	MainStory = Story,
}
