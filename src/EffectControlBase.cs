using UnityEngine;

/// <summary>
/// エフェクトの生成と破棄: effects are pooled under one tag of the pool system; a missing
/// effect prefab spawns as a blank object.
/// </summary>
public class EffectControlBase : MonoBehaviour
{
	const string kPOOL_TAG = "BattleEffect";	//!< プールのタグ

	Transform blank_effect_;					//!< 読み込まれていないエフェクトの代わり

	protected GameSystem game_system
	{
		get { return GameSystem.instance; }
	}

	protected virtual void Start()
	{
		game_system.pool_system.CreateTag( kPOOL_TAG );
	}

	public Transform SpawnEffect( Transform prefab, bool active = true )
	{
		if( prefab == null )
		{
			if( blank_effect_ == null )
			{
				blank_effect_ = new GameObject( "BlankEffect" ).transform;
				blank_effect_.SetParent( transform, false );
				blank_effect_.gameObject.SetActive( false );
			}
			prefab = blank_effect_;
		}
		Transform effect = game_system.pool_system.Spawn( kPOOL_TAG, prefab, Vector3.zero, Quaternion.identity );
		effect.gameObject.SetActive( active );
		return effect;
	}

	public Transform SpawnEffect( GameObject prefab, bool active = true )
	{
		return SpawnEffect( prefab != null ? prefab.transform : null, active );
	}

	/// <summary> 読み込んだエフェクトを名前で </summary>
	public Transform SpawnEffect( string effect_name, bool active = true )
	{
		return SpawnEffect( game_system.data_system.battle_data_system.effect_resources_manager.GetEffect( effect_name ), active );
	}

	public void DespawnEffect( Transform effect, float delay = 0.0f )
	{
		game_system.pool_system.Despawn( kPOOL_TAG, effect, delay );
	}

	/// <summary> エフェクトをこのオブジェクトの下に置く (kept in place) </summary>
	public void SetEffectParent( Transform effect )
	{
		effect.SetParent( transform, true );
	}
}
