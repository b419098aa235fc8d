/// <summary>
/// キャラ種別
/// Allies come first: every kind up to kFriend is on the player's side (CharacterParam.CheckPlayer),
/// and an NPC is at or below kPlayer (AttackStateControl: "NPC・プレイヤーなら").
/// </summary>
public enum CharacterKind
{
	kNPC				= -1,	//!< NPC
	kPlayer,			//!< プレイヤー
	kFriend,			//!< フレンド
	kEnemy,				//!< 敵
	kBoss,				//!< ボス
	kPvpEnemy,			//!< PVPの相手
	Kind2,				//!< 属性例外の受け手の上限 (AttributeDetermination)
	AttackerDown,		//!< 属性例外の攻め手の下限 (AttributeDetermination)
	DebuffSupporter,	//!< 属性例外の攻め手の上限 (AttributeDetermination)
}
