/*
 * Fills the status labels of a detail window for a weapon, a costume, or a character built from a
 * weapon and costume pair, and shows a matching icon. Each setter looks up dictionary data and
 * computes an EquipmentParam at some level: the owned instance's level, level 1 for dictionary
 * entries, or the base parameters for other players. It then writes the name to status_list_[0]
 * and six stats to entries 1 to 6. The icon is instantiated once in Awake and then shown or hidden
 * through OnEnable and DespawnedIcon.
 */
using UnityEngine;

public class DetailWindowStatus : WindowDataStatus {

	[SerializeField]
	Transform icon_prefab_ = null;
	Transform trans_ = null;
	MenuCommonIcon common_icon_ = null;
	/// <summary>
	/// Prefix for full character names, used by SetOtherUserStatus; SetCharacterStatus builds its
	/// key from a different prefix.
	/// </summary>
	string chracter_name_key_ = string.Empty;

	[SerializeField]
	Vector3 icon_position_ = Vector3.zero;

	void Awake () {
		chracter_name_key_ = "character_full_name_";
		// Created once in Awake, parented here at the serialized position and scaled 1.3 on every
		// axis; every setter uses common_icon_, so Awake must have run before any of them is
		// called.
		trans_ = Instantiate(icon_prefab_) as Transform;
		trans_.parent = this.transform;
		trans_.localPosition = icon_position_;
		trans_.localScale = new Vector3(1.3f,1.3f,1.3f);
		common_icon_ = trans_.GetComponent<MenuCommonIcon>();
	}

	void OnEnable()
	{
		// Re-shows the icon that DespawnedIcon hides.
		if(trans_ != null)
		{
			trans_.gameObject.SetActive(true);
		}
	}


	//自分のセットデータ
	public void SetWeaponStatus(UserEquipParam weapon)
	{
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryRarityLevel drl = new DictionaryRarityLevel();
		BattleParam.EquipmentParam ep = new BattleParam.EquipmentParam();
		DictionaryWeapon weapon_dictionary = dds.GetWeaponDictionary(weapon.id);

		common_icon_.SetIcon(weapon.id, false);

		int level = 0;
		// Level comes from the player's stored weapon instance, looked up by instance_id, not from
		// the parameter itself.
		level = GameSystem.instance.data_system.user_param.get_weapon_instance_data(weapon.instance_id).level;
		drl = dds.GetRarityLevelDictionary(3);	//属性", "武器", "コスチューム", "怪盗"
		// rare is treated as one-based: rare 3 reads max_level[2], and that value goes to GetParam
		// together with the level and rarity.
		ep = weapon_dictionary.GetParam(level,weapon.rare,drl.max_level[weapon.rare-1]);

		//データをセット
		status_list_[0].text = Seven.GetName( weapon_dictionary.weapon_id );

		status_list_[1].text = ep.max_hp_.ToString();
		status_list_[2].text = ep.attack_.ToString();
		status_list_[3].text = ep.defense_.ToString();
		status_list_[4].text = ep.speed_.ToString();
		status_list_[5].text = ep.critical_rate_.ToString();
		// Critical power is displayed with 100 added, so a stored 50 shows as 150.
		status_list_[6].text = (ep.critical_power_ + 100).ToString();
	}

	public void SetWeaponStatus(DictionaryWeapon weapon)
	{
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryRarityLevel drl = new DictionaryRarityLevel();
		BattleParam.EquipmentParam ep = new BattleParam.EquipmentParam();
		
		common_icon_.SetIcon(weapon.weapon_id, false);
		
		drl = dds.GetRarityLevelDictionary(3);	//属性", "武器", "コスチューム", "怪盗"
		// Dictionary entries have no owned instance, so stats are computed at level 1 with the
		// first max_level entry, whatever the rarity.
		ep = weapon.GetParam(1,weapon.rare,drl.max_level[0]);
		
		//データをセット
		status_list_[0].text = Seven.GetName( weapon.weapon_id ); 
		
		status_list_[1].text = ep.max_hp_.ToString();
		status_list_[2].text = ep.attack_.ToString();
		status_list_[3].text = ep.defense_.ToString();
		status_list_[4].text = ep.speed_.ToString();
		status_list_[5].text = ep.critical_rate_.ToString();
		status_list_[6].text = (ep.critical_power_ + 100).ToString();
	}

	public void SetCostumeStatus(UserEquipParam costume)
	{
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryRarityLevel drl = new DictionaryRarityLevel();
		BattleParam.EquipmentParam ep = new BattleParam.EquipmentParam();
		DictionaryCostume costume_dictionary = dds.GetCostumeDictionary(costume.id);
		
		common_icon_.SetIcon(costume.id, false);
		
		int level = 0;
		// As with weapons, level is read from the player's stored costume instance.
		level = GameSystem.instance.data_system.user_param.get_costume_instance_data(costume.instance_id).level;
		drl = dds.GetRarityLevelDictionary(2);	//属性", "武器", "コスチューム", "怪盗"
		ep = costume_dictionary.GetParam(level,costume.rare,drl.max_level[costume.rare-1]);
		
		//データをセット
		status_list_[0].text = Seven.GetName( costume_dictionary.weapon_id );
		
		status_list_[1].text = ep.max_hp_.ToString();
		status_list_[2].text = ep.attack_.ToString();
		status_list_[3].text = ep.defense_.ToString();
		status_list_[4].text = ep.speed_.ToString();
		status_list_[5].text = ep.critical_rate_.ToString();
		status_list_[6].text = (ep.critical_power_ + 100).ToString();
	}

	public void SetCostumeStatus(DictionaryCostume costume)
	{
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryRarityLevel drl = new DictionaryRarityLevel();
		BattleParam.EquipmentParam ep = new BattleParam.EquipmentParam();
		
		common_icon_.SetIcon(costume.weapon_id, false);
		
		drl = dds.GetRarityLevelDictionary(2);	//属性", "武器", "コスチューム", "怪盗"
		// Same level-1 preview rule as the dictionary weapon overload.
		ep = costume.GetParam(1,costume.rare,drl.max_level[0]);
		
		//データをセット
		status_list_[0].text = Seven.GetName( costume.weapon_id );
		
		status_list_[1].text = ep.max_hp_.ToString();
		status_list_[2].text = ep.attack_.ToString();
		status_list_[3].text = ep.defense_.ToString();
		status_list_[4].text = ep.speed_.ToString();
		status_list_[5].text = ep.critical_rate_.ToString();
		status_list_[6].text = (ep.critical_power_ + 100).ToString();
	}

	public void SetCharacterStatus(UserEquipParam weapon, UserEquipParam costume, bool my_data = true)
	{
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryRarityLevel drl = new DictionaryRarityLevel();
		// The character is derived from the costume, not from the weapon.
		int character_id = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(costume.id).character_id_;

		string key = "character_name_";
		// Takes two digits of the id's decimal form starting at index 6, so the id needs at least
		// eight digits: 12345678 gives the key character_name_78.
		key += character_id.ToString ().Substring (6, 2);

		status_list_[0].text = GameSystem.instance.text_manager.GetTextData(key).text;

		BattleParam.EquipmentParam ep_weapon = new BattleParam.EquipmentParam();
		BattleParam.EquipmentParam ep_costume = new BattleParam.EquipmentParam();

		DictionaryWeapon weapon_dictionary = dds.GetWeaponDictionary(weapon.id);
		DictionaryCostume costume_dictionary = dds.GetCostumeDictionary(costume.id);



		// my_data true uses owned instance levels; false computes both pieces at level 1 with
		// max_level[0], as the dictionary previews do.
		if(my_data)
		{
			int level = 0;
			level = GameSystem.instance.data_system.user_param.get_weapon_instance_data(weapon.instance_id).level;
			drl = dds.GetRarityLevelDictionary(3);	//属性", "武器", "コスチューム", "怪盗"
			ep_weapon = weapon_dictionary.GetParam(level,weapon.rare,drl.max_level[weapon.rare-1]);


			level = GameSystem.instance.data_system.user_param.get_costume_instance_data(costume.instance_id).level;
			drl = dds.GetRarityLevelDictionary(2);	//属性", "武器", "コスチューム", "怪盗"
			ep_costume = costume_dictionary.GetParam(level,costume.rare,drl.max_level[costume.rare-1]);

		}else
		{
			drl = dds.GetRarityLevelDictionary(3);	//属性", "武器", "コスチューム", "怪盗"
			ep_weapon = weapon_dictionary.GetParam(1,weapon.rare,drl.max_level[0]);

			drl = dds.GetRarityLevelDictionary(2);	//属性", "武器", "コスチューム", "怪盗"
			ep_costume = costume_dictionary.GetParam(1,costume.rare,drl.max_level[0]);
		}





		//データをセット
		status_list_[1].text = (ep_weapon.max_hp_ + ep_costume.max_hp_).ToString();
		status_list_[2].text = (ep_weapon.attack_ + ep_costume.attack_).ToString();
		status_list_[3].text = (ep_weapon.defense_ + ep_costume.defense_).ToString();
		status_list_[4].text = (ep_weapon.speed_ + ep_costume.speed_).ToString();
		status_list_[5].text = (ep_weapon.critical_rate_ + ep_costume.critical_rate_).ToString();
		// Each piece contributes its own 100 to critical power, hence 200 in total: weapon 20 plus
		// costume 30 shows as 250.
		status_list_[6].text = (ep_weapon.critical_power_ + ep_costume.critical_power_ + 200).ToString();

		common_icon_.SetIcon(character_id, false);
	}

	public void SetOtherUserStatus(UserEquipParam weapon_param,UserEquipParam costume_param)
	{
		
		// Other users' items use GetBaseParam on the parameters themselves rather than any local
		// instance data.
		BattleParam.EquipmentParam weapon = weapon_param.GetBaseParam();
		BattleParam.EquipmentParam costume = costume_param.GetBaseParam();

		TextManager text_manager = GameSystem.instance.text_manager;
		
		DictionaryCostume costume_data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(costume_param.id);
		
		int character_id = costume_data.character_id_;
		
		// Unlike SetCharacterStatus, the name key uses the full-name prefix, with the same two
		// digits taken from index 6 of the id.
		string character_name_key = chracter_name_key_ + character_id.ToString().Substring(6,2);
		TextManager.TextData character_name = text_manager.GetTextData(character_name_key);

		common_icon_.SetIcon(character_id, false);

		//データをセット
		status_list_[0].text = character_name.text;

		status_list_[1].text = (weapon.max_hp_ + costume.max_hp_).ToString();
		status_list_[2].text = (weapon.attack_ + costume.attack_).ToString();
		status_list_[3].text = (weapon.defense_ + costume.defense_).ToString();
		status_list_[4].text = (weapon.speed_ + costume.speed_).ToString();
		status_list_[5].text = (weapon.critical_rate_ + costume.critical_rate_).ToString();
		status_list_[6].text = (weapon.critical_power_ + costume.critical_power_ + 200).ToString();

	}

	protected override BattleParam.EquipmentParam GetStatus()
	{
		BattleParam.EquipmentParam ep = new BattleParam.EquipmentParam();
		// Returns a fresh default EquipmentParam; the displayed values come only from the setters
		// above.
		return ep;
	}





	//friend管理
	public void OnLockPush()
	{

	}
	
	public void OnDissolutionPush()
	{
	}

	public void DespawnedIcon(){
	// Hides the icon instead of destroying it, so OnEnable can show it again.
	if(trans_ != null)
	{
		trans_.gameObject.SetActive(false);
		}

	}



}
