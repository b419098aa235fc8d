/*
 * Loads, tracks and releases battle assets: the AI condition parameters, dialog text for every
 * party member, weapon and enemy animator kind parameters, and passive skill animator controllers.
 * Each weapon, enemy or passive load adds a false flag under its key when it starts and sets it
 * true when its asset finishes. Callers poll the flags and the ai_param_load and dialog_load_end
 * values to know when loading is done. Weapon and enemy loads also keep their running coroutine so
 * an unload can stop it. A key that already has a flag entry is not loaded again until it is
 * removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResourcesManager : MonoBehaviour {
	public BattleUIControl		ui_control_{get;set;}

	/// <summary>
	/// An entry means the weapon load is still running, because animator_load removes its own entry
	/// when the asset finishes.
	/// </summary>
	public System.Collections.Generic.Dictionary<Weapon, System.Collections.IEnumerator>		weapon_anim_load_col_dic_=new Dictionary<Weapon, System.Collections.IEnumerator>();
	/// <summary>
	/// The mere presence of a key here is what blocks a second load of the same weapon in
	/// AnimatorControlerLoad.
	/// </summary>
	public System.Collections.Generic.Dictionary<Weapon, bool>				weapon_anim_load_flag_dic_=new Dictionary<Weapon, bool>();
	public System.Collections.Generic.Dictionary<int, System.Collections.IEnumerator>		enemy_anim_load_col_dic_=new Dictionary<int, System.Collections.IEnumerator>();
	public System.Collections.Generic.Dictionary<int, bool>					enemy_anim_load_flag_dic_=new Dictionary<int, bool>();
	public System.Collections.Generic.Dictionary<int, bool>					passive_controlor_load_flag_dic_=new Dictionary<int, bool>();

	public System.Collections.Generic.Dictionary<BattleParam.CharacterParam, BattleParam.BattleParameter>	player_battle_parameter	=new Dictionary<BattleParam.CharacterParam, BattleParam.BattleParameter>();
	public System.Collections.Generic.Dictionary<BattleParam.CharacterParam, BattleParam.BattleParameter>	enemy_battle_parameter	=new Dictionary<BattleParam.CharacterParam, BattleParam.BattleParameter>();

	/// <summary>
	/// Entries are added as soon as animator_load starts, before their asset has finished, so an
	/// entry here may not be loaded yet.
	/// </summary>
	public System.Collections.Generic.Dictionary<Weapon, WeaponKindParam>				weapon_anim_dic=new Dictionary<Weapon, WeaponKindParam>();
	public System.Collections.Generic.Dictionary<int, EnemyKindParam>					enemy_anim_dic=new Dictionary<int, EnemyKindParam>();
	public System.Collections.Generic.Dictionary<int, RuntimeAnimatorController>		passive_skill_anim_dic=new Dictionary<int, RuntimeAnimatorController>();

	public System.Collections.Generic.List<EnemyKindParam>						enemy_list_		=new List<EnemyKindParam>();
	public System.Collections.Generic.List<Weapon>								weapon_list_		=new List<Weapon>();
	public System.Collections.Generic.List<RuntimeAnimatorController>			passive_list_	=new List<RuntimeAnimatorController>();

	public System.Collections.Generic.Dictionary<string, Texture2D>      texture_dic=new System.Collections.Generic.Dictionary<string, Texture2D>();

	// 戦闘キャラ
	public Dictionary<BattleParam.CharacterParam, CharacterControl> battle_character_dic_ = new Dictionary<BattleParam.CharacterParam, CharacterControl>();

	/// <summary>
	/// Reset to false at the start of DialogLoad and set true only after every requested dialog tag
	/// has reported back.
	/// </summary>
	public bool   dialog_load_end=false;
	
	//!< AIパラメータロード
	private bool ai_param_load_ = false;
	public bool ai_param_load
	{
		get { return ai_param_load_; }
	}

	/// <summary>
	/// Also returns true when no passive load has been requested, because the loop then finds
	/// nothing false.
	/// </summary>
	public bool passive_skill_is_load {
		get{
			bool all_loaded = true;

			foreach (var item in passive_controlor_load_flag_dic_) {
				if (!item.Value) {
					all_loaded = false;
				}
			}

			return all_loaded;
		}
	}

	/// <summary>
	/// Unfinished weapons are collected first and unloaded after the loop, because AnimatorUnload
	/// removes entries from the dictionary being enumerated, which would throw during a foreach.
	/// Enemy and passive loads are left running.
	/// </summary>
	public void StopLoad()
	{
		List<Weapon> list = new List<Weapon>();
		foreach(var item in weapon_anim_load_flag_dic_) {
			if (!weapon_anim_dic[item.Key].is_loaded) {
				list.Add(item.Key);
			}
		}
		foreach(var item in list) {
			AnimatorUnload(item);
		}
	}


	//AIロード
	public void AiParamLoad()
	{
		// The flag is set only inside the load callback, so this guard blocks calls made after a
		// load has finished.
		if (ai_param_load_)
		{
			return;
		}

		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		AssetsDataLoad.AssetsData ai_param_obj_data = new AssetsDataLoad.AssetsData();
		ai_param_obj_data.path = "AssetBundle/Battle/";
		ai_param_obj_data.name = "conditionparamobj";
		ai_param_obj_data.is_platform = true;
		// Hands the AI config to the AI manager and registers each condition parameter by its
		// kind. A kind already in the dictionary, including one from an earlier load, is logged
		// and skipped, so the first entry for a kind is kept.
		ai_param_obj_data.callback = in_data =>
		{
			var param_obj = in_data.assets as ConditionParamObj;
			GameSystem.instance.data_system.battle_data_system.ai_manager.SetAiConfig(param_obj.ai_config_);
			foreach(var condition_param in param_obj.condition_param_list_)
			{
				if (!GameSystem.instance.data_system.battle_data_system.conditionParam_dictionary.ContainsKey(condition_param.m_conditionKind))
				{
					GameSystem.instance.data_system.battle_data_system.conditionParam_dictionary.Add(condition_param.m_conditionKind, condition_param);
				}
				else
				{
					Debug.LogError("conditionParam_dictionary.ContainsKey " + condition_param.m_conditionKind);
					continue;
				}
			}

			ai_param_load_ = true;
		};
		StartCoroutine(assets_data_load.loadAsset(ai_param_obj_data));
	}

	// 会話ファイルロード
	public IEnumerator DialogLoad()
	{
		dialog_load_end=false;

		//会話データロード
		TextManager text_manager=GameSystem.instance.text_manager;

		// ロードするキャラのリストを作成
		List<string> tag_name_list = new List<string>();
		tag_name_list.Clear();
		foreach(BattleParam.CharacterParam param in GameSystem.instance.data_system.battle_data_system.battle_party.param_list)
		{
			// CharacterModelID 7 gives battle_dialog_textdata_007_ followed by the locale id.
			// Because D3 pads to three digits and duplicate tags are skipped, characters that
			// share a model share one load.
			string tag_name="battle_dialog_textdata_"+param.CharacterModelID.ToString("D3")+"_"+text_manager.locale_id;
		
			if(!tag_name_list.Contains(tag_name))
				tag_name_list.Add(tag_name);

		}
		
		// AssetBundleを元にロード.
		string path = "AssetBundle/Language/BattleDialog/";
		
		var load_end_dic = new Dictionary<string, bool>();
		// リストで繰り返し
		foreach(string tag_name in tag_name_list)
		{
			// Add comes before load because a callback that ran synchronously would insert the key
			// itself, and this Add would then throw on the duplicate.
			load_end_dic.Add(tag_name, false);
			
			string[] tag_list ={ tag_name };
			// The callback's argument is used as the dictionary key, so it has to be the same
			// string as tag_name for the wait below to end.
			text_manager.load(path, tag_name, tag_list, ( item ) => { load_end_dic[ item ] = true; } );
		}
		
		// 全員のテキストのロードが終わるまでまつ
		while(true)
		{
			// Polls once per frame. With an empty party the tag list is empty, so the loop ends on
			// its first pass without yielding.
			bool load_end = true;
			foreach(string tag_name in tag_name_list)
			{
				if(load_end_dic[tag_name] == false)
					load_end = false;
			}
			
			if(load_end == true)
				break;
			
			yield return null;
		}

		dialog_load_end=true;
	}

	/// <summary>
	/// The enumerator is stored before StartCoroutine so AnimatorUnload can stop it. StartCoroutine
	/// runs animator_load up to its first yield, so weapon_anim_dic and weapon_list_ already hold
	/// the weapon when this returns.
	/// </summary>
	public	void AnimatorControlerLoad( Weapon controler_type )
	{
		if (!weapon_anim_load_flag_dic_.ContainsKey(controler_type))
		{
			weapon_anim_load_flag_dic_.Add(controler_type, false);
			System.Collections.IEnumerator item = animator_load(controler_type);
			weapon_anim_load_col_dic_.Add(controler_type, item);
			StartCoroutine(item);
		}
	}

	public	void AnimatorControlerLoad( int controler_type )
	{
		if (!enemy_anim_load_flag_dic_.ContainsKey(controler_type))
		{
			enemy_anim_load_flag_dic_.Add(controler_type, false);
			System.Collections.IEnumerator item = animator_load(controler_type);
			enemy_anim_load_col_dic_.Add(controler_type, item);
			StartCoroutine(item);
		}
	}

	/// <summary>
	/// Unlike the animator loads, the coroutine is not recorded, so the flag entry is the only
	/// guard against loading the same id twice.
	/// </summary>
	public	void PassiveControlerLoad( int motion_id )
	{
		if (!passive_controlor_load_flag_dic_.ContainsKey(motion_id))
		{
			passive_controlor_load_flag_dic_.Add(motion_id, false);
			StartCoroutine(passive_load(motion_id));
		}
	}

	/// <summary>
	/// Stops the load if it is still running, then unloads and forgets the weapon. The
	/// weapon_anim_dic indexer throws KeyNotFoundException for a weapon that never went through
	/// AnimatorControlerLoad.
	/// </summary>
	public	void AnimatorUnload( Weapon controler_type )
	{
		if (weapon_anim_load_col_dic_.ContainsKey(controler_type))
		{
			StopCoroutine(weapon_anim_load_col_dic_[controler_type]);
			weapon_anim_load_col_dic_.Remove(controler_type);
		}
		weapon_list_.Remove(controler_type);
		weapon_anim_dic[controler_type].Unload();
		weapon_anim_dic.Remove(controler_type);
		weapon_anim_load_flag_dic_.Remove(controler_type);
	}

	public	void AnimatorUnload( int controler_type )
	{
		if (enemy_anim_load_col_dic_.ContainsKey(controler_type))
		{
			StopCoroutine(enemy_anim_load_col_dic_[controler_type]);
			enemy_anim_load_col_dic_.Remove(controler_type);
		}
		// enemy_list_ holds parameter instances rather than ids, so the instance is looked up
		// before the dictionary entry is removed.
		enemy_list_.Remove(enemy_anim_dic[controler_type]);
		enemy_anim_dic[controler_type].Unload();
		enemy_anim_dic.Remove(controler_type);
		enemy_anim_load_flag_dic_.Remove(controler_type);
	}

	/// <summary>
	/// Running weapon and enemy load coroutines are stopped and their stored entries cleared.
	/// </summary>
	public	void AnimatorAllUnload()
	{
		foreach(KeyValuePair<Weapon, System.Collections.IEnumerator> weapon_load in weapon_anim_load_col_dic_)
		{
			StopCoroutine(weapon_load.Value);
		}
		weapon_anim_load_col_dic_.Clear();
		foreach(KeyValuePair<int, System.Collections.IEnumerator> enemy_load in enemy_anim_load_col_dic_)
		{
			StopCoroutine(enemy_load.Value);
		}
		enemy_anim_load_col_dic_.Clear();
		weapon_list_.Clear();
		enemy_list_.Clear();
		// Unload is called on every kind parameter, whether its asset finished or not, before the
		// dictionaries are emptied.
		foreach(KeyValuePair<Weapon, WeaponKindParam> item in weapon_anim_dic)
		{
			item.Value.Unload();
		}
		weapon_anim_dic.Clear();
		weapon_anim_load_flag_dic_.Clear();
		foreach(KeyValuePair<int, EnemyKindParam> enemy_anim in enemy_anim_dic)
		{
			enemy_anim.Value.Unload();
		}
		enemy_anim_dic.Clear();
		enemy_anim_load_flag_dic_.Clear();

		// Passive controllers are only forgotten: their load coroutines keep running and no Unload
		// is called on them.
		PassiveControlerAllUnload();
	}

	private void PassiveControlerAllUnload()
	{
		passive_list_.Clear();
		passive_skill_anim_dic.Clear();
		passive_controlor_load_flag_dic_.Clear();
	}

	private IEnumerator animator_load( Weapon controler_type )
	{
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		DataSystem data_system = GameSystem.instance.data_system;
		// Instantiate copies the WeaponKindParam returned by the resource data, so Unload and load
		// state apply to this copy.
		WeaponKindParam animators_ctrl = UnityEngine.Object.Instantiate(data_system.resources_data_system.GetWeaponKindParam((int)controler_type));
		weapon_anim_dic.Add(controler_type, animators_ctrl);
		weapon_list_.Add( controler_type );
		AssetsDataLoad.AssetsData asset = animators_ctrl.GetAssetsData();
		// The asset load runs as its own coroutine and this one polls is_end each frame, so
		// stopping this coroutine does not stop the asset load.
		StartCoroutine(assets_data_load.loadAsset(asset));
		while (!asset.is_end)
		{
			yield return null;
		}
		// The dictionaries are checked before writing because their entries may have been removed
		// while this coroutine waited.
		if (weapon_anim_load_flag_dic_.ContainsKey(controler_type))
		{
			weapon_anim_load_flag_dic_[controler_type] = true;
		}
		if (weapon_anim_load_col_dic_.ContainsKey(controler_type))
		{
			weapon_anim_load_col_dic_.Remove(controler_type);
		}
	}

	private IEnumerator passive_load( int motion_id )
	{
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

		AssetsDataLoad.AssetsData assets_data = new AssetsDataLoad.AssetsData();
		assets_data.path = "AssetBundle/BattleAnimator/";
		// Motion id 5 gives battleanimator_ps_05, because D2 pads the id to at least two digits.
		assets_data.name = "battleanimator_ps_"+(motion_id.ToString("D2"));
		assets_data.is_platform = true;
		assets_data.callback = (in_data) =>
		{
			// The controller is stored both under its id and in passive_list_. Add throws if the
			// id is already present in the dictionary.
			passive_skill_anim_dic.Add( motion_id , in_data.assets as RuntimeAnimatorController );
			passive_list_.Add( passive_skill_anim_dic[motion_id] );
		};

		var asset = assets_data;

		// Unlike the animator loads, this waits on the loader coroutine with yield return, so the
		// flag is set only after loadAsset's coroutine finishes.
		yield return StartCoroutine(assets_data_load.loadAsset(asset));
		
		if (passive_controlor_load_flag_dic_.ContainsKey(motion_id))
		{
			passive_controlor_load_flag_dic_[motion_id] = true;
		}
	}
	
	private IEnumerator animator_load( int controler_type )
	{
		DataSystem data_system = GameSystem.instance.data_system;
		// Mirrors the weapon version, except that enemy_list_ receives the parameter instance
		// instead of the key.
		EnemyKindParam animators_ctrl = UnityEngine.Object.Instantiate(data_system.resources_data_system.GetEnemyKindParam(controler_type));
		enemy_anim_dic.Add(controler_type, animators_ctrl);
		enemy_list_.Add( animators_ctrl );
		AssetsDataLoad.AssetsData asset = animators_ctrl.GetAssetsData();
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		StartCoroutine(assets_data_load.loadAsset(asset));
		while (!asset.is_end)
		{
			yield return null;
		}
		if (enemy_anim_load_flag_dic_.ContainsKey(controler_type))
		{
			enemy_anim_load_flag_dic_[controler_type] = true;
		}
		if (enemy_anim_load_col_dic_.ContainsKey(controler_type))
		{
			enemy_anim_load_col_dic_.Remove(controler_type);
		}
	}
}
