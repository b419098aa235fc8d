/// <summary>
/// Kinds of missions, as mission ids carry them: the dictionary kind of a speedrun mission, and
/// the type digit (Seven.ID_Kind.Mission.ReturnTypeNumber) of the others.
/// </summary>
public static class MissionManager
{
	public const GameDefine.TYPE		SPEED_RUN_MISSION = GameDefine.TYPE.ITEM_TYPE_DUNGEON;	//!< スピードランのミッション

	public enum MISSION_KIND
	{
		STORY	= 1,		//!< 通常クエスト
		EVENT	= 2,		//!< イベント
		DAILY	= 3,		//!< デイリー
		ADVENT	= 4,		//!< アドベント
	}
}
