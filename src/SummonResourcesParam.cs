/*
 * Asset wrapping one SummonResourcesParamClass, which holds a summon's model name, voice resource
 * names, battle animator controllers, cut-in animator, background prefab and voice data;
 * SpinePlayer.BattleAnimePlay instantiates bg_cutin_ and bg_cutin_back.
 */
using UnityEngine; 
using System.Collections.Generic;


/// <summary>召喚必殺技</summary>
[CreateAssetMenuAttribute(fileName = "SummonResourcesParam", menuName = "ScriptableObject/SummonResourcesParam")]
public class SummonResourcesParam : ScriptableObject
{

   public SummonResourcesParamClass param_;
}

[System.Serializable]
public class SummonResourcesParamClass
{
	public string model_name_ = string.Empty;
	public List<string> summons_voice_resources_ = new List<string>();

	//バトル中アニメーション
	public RuntimeAnimatorController	camera_anim_;
	public RuntimeAnimatorController	model_anim_;

	//バトル中演出効果
	public int id;
	public Animator   bg_cutin_;
	public GameObject bg_cutin_back;

	[Header("再生Voices")]
	[SerializeField]
	public List<VoicesData> voise_data = new List<VoicesData>();
}
