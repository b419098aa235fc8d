/*
 * Holds the battle backup component other code saves through, such as the result screen when a
 * mission continues, and a flag recording what was restored at startup so later code can check
 * which data is already loaded.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;
using Unit;
using Quest;
//===========================================================
//===========================================================
//============================================================
// 【!!重要!!】
// BackupSystemは ライフサイクル管理対象外
//============================================================
public class BackupSystem : MonoBehaviour {
	
	// バトル用バックアップシステム
	[SerializeField] public BattleBackupSystem battle_backup_system_;

	
	// ロードの属性
	public enum BACKUP_SYSTEM_LOAD
	{
		kNONE_LOAD,	// 何もしない
		kALL_LOAD,	// 全部ロード
		kENMEY_LOAD,// エネミー関連のみロード
		kQUEST_LOAD,// クエスト関連のみロード
	}
	
	
	// 起動直後 ロードしたものをチェックしておく
	public BACKUP_SYSTEM_LOAD backup_load_flags;

}
