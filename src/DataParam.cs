using System.Collections.Generic;
using WebClient.Struct;

/// <summary>
/// Values handed from one screen to the next: the floor's music, seed and limits for a battle,
/// the login bonuses from the server, the menu state to open and the mission to return to.
/// </summary>
[System.Serializable]
public class DataParam
{
	public int						quest_bgm_id					= 0;						//!< クエストのBGM
	public int						battle_bgm_id					= 0;						//!< バトルのBGM
	public int						battle_boss_bgm_id				= 0;						//!< ボスバトルのBGM
	public int						seed							= 0;						//!< 乱数シード
	public int						battle_limited_turn				= 0;						//!< リミットターン数
	public int						chain_bonus_package_id_normal	= 0;						//!< 通常バトルのチェインボーナス
	public int						chain_bonus_package_id_boss		= 0;						//!< ボスバトルのチェインボーナス
	public int						return_mission_					= 0;						//!< 復帰するミッション
	public string					start_state_name_				= string.Empty;				//!< メニューの開始ステート

	public List<LoginbonusData>		LoginbonusMonthlyData			= new List<LoginbonusData>();	//!< 月間ログインボーナス
	public List<LoginbonusData>		LoginbonusAchievementDataList	= new List<LoginbonusData>();	//!< 達成ログインボーナス
	public List<LoginbonusData>		LoginbonusSpecialDataList		= new List<LoginbonusData>();	//!< 特別ログインボーナス
}
