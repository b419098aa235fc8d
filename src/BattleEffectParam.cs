using UnityEngine;

#if UNITY_EDITOR
//アニメーションエフェクトの有効無効検証用クラス
public class BattleEffectParam
{
	public GameObject	effect_gameobject_;
	public string		se_name_ = string.Empty;
	public effect_base_position		effect_position = effect_base_position.foot;
	public GameObject	effect_gameobject_loop;

	public bool	effect_loop_{get{return effect_gameobject_loop != null;}}
}
#else
//アニメーションエフェクトの有効無効検証用クラス
public class BattleEffectParam
{
	public UnityEngine.GameObject	effect_gameobject_;
	public UnityEngine.GameObject	effect_gameobject_loop;
	public string		se_name_ = string.Empty;
	public effect_base_position		effect_position = effect_base_position.foot;

	public bool	effect_loop_{get{return effect_gameobject_loop != null;}}
}
#endif
