/*
 * Shows one item icon with a count label, built from one of three prefabs: a common item icon, a
 * weapon icon or a costume icon. Each instance holds at most one spawned icon, in icon_trans_. For
 * icons set by id, it also computes a boost percentage. The boost sums the matching extra-skill
 * values over every weapon and costume in the party memoria lists, plus the friend leader's
 * equipped weapon and costume. It shows "+N%" when the sum is non-zero.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

public class StrategyItemIcon : MonoBehaviour {
	#region ~インスペクター
	[ SerializeField ]
	private Transform common_icon_ = null;
	[ SerializeField ]
	private Transform weapon_icon_ = null;
	[ SerializeField ]
	private Transform costume_icon_ = null;
	[ SerializeField ]
	private UILabel count_label_ = null;
	[ SerializeField ]
	private Transform parent_ = null;
	[SerializeField]
	private GameObject boost_parent_ = null;
	[SerializeField]
	private UILabel boost_label_ = null;
	#endregion

	private Transform icon_trans_ = null;
	/// <summary>
	/// Item id that GetExSkillValue matches skill targets against; only SetIcon(int, int) sets it.
	/// </summary>
	private int icon_id_ = 0;

	//============================================================
	//---------=アイコンの横数を少し変える=---------
	//============================================================
	public void SetIcon( GetItemData data )
	{
		// The icon is spawned once per instance; a pooled instance used again shows the new item and
		// count on it. The other SetIcon overloads run only once per instance.
		MenuCommonIcon icon = null;
		if( icon_trans_ == null )
		{
			icon_trans_ = GameSystem.instance.pool_system.Spawn( "Menu", common_icon_, Vector3.zero, Quaternion.identity, parent_ );
			icon_trans_.localPosition = Vector3.zero;
			icon_trans_.localScale = Vector3.one;
		}
		icon = icon_trans_.GetComponent<MenuCommonIcon>();
		icon.SetIcon( data.drop_id );
		count_label_.text = data.drop_cnt.ToString();
	}
	//============================================================

	//============================================================
	//---------=アイコンの横数を少し変える=---------
	//============================================================
	public void SetIcon( int id, int cnt )
	{
		if( icon_trans_ == null )
		{
			MenuCommonIcon icon = null;
			icon_id_ = id;
			icon_trans_ = GameSystem.instance.pool_system.Spawn( "Menu", common_icon_, Vector3.zero, Quaternion.identity, parent_ );
			icon_trans_.localPosition = Vector3.zero;
			icon_trans_.localScale = Vector3.one;
			icon = icon_trans_.GetComponent<MenuCommonIcon>();
			icon.SetIcon( id );
			count_label_.text = cnt.ToString();

			// The boost is computed only for icons set by id; the other overloads leave the boost
			// display untouched.
			SetBoostNum();
		}
	}

	//============================================================
	//---------=記憶の欠片にブースト値を表示する処理=---------
	//============================================================
	public void SetBoostNum()
	{
		DataSystem data_ = GameSystem.instance.data_system;

		List<PartyMemoriaIdList> party_data = data_.battle_data_system.party_data_list_;
		int ex_value = 0;

		DictionaryWeapon weapon;
		DictionaryCostume costume;

		//パーティメモリア
		foreach( var memoria_list in party_data )
		{
			foreach( var memoria in memoria_list.memoria_id_list_ )
			{
				// Zero marks an empty slot. Other values are user instance ids, which are mapped
				// to their master id before the dictionary lookup.
				if( memoria.weapon_ != 0 )
				{
					int user_weapon_id = data_.user_param.get_weapon_instance_data( memoria.weapon_ ).id;
					weapon = data_.dictionary_data_system.GetWeaponDictionary( user_weapon_id );
					ex_value += GetExSkillValue( weapon.ex_skill_ );
				}
				if( memoria.costume_ != 0 )
				{
					int user_costume_id = data_.user_param.get_costume_instance_data( memoria.costume_ ).id;
					costume = data_.dictionary_data_system.GetCostumeDictionary( user_costume_id );
					ex_value += GetExSkillValue( costume.ex_skill_ );
				}
			}
		}

		//リーダー衣装
		int reader_costume_id = data_.user_param.friend_data.reader_equip_costume_data.id;
		// Leader equipment is looked up by its id directly, with 0 meaning nothing equipped.
		if( reader_costume_id != 0 )
		{
			costume = data_.dictionary_data_system.GetCostumeDictionary( reader_costume_id );
			ex_value += GetExSkillValue( costume.ex_skill_ );
		}

		//リーダー武器
		int reader_weapon_id = data_.user_param.friend_data.reader_equip_weapon_data.id;
		if( reader_weapon_id != 0 )
		{
			weapon = data_.dictionary_data_system.GetWeaponDictionary( reader_weapon_id );
			ex_value += GetExSkillValue( weapon.ex_skill_ );
		}

		//ブーストの数値表示
		if( ex_value == 0 )
		{
			// With no matching skills the boost badge is hidden; e.g. skills worth 10 and 5 that
			// target this id show "+15%".
			boost_parent_.SetActive( false );
		}
		else
		{
			boost_parent_.SetActive( true );
			boost_label_.text =  "+" + ex_value.ToString() + "%";
		}
	}

	//ブーストのEX値を計算して返す
	private int GetExSkillValue( List<ExtraSkill> ex_skill_list )
	{
		int ex_value_ = 0;

		foreach( ExtraSkill skill in ex_skill_list )
		{
			// Only type 1 skills whose target_id equals icon_id_ add their value.
			if( skill.type == 1 && icon_id_ == skill.target_id )
			{
				ex_value_ += skill.value;
			}
		}

		return ex_value_;
	}
	//============================================================

	//============================================================
	//---------=アイコンの横数を少し変える武器版=---------
	//============================================================
	public void SetWeaponIcon( UserEquipParam equip_data, int cnt, bool is_piece )
	{
		SetIcon( equip_data, cnt, weapon_icon_, is_piece);
	}
	//============================================================
	//============================================================
	//---------=アイコンの横数を少し変える衣装版=---------
	//============================================================
	public void SetCostumeIcon( UserEquipParam equip_data, int cnt, bool is_piece )
	{
		SetIcon( equip_data, cnt, costume_icon_, is_piece );
	}
	//============================================================

	//============================================================
	//---------=アイコンの横数を少し変える共通処理=---------
	//============================================================
	private void SetIcon( UserEquipParam equip_data, int cnt, Transform icon_trans, bool is_piece )
	{
		// As with the id overload, the first call fixes the icon; the weapon or costume prefab
		// passed in is spawned only if no icon exists yet.
		if( icon_trans_ == null )
		{
			MenuEquipIcon icon = null;
			icon_trans_ = GameSystem.instance.pool_system.Spawn( "Menu", icon_trans, Vector3.zero, Quaternion.identity, parent_ );
			icon_trans_.localPosition = Vector3.zero;
			icon_trans_.localScale = Vector3.one;
			icon = icon_trans_.GetComponent<MenuEquipIcon>();
			icon.is_piece_ = is_piece;
			icon.InitIcon( equip_data );
			count_label_.text = cnt.ToString();
		}
	}
	//============================================================
}
