/*
 * Fills an equipment detail panel with the equipment's first emblem: its name, flavor text, icon,
 * main effect and sub effects, each shown against the equipment's current stats. SetCostumeData
 * and SetWeaponData follow the same path. They clear the panel with ResetData and stop if there is
 * no parameter or no emblem. Otherwise they compute the equipment's stats at its current level,
 * fill the name, text and icon, and hand off to SetEmblem, which writes the effect labels. The
 * spawned icon is kept in icon_ across calls; ResetData hides it, and the next successful fill
 * shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エンブレム情報の表示
/// </summary>
public class EmblemInformationManager : MonoBehaviour
{
	private const float sub_effect_interval_ = -32f;

	[SerializeField]
	UILabel set_effect_detail_one_;
	[SerializeField]
	UILabel emblem_name_;
	[SerializeField]
	UILabel emblem_main_effect_;
	[SerializeField]
	UILabel now_main_effect_;
	[SerializeField]
	UILabel will_main_effect_;

	/// <summary>
	/// Paired by index with now_sub_effect_: slot i shows the name of sub effect i here and its
	/// resulting value there.
	/// </summary>
	[SerializeField]
	List<UILabel> emblem_sub_effect_;
	[SerializeField]
	List<UILabel> now_sub_effect_;

	[SerializeField]
	Transform common_icon_;

	[SerializeField]
	Transform emblem_parent_;

	/// <summary>
	/// Stays null until a fill reaches the icon step; ResetData only deactivates it and keeps the
	/// reference.
	/// </summary>
	private MenuCommonIcon icon_ = null;

	/// <summary>
	/// 衣装データ取得
	/// </summary>
	public void SetCostumeData( UserEquipParam param = null )
	{
		// A null parameter leaves the panel on the placeholder texts from ResetData.
		if( param == null )
		{
			ResetData();
			return;
		}

		Transform   tmp_trans;

		PoolSystem  pool        = GameSystem.instance.pool_system;

		TextManager tm          = GameSystem.instance.text_manager;

		DataSystem	data_sys	            = GameSystem.instance.data_system;

		string              tmp_key           = string.Empty;

		// Clearing first matters because SetEmblem writes only the labels for effect types and
		// sub-effect slots it recognises; without this, values from the previously shown equipment
		// would remain.
		ResetData();

		// Equipment with no emblem keeps the placeholders; only symbol[0] is ever read, so any
		// further emblems are ignored.
		if( param.symbol.Count <= 0 )
		{
			ResetData();
			return;
		}

		// Costume level comes from the user's instance data looked up by instance_id, whereas the
		// weapon path reads param.level directly.
		int level = GameSystem.instance.data_system.user_param.get_costume_instance_data( param.instance_id ).level;
		DictionaryCostume costume = param.GetDictionaryData ()  as DictionaryCostume;
		DictionaryRarityLevel dic = data_sys.dictionary_data_system.GetRarityLevelDictionary(2);
		// max_level is indexed by rare - 1, so rarity counts from 1: rare 1 reads max_level[0].
		// The resulting stats are the base values that SetEmblem compares against.
		BattleParam.EquipmentParam param_now = costume.GetParam(level, costume.rare, dic.max_level[costume.rare - 1]);

		// エンブレムの名前データ
		tmp_key = "symbol_name_";
		// The text key is the prefix followed by the master id; for example, master id 1203 gives
		// "symbol_name_1203".
		tmp_key += param.symbol[0].master_id.ToString();

		emblem_name_.text = tm.GetTextData(tmp_key).text;

		// エンブレムの詳細文章
		tmp_key = "symbol_flavor_text_";
		tmp_key += param.symbol[0].master_id.ToString();

		set_effect_detail_one_.text = tm.GetTextData(tmp_key).text;

		// Only the first call spawns an icon from the pool and caches it; later calls reuse it and
		// reactivate it, since ResetData hides it.
		if( icon_ == null )
		{
			tmp_trans = pool.Spawn
				(
					"Menu",
					common_icon_,
					Vector3.zero,
					Quaternion.identity,
					null
				);

			// エンブレム
			tmp_trans.parent = emblem_parent_;
			// After reparenting, local position and scale are reset so the pooled icon sits at
			// emblem_parent_'s origin at its natural size, whatever transform the pool gave it.
			tmp_trans.localPosition = Vector3.zero;
			tmp_trans.localScale = Vector3.one;

			icon_ = tmp_trans.GetComponent<MenuCommonIcon>();
			icon_.SetIcon( param.symbol[0].master_id, false );
		}
		else
		{
			icon_.gameObject.SetActive(true);
			icon_.SetIcon( param.symbol[0].master_id, false );
		}

		// Runs last because it needs param_now and relies on the placeholders set above for any
		// effect type it does not handle.
		SetEmblem( param, param_now );
	}

	/// <summary>
	/// 武器データ取得
	/// </summary>
	public void SetWeaponData( UserEquipParam param = null )
	{
		if( param == null )
		{
			ResetData();
			return;
		}

		Transform   tmp_trans;

		PoolSystem  pool        = GameSystem.instance.pool_system;

		TextManager tm          = GameSystem.instance.text_manager;

		DataSystem	data_sys	            = GameSystem.instance.data_system;

		string tmp_key = string.Empty;

		ResetData();

		if (param.symbol.Count <= 0)
		{
			ResetData();
			return;
		}

		// The weapon level is read straight from the parameter, and the rarity table is requested
		// with 3 instead of the costume path's 2.
		int level = param.level;
		DictionaryWeapon weapon = param.GetDictionaryData ()  as DictionaryWeapon;
		DictionaryRarityLevel dic = data_sys.dictionary_data_system.GetRarityLevelDictionary(3);
		BattleParam.EquipmentParam param_now = weapon.GetParam(level, weapon.rare, dic.max_level[weapon.rare - 1]);

		// エンブレムの名前データ
		tmp_key = "symbol_name_";
		tmp_key += param.symbol[0].master_id.ToString();

		emblem_name_.text = tm.GetTextData(tmp_key).text;

		// エンブレムの詳細文章
		tmp_key = "symbol_flavor_text_";
		tmp_key += param.symbol[0].master_id.ToString();

		set_effect_detail_one_.text = tm.GetTextData(tmp_key).text;

		// Same spawn-once, reactivate-later icon handling as in SetCostumeData.
		if( icon_ == null )
		{
			tmp_trans = pool.Spawn
				(
					"Menu",
					common_icon_,
					Vector3.zero,
					Quaternion.identity,
					null
				);

			// エンブレム
			tmp_trans.parent = emblem_parent_;
			tmp_trans.localPosition = Vector3.zero;
			tmp_trans.localScale = Vector3.one;

			icon_ = tmp_trans.GetComponent<MenuCommonIcon>();
			icon_.SetIcon( param.symbol[0].master_id, false );
		}
		else
		{
			icon_.gameObject.SetActive(true);
			icon_.SetIcon( param.symbol[0].master_id, false );
		}

		SetEmblem( param, param_now );
	}

	/// <summary>
	/// エンブル設定
	/// </summary>
	private void SetEmblem( UserEquipParam param, BattleParam.EquipmentParam equip_param )
	{
		TextManager tm          = GameSystem.instance.text_manager;
		DataSystem	data_sys	= GameSystem.instance.data_system;
		// Effect definitions are read from the symbol dictionary entry for the first emblem's
		// master id.
		DictionarySymbol symbol_data = data_sys.dictionary_data_system.GetSymbolDictionary( param.symbol[0].master_id );

		// メイン効果
		int param_type = symbol_data.symbol.main_effect_type;

		// Types 5 to 10 add main_effect_value × emblem level to the base stat, and types 1 to 4
		// multiply the base stat by that product. With attack 100, value 5 and emblem level 3,
		// type 8 shows 115 and type 2 shows 1500. Any other type leaves the three main labels on
		// their placeholders.
		switch( param_type )
		{
			case 7:
				emblem_main_effect_.text = tm.GetTextData("hp").text;
				now_main_effect_.text = equip_param.max_hp_.ToString();
				will_main_effect_.text = ( equip_param.max_hp_ + symbol_data.symbol.main_effect_value * param.symbol[0].level ).ToString();
				break;
			case 8:
				emblem_main_effect_.text = tm.GetTextData("attack").text;
				now_main_effect_.text = equip_param.attack_.ToString();
				will_main_effect_.text = ( equip_param.attack_ + symbol_data.symbol.main_effect_value * param.symbol[0].level ).ToString();
				break;
			case 9:
				emblem_main_effect_.text = tm.GetTextData("defence").text;
				now_main_effect_.text = equip_param.defense_.ToString();
				will_main_effect_.text = ( equip_param.defense_ + symbol_data.symbol.main_effect_value * param.symbol[0].level ).ToString();
				break;
			case 10:
				emblem_main_effect_.text = tm.GetTextData("speed").text;
				now_main_effect_.text = equip_param.speed_.ToString();
				will_main_effect_.text = ( equip_param.speed_ + symbol_data.symbol.main_effect_value * param.symbol[0].level ).ToString();
				break;
			case 6:
				emblem_main_effect_.text = tm.GetTextData("critical_damage").text;
				now_main_effect_.text = equip_param.critical_power_.ToString();
				will_main_effect_.text = ( equip_param.critical_power_ + symbol_data.symbol.main_effect_value * param.symbol[0].level ).ToString();
				break;
			case 5:
				emblem_main_effect_.text = tm.GetTextData("critical_rate").text;
				now_main_effect_.text = equip_param.critical_rate_.ToString();
				will_main_effect_.text = ( equip_param.critical_rate_ + symbol_data.symbol.main_effect_value * param.symbol[0].level ).ToString();
				break;
			case 1:
				emblem_main_effect_.text = tm.GetTextData("hp").text;
				now_main_effect_.text = equip_param.max_hp_.ToString();
				will_main_effect_.text = ( equip_param.max_hp_ * ( symbol_data.symbol.main_effect_value * param.symbol[0].level ) ).ToString();
				break;
			case 2:
				emblem_main_effect_.text = tm.GetTextData("attack").text;
				now_main_effect_.text = equip_param.attack_.ToString();
				will_main_effect_.text = ( equip_param.attack_ * ( symbol_data.symbol.main_effect_value * param.symbol[0].level ) ).ToString();
				break;
			case 3:
				emblem_main_effect_.text = tm.GetTextData("defence").text;
				now_main_effect_.text = equip_param.defense_.ToString();
				will_main_effect_.text = ( equip_param.defense_ * ( symbol_data.symbol.main_effect_value * param.symbol[0].level ) ).ToString();
				break;
			case 4:
				emblem_main_effect_.text = tm.GetTextData("speed").text;
				now_main_effect_.text = equip_param.speed_.ToString();
				will_main_effect_.text = ( equip_param.speed_ * ( symbol_data.symbol.main_effect_value * param.symbol[0].level ) ).ToString();
				break;
		}

		//  サブエフェクト部分
		int index = 0;

		// Each sub effect fills the next label slot using the effect's own value and level.
		// now_sub_effect_ shows the resulting stat, not the bonus alone. Both label lists need at
		// least as many entries as there are sub effects.
		foreach( WebClient.Struct.SymbolEffect effect in param.symbol[0].sub_effect )
		{
			param_type = effect.param_type;

			switch( param_type )
			{
				case 7:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("hp").text;
					// Additive case: max_hp 1000 with value 50 at level 2 shows 1100.
					now_sub_effect_[ index ].text = ( equip_param.max_hp_ + effect.value * effect.level ).ToString();
					break;
				}
				case 8:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("attack").text;
					now_sub_effect_[ index ].text = ( equip_param.attack_ + effect.value * effect.level ).ToString();
					break;
				}
				case 9:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("defence").text;
					now_sub_effect_[ index ].text = ( equip_param.defense_ + effect.value * effect.level ).ToString();
					break;
				}
				case 10:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("speed").text;
					now_sub_effect_[ index ].text = ( equip_param.speed_ + effect.value * effect.level ).ToString();
					break;
				}
				case 6:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("critical_damage").text;
					now_sub_effect_[ index ].text = ( equip_param.critical_power_ + effect.value * effect.level ).ToString();
					break;
				}
				case 5:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("critical_rate").text;
					now_sub_effect_[ index ].text = ( equip_param.critical_rate_ + effect.value * effect.level ).ToString();
					break;
				}
				case 1:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("hp").text;
					// Multiplicative case: max_hp 1000 with value 2 at level 1 shows 2000.
					now_sub_effect_[ index ].text = ( equip_param.max_hp_ * ( effect.value * effect.level ) ).ToString();
					break;
				}
				case 2:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("attack").text;
					now_sub_effect_[ index ].text = ( equip_param.attack_ * ( effect.value * effect.level ) ).ToString();
					break;
				}
				case 3:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("defence").text;
					now_sub_effect_[ index ].text = ( equip_param.defense_ * ( effect.value * effect.level ) ).ToString();
					break;
				}
				case 4:
				{
					emblem_sub_effect_[ index ].text = tm.GetTextData("speed").text;
					now_sub_effect_[ index ].text = ( equip_param.speed_ * ( effect.value * effect.level ) ).ToString();
					break;
				}
			}

			// The index advances even when the type is not matched, so slots stay aligned with the
			// sub-effect order; an unmatched slot keeps its placeholder.
			index++;
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	void ResetData()
	{
		int index = 0;
		if( icon_ != null )
		{
			// The icon is hidden rather than returned to the pool; the next fill reactivates it
			// and sets a new icon.
			icon_.gameObject.SetActive(false);
		}

		// エンブレム名
		emblem_name_.text = "ーーーーーーー";
		set_effect_detail_one_.text = "ーーーーーーーーーーーーーーー\nーーーーーーーーーーーーーーー";

		// The main effect name is blanked, while both value labels get dash placeholders.
		emblem_main_effect_.text = string.Empty;
		now_main_effect_.text = "ーーーーー";

		will_main_effect_.text = "ーーーーー";

		// now_sub_effect_ is indexed in step with this loop, so it must have at least as many
		// entries as emblem_sub_effect_.
		foreach( UILabel work in emblem_sub_effect_ )
		{
			work.text = "ーーーー";
			now_sub_effect_[index].text = "ーーーーー";
			index++;
		}
	}
}
