/// <summary>
/// The scene that a battle backup was taken from (BackupBattleParam.backup_scene_): the home screen resumes a
/// quest or battle from it, or goes back to the speedrun strategy; NONE once the battle has ended.
/// </summary>
public enum BACKUP_SCENE
{
	NONE,			//!< バックアップなし
	QUEST,			//!< クエスト
	BATTLE,			//!< バトル
	STRATEGY,		//!< スカーレットモードの作戦
}
