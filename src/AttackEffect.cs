/*
 * Defines the serialized data for one attack's visual effects, damage hits and buff or debuff
 * effects, grouped under AttackEffect. AttackEffectData, DamageData and BuffData all inherit
 * EffectDataBase's spawn position, random spread and delay. SoundEffectData and VoicesData are
 * separate entries for delayed sound and voice playback. AttackEffect.Clone copies the three
 * lists, so a caller can edit the copy's damage and buff entries without changing the source.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using BattleParam;


[System.Serializable]
public class AttackEffectData : EffectDataBase
{
	[Header("発生時の基点")]
	[SerializeField]
	public EffectOrigin Origin;

	[SerializeField][Header("発生角度")]
	public Vector3 Angle = Vector3.zero;


	[Header("発生エフェクトネーム※プレハブから自動設定されます")]
	[SerializeField]
	public string EffectName;

	[Header("起点への追従(基点の子になるかどうか)")]
	public bool isOriginChild = true;

	[Header("持続時間")]
	[SerializeField]
	public float ResidenceTime = 1;

	/// <summary>
	/// MemberwiseClone makes a shallow copy, so reassigning a field on the copy leaves this
	/// instance unchanged.
	/// </summary>
	public AttackEffectData Clone()
	{
		return (AttackEffectData)this.MemberwiseClone();
	}

}

[System.Serializable]
public class DamageData : EffectDataBase
{
	/// <summary>
	/// These private fields have no SerializeField, so Unity does not save them; they hold runtime
	/// values set through the properties below.
	/// </summary>
	int damage_;
	int index_num_;
	bool blind_;

	[Header("ランダムヒット時間")]
	[SerializeField]
	public float RandamDelayTime;

	[Header("書き文字設定種別")]
	[EnumFlags(typeof(DamageKind))]
	public DamageKind damegeKind;

	[Header("ダメージ演出中の重み")]
	public float damage_ratio = 1.0f;

	public bool Shake = true;

	public bool blind
	{
		get { return blind_; }
		set { blind_ = value; }
	}
	public int damage
	{
		get { return damage_; }
		set { damage_ = value; }
	}

	public int index_num
	{
		get { return index_num_; }
		set { index_num_ = value; }
	}

	public bool secondary_attack_ { get; set; }

	/// <summary>
	/// The numeric, bool and Vector3 fields are copied by value, so AttackEffect.Clone gives each
	/// copy damage entries of its own.
	/// </summary>
	public DamageData Clone()
	{
		return (DamageData)this.MemberwiseClone();
	}

}

[System.Serializable]
public class BuffData : EffectDataBase
{
	public BuffData Clone()
	{
		return (BuffData)this.MemberwiseClone();
	}

}

public class EffectDataBase
{
	[Header("発生ポジション")]
	[SerializeField]
	public Vector3 Position = Vector3.zero;

	[Header("発生ポジション")]
	public float RandomForce = 0.0f;

	/// <summary>
	/// Each read returns a new point within RandomForce of Position. For example, Position (0,1,0)
	/// with RandomForce 2 gives a point at most 2 units from (0,1,0); with RandomForce 0 it always
	/// returns Position.
	/// </summary>
	public Vector3 RandomPosition
	{
		get
		{
			return Position + (Random.insideUnitSphere * RandomForce);
		}
	}

	[Header("発生遅延時間")]
	[SerializeField]
	public float DelayTime = 0;

}

/// <summary>
/// 個別再生SEデータ
/// </summary>
[System.Serializable]
public class SoundEffectData
{
	[SerializeField]
	[Header("再生遅延時間")]
	public float DelayTime = 0;

	[Header("再生サウンド")]
	[SerializeField]
	public string SoundFileName = string.Empty;
}

/// <summary>
/// 個別再生ボイスデータ
/// </summary>
[System.Serializable]
public class VoicesData
{

	[Header("再生遅延時間")]
	[SerializeField]
	public float DelayTime = 0;

	[Header("発言者")]
	[SerializeField]
	public TALKCHARACTER TalkCharacter;

	[Header("再生Voices")]
	[SerializeField]
	public List<string> VoiceIdName = new List<string>();

}


[System.Serializable]
public class AttackEffect 
{
	[Header("[エフェクト設定]")]
	public List<AttackEffectData> Effects = new List<AttackEffectData>();

	[Header("[ダメージ,エフェクト設定]")]
	public List<DamageData> DamageDatas = new List<DamageData>();

	[Header("[バフデバフ,エフェクト設定]")]
	public List<BuffData> BuffDatas = new List<BuffData>();


	public AttackEffect()
	{

	}

	public AttackEffect Clone()
	{
		// The new Effects list holds the same AttackEffectData instances as the original, so
		// editing an element shows in both. Damage and buff entries are cloned one by one, so
		// those can be edited on their own.
		var tmp = new AttackEffect();
		tmp.Effects = new List<AttackEffectData>(Effects);
		tmp.DamageDatas = new List<DamageData>();
		foreach (var s in DamageDatas)
		{
			tmp.DamageDatas.Add(s.Clone());
		}
		tmp.BuffDatas = new List<BuffData>();
		foreach (var s in BuffDatas)
		{
			tmp.BuffDatas.Add(s.Clone());
		}
		return tmp;

	}

}
