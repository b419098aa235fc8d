/// <summary>
/// 行動順の一人分: how long a character waits for its turn on the time line
/// </summary>
[System.Serializable]
public class OrderControl
{
	public CharacterControl	character_control;		//!< キャラクター
	public int				wait_time			= 0;	//!< 行動までの待ち時間
	public int				charge_turn			= 0;	//!< チャージ中の残りターン
	public int				front_chain_count	= 0;	//!< 前に続く同じ陣営の数
	public int				behind_chain_count	= 0;	//!< 後に続く同じ陣営の数
	public int				backup_wait_index	= 0;	//!< 復帰時の順番
}
