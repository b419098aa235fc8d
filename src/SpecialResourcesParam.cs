/*
 * Asset holding the resources for a special attack: a model name, camera and model animator
 * controllers, and lists of effects, sound effects and voices. The ScriptableObject only wraps one
 * serializable SpecialResourcesParamClass in param_.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>奥義必殺技</summary>
[CreateAssetMenuAttribute(fileName = "SpecialResourcesParam", menuName = "ScriptableObject/SpecialResourcesParam")]
public class SpecialResourcesParam : ScriptableObject
{
    public SpecialResourcesParamClass param_;
}

[System.Serializable]
public class SpecialResourcesParamClass
{
    public string model_name_ = string.Empty;
    public RuntimeAnimatorController camera_anim_;
    public RuntimeAnimatorController model_anim_;

    [Header("[エフェクト設定]")]
    public List<AttackEffectData> Effects;

    [Header("[サウンドエフェクト設定]")]
    public List<SoundEffectData> SoundEffectDatas;

    [Header("再生Voices")]
    [SerializeField]
    public List<VoicesData> voise_data = new List<VoicesData>();
	}
