using System.Collections.Generic;

/// <summary>
/// 連携攻撃のモーション演出 (effects, sounds and voices of one weapon kind)
/// </summary>
[System.Serializable]
public class UnisonAttackMotionParam
{
	public Weapon					weapon_kind;										//!< 武器種
	public AttackEffect				attackEffect		= new AttackEffect();			//!< エフェクト
	public List<SoundEffectData>	SoundEffectDatas	= new List<SoundEffectData>();	//!< 効果音
	public List<VoicesData>			VoiceDatas			= new List<VoicesData>();		//!< ボイス
}
