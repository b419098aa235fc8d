/*
 * Turns gacha server responses into menu data and keeps the state around them: the converted gacha
 * list, the current selection, the player's friend-point and gem counts, and the items of the last
 * pull. Two list converters exist, one per response format. Each clears and rebuilds
 * gacha_data_list_ with buttons and pickup entries. The two lineup converters then attach lineup
 * entries to the matching gachas in that list, so a list must be converted first. The pull
 * converters fill get_item_list_, add pulled items to the user's costume or weapon lists, and
 * finish with CheckLotteryData so get_still_flag_ reflects the new pull. Item kind is derived from
 * an item id by integer division, and display names come from text-manager keys built as prefix
 * plus id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WebClient.Struct;

/// <summary>
/// Every field below is exposed through a plain get/set property with no checks, so menu code can
/// read or overwrite selection and result state directly.
/// </summary>
public class GachaSystem : MonoBehaviour {
	/// <summary>
	/// Placeholder shown in empty skill and passive slots of a pickup, and returned by
	/// GetNameFromId when no text entry exists.
	/// </summary>
	private const string default_skill_name = "なし";
	/// <summary>
	/// Matched against a price entry's pay_item to choose the button's price type, and used to look
	/// up the gem entry in the user's item list.
	/// </summary>
	public const int ITEM_ID_GEM = 70100003;      //ジェム
	/// <summary>
	/// Matched against pay_item the same way, and used to find the friend-point entry in the user's
	/// item list.
	/// </summary>
	public const int ITEM_ID_FRIEND = 70600001;   //フレンドポイント

	private bool pickup_move_ = true;                                   //ピックアップのキャラが上下に動いてるか
	/// <summary>
	/// Set only after a list conversion passes its failure check, so a failed conversion leaves the
	/// previous time in place.
	/// </summary>
	private float last_recieved_time_ = 0.0f;
	/// <summary>
	/// Recomputed by CheckLotteryData at the end of every successful pull conversion.
	/// </summary>
	private bool get_still_flag_ = false;

	private List<MenuGachaData> gacha_data_list_ = new List<MenuGachaData>();			//全ガチャアイテムリスト
	private MenuGachaData select_data_ = null;                                         //選択中のガチャ
	/// <summary>
	/// Compared with each gacha's lottery_id_ in ConvGachaLineupData to choose which gacha receives
	/// the lineup ids.
	/// </summary>
	private int select_lineup_id_ = 0;
	private int select_gacha_index_ = 0;																//選択中のガチャのインデックス番号	
	private int select_button_id_ = 0;                                                  //選んだクロス押したボタンのインデックス番号
	/// <summary>
	/// Set to true by each pull conversion; nothing in this class sets it back to false, so callers
	/// reset it through the property.
	/// </summary>
	private bool use_lottery_ = false;			//抽選後のデータが入っているか
	private List<GetGachaItemData> get_item_list_ = new List<GetGachaItemData>();		//抽選後のリスト
	/// <summary>
	/// The pull conversions reset and raise max_rarity on the instance at
	/// GameSystem.instance.data_system.gacha_system rather than on this field directly, so they
	/// reach this field only when that instance is this component.
	/// </summary>
	private int max_rarity_ = 0;				//抽選時に最大レアリティ
	private int user_friend_ = 0;				//所持フレンドポイント
	private int user_gem_ = 0;					//所持ジェム

	private bool lottery_fail_ = false;			//抽選時のエラー

	GachaSoundManager gacha_sound_manager_ = new GachaSoundManager();
	public float last_recieved_time
	{
		get{return last_recieved_time_;}
		set{last_recieved_time_ = value;}
	}

	public bool pickup_move
	{
		get{return pickup_move_;}
		set{pickup_move_ = value;}
	}

	public bool get_still_flag
	{
		get{return get_still_flag_;}
		set{get_still_flag_ = value;}
	}

	public int select_gacha_index
	{
		get{return select_gacha_index_;}
		set{select_gacha_index_ = value;}
	}

	public int select_button_id
	{
		get{return select_button_id_;}
		set{select_button_id_ = value;}
	}

	public MenuGachaData select_data
	{
		get{return select_data_;}
		set{select_data_ = value;}
	}

	public int select_lineup_id
	{
		get{return select_lineup_id_;}
		set{select_lineup_id_ = value;}
	}

	public bool use_lottery
	{
		get{return use_lottery_;}
		set{use_lottery_ = value;}
	}

	public int max_rarity
	{
		get{return max_rarity_;}
		set{max_rarity_ = value;}
	}

	public int user_friend
	{
		get{return user_friend_;}
		set{user_friend_ = value;}
	}
	public int user_gem
	{
		get{return user_gem_;}
		set{user_gem_ = value;}
	}
	public bool lottery_fail
	{
		get{return lottery_fail_;}
		set{lottery_fail_ = value;}
	}

	public List<MenuGachaData> gacha_data_list
	{
		get{return gacha_data_list_;}
		set{gacha_data_list_ = value;}
	}

	public List<GetGachaItemData> get_item_list
	{
		get{return get_item_list_;}
		set{get_item_list_ = value;}
	}

	public GachaSoundManager gacha_sound_manager
	{
		get{return gacha_sound_manager_;}
		set{gacha_sound_manager_ = value;}
	}

	/// <summary>
	/// Builds gacha_data_list_ from the newer lottery format and returns false, changing no state,
	/// when in_result is 0 or the list is empty. On success, each lottery becomes one MenuGachaData
	/// with one button per price entry and one pickup per pickup id. Pickups get grid coordinates:
	/// model_x_ counts the pickups added so far within a gacha and model_y_ counts the gachas, so
	/// the second added pickup of the third gacha gets x = 1, y = 2.
	/// </summary>
	public bool ConvGachaData(int in_result, List<WebClient.Struct.LotteryList> in_gatsha_list, WebClient.Struct.GatshaUserItemList in_user_list, float recieved_time)
	{
		UserParam user_param = GameSystem.instance.data_system.user_param;
		if (in_result == 0 || in_gatsha_list.Count <= 0)
		{
			Debug.LogWarning("ガチャリスト読み込み失敗");
			return false;
		}

		last_recieved_time = recieved_time;
		int button_box_x = 0;
		int button_box_y = 0;

		// Without user data both counts are zeroed. The response overload below always takes this
		// path.
		if (in_user_list != null)
		{
			// The friend-point entry in the shared user data is overwritten in place and then read
			// back, so user_friend_ and the user data agree afterwards.
			user_param.item_list.Find(s_ => s_.id == ITEM_ID_FRIEND).item_count = in_user_list.friend_point_count;
			user_friend_ = user_param.item_list.Find(s_ => s_.id == ITEM_ID_FRIEND).item_count;
			// Only the presence of a gem entry in the user data is checked. The count itself comes
			// from the response and is not written back to the user data.
			UserItemParam gem_data = user_param.get_item_data(ITEM_ID_GEM);
			if (gem_data != null)
			{
				user_gem_ = in_user_list.gem_count;
			}
			else
			{
				user_gem_ = 0;
			}
		}
		else
		{
			user_friend_ = 0;
			user_gem_ = 0;
		}

		// Cleared only after the failure check, so a failed conversion keeps the previous list.
		gacha_data_list_.Clear();

		foreach (var gatcha in in_gatsha_list)
		{
			MenuGachaData menu_gacja_data = new MenuGachaData();
			menu_gacja_data.id_					= 0;
			menu_gacja_data.lottery_id_			= gatcha.lottery_id;
			menu_gacja_data.banner_b_url_		= gatcha.main_banner;
			menu_gacja_data.banner_s_url_		= gatcha.sub_banner;
			menu_gacja_data.start_time			= 0;
			menu_gacja_data.end_time			= gatcha.time_limit;
			menu_gacja_data.title_				= gatcha.lottery_name;
			menu_gacja_data.help_				= gatcha.lottery_detail;

			// lottery_type 2 maps to Free_, and 1, 4, 5, 6 and 7 map to Rare_. Any other value is
			// logged and category_ keeps whatever default MenuGachaData gives it.
			switch(gatcha.lottery_type)
			{
			case 1:
				menu_gacja_data.category_ = GachaCategory.Rare_;
				break;
			case 2:
				menu_gacja_data.category_ = GachaCategory.Free_;
				break;
			case 4:
				menu_gacja_data.category_ = GachaCategory.Rare_;
				break;
			case 5:
				menu_gacja_data.category_ = GachaCategory.Rare_;
				break;
			case 6:
				menu_gacja_data.category_ = GachaCategory.Rare_;
				break;
			case 7:
				menu_gacja_data.category_ = GachaCategory.Rare_;
				break;
			default:
				Debug.LogWarning("Not Gacha Type " + gatcha.lottery_type);
				break;
			}

			// Counts buttons in price_info order, so index_ runs 0, 1, 2 and so on within one
			// gacha.
			int button_coint = 0;
			foreach (var price_list in gatcha.price_info)
			{
				MenuGachaButtonParam param = new MenuGachaButtonParam();
				param.index_			= button_coint;
				param.price_id_			= price_list.price_id;
				// An unknown pay_item still produces a button, typed ITEM_KIND_NONE, with a
				// warning.
				if (price_list.pay_item == ITEM_ID_GEM)
					param.price_type_ = (int)GameDefine.ITEM_KIND.ITEM_KIND_GEM;
				else if (price_list.pay_item == ITEM_ID_FRIEND)
					param.price_type_ = (int)GameDefine.ITEM_KIND.ITEM_KIND_FRIEND;
				else
				{
					param.price_type_ = (int)GameDefine.ITEM_KIND.ITEM_KIND_NONE;
					Debug.LogWarning("Invalid PriceType " + price_list.pay_item);
				}
				param.price_cost_		= price_list.pay_item_count;
				param.get_item_num_		= price_list.pull_count;

				string button_text = string.Empty;
				// A single pull uses its own text. Otherwise the multi-pull text is formatted with
				// the pull count as argument 0, for example pull_count 10.
				if (param.get_item_num_ == 1)
					button_text = GameSystem.instance.text_manager.GetTextData("gacha_gacha_1").text;
				else
				{
					button_text =  GameSystem.instance.text_manager.GetTextData("gacha_gacha_n").text;
					button_text = string.Format(button_text, param.get_item_num_);
				}

				param.button_text_ = button_text;
				param.event_text_		= string.Empty;
				param.price_down_		= false;

				// When the message is empty, step_help_ keeps its default value from
				// MenuGachaButtonParam.
				if (price_list.button_message != string.Empty)
					param.step_help_ =	price_list.button_message;
				
				menu_gacja_data.button_param_.Add(param);
				button_coint++;
			}

			// Declared outside the loop but reset for every pickup below, so each pickup fills its
			// skill slots starting from slot 1.
			int sub_skill_num = 0;

			foreach (int pickup_id in gatcha.pickup_item)
			{
				MenuGachaPickupParam param;
				int passive_num = 0;
				sub_skill_num = 0;

				param = new MenuGachaPickupParam();
				param.bg_filename_			= gatcha.pickup_back_ground;			//背景設定部
				param.model_x_				= button_box_x;
				param.model_y_				= button_box_y;
				param.id_					= pickup_id;
				// Kind comes from the id by itself. Rarity needs a dictionary lookup and is at
				// least 1.
				param.type_					= GetTypeFromGachaId(param.id_);
				param.rare_					= GetRarityFromGachaId(param.id_, param.type_);

				// Every slot starts as id 0 with the placeholder name. A pickup with fewer than
				// two skills or passives shows the placeholder in the unused slots.
				param.skill1_id_			= 0;
				param.skill2_id_			= 0;
				param.sub1_					= default_skill_name;
				param.sub2_					= default_skill_name;
				param.passive1_id_			= 0;
				param.passive2_id_			= 0;
				param.passive1_				= default_skill_name;
				param.passive2_				= default_skill_name;

				if (param.type_ == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
				{
					DictionaryCostume cos = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(param.id_);
					// A costume without a dictionary entry is skipped entirely: it is not added
					// and button_box_x does not advance, so later pickups close the gap.
					if (cos == null)
					{
						Debug.LogWarning("costume not found!! id = " + param.id_);
						continue;
					}
					param.name_					= GetNameFromGachaId(param.id_, param.type_);
					param.character_name_		= GetCharacterNameFromGachaId(param.id_, param.type_);
					// Costumes get attr_ -1, while weapons below take their dictionary attribute.
					param.attr_					= -1;				//属性はキャラ特技になった

					BattleParam.ParamBase param_base = cos.max_param_;
					param.hp_					= param_base.max_hp_;
					param.atk_					= param_base.attack_;
					param.def_					= param_base.defense_;

					// Only the first two passives fill slots. Further ones still increase
					// passive_num but match no case and are dropped.
					List<int> passive_list = cos.GetUsePassiveActionList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int passive_id in passive_list)
					{
						switch(passive_num)
						{
						case 0:
							param.passive1_id_ = passive_id;
							param.passive1_ = GetPassiveActionNameFromId(param.passive1_id_);
							break;
						case 1:
							param.passive2_id_ = passive_id;
							param.passive2_ = GetPassiveActionNameFromId(param.passive2_id_);
							break;
						}
						passive_num++;
					}
					
					// Costume skills are named through GetSubSkillNameFromId, weapon skills
					// through GetWeaponSkillNameFromId. Both build keys with the same prefix.
					List<int> skill_list = cos.GetUseSubSkillList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int skill_id in skill_list)
					{
						switch(sub_skill_num)
						{
						case 0:
							param.skill1_id_ = skill_id;
							param.sub1_ = GetSubSkillNameFromId(param.skill1_id_);
							break;
						case 1:
							param.skill2_id_ = skill_id;
							param.sub2_ = GetSubSkillNameFromId(param.skill2_id_);
							break;
						}
						sub_skill_num++;
					}
				}
				else if (param.type_ == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
				{
					// A weapon without a dictionary entry is skipped in the same way as a missing
					// costume.
					DictionaryWeapon weapon = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(param.id_);
					if (weapon == null)
					{
						Debug.LogWarning("weapon not found!! id = " + param.id_);
						continue;
					}

					param.name_					= GetNameFromGachaId(param.id_, param.type_);
					param.character_name_		= string.Empty;
					param.attr_					=(int)weapon.attribute;

					BattleParam.ParamBase param_base = weapon.max_param_;
					param.hp_					= param_base.max_hp_;
					param.atk_					= param_base.attack_;
					param.def_					= param_base.defense_;

					List<int> passive_list = weapon.GetUsePassiveActionList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int passive_id in passive_list)
					{
						switch(passive_num)
						{
						case 0:
							param.passive1_id_ = passive_id;
							param.passive1_ = GetPassiveActionNameFromId(param.passive1_id_);
							break;
						case 1:
							param.passive2_id_ = passive_id;
							param.passive2_ = GetPassiveActionNameFromId(param.passive2_id_);
							break;
						}
						passive_num++;
					}
					
					List<int> skill_list = weapon.GetUseSubSkillList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int skill_id in skill_list)
					{
						switch(sub_skill_num)
						{
						case 0:
							param.skill1_id_ = skill_id;
							param.sub1_ = GetWeaponSkillNameFromId(param.skill1_id_);
							break;
						case 1:
							param.skill2_id_ = skill_id;
							param.sub2_ = GetWeaponSkillNameFromId(param.skill2_id_);
							break;
						}
						sub_skill_num++;
					}
				}
				// A pickup of any other kind is still added, with only the default fields and no
				// name or stats.
				menu_gacja_data.pickup_param_.Add(param);
				button_box_x++;
			}
			gacha_data_list_.Add(menu_gacja_data);
			// x restarts for each gacha while y keeps counting, giving each gacha its own row.
			button_box_x = 0;
			button_box_y++;
		}
		return true;
	}

	/// <summary>
	/// Passes null user data, so user_friend_ and user_gem_ become 0 after a successful conversion.
	/// </summary>
	public bool ConvGachaData(WebClient.API.gatsha.getLotteryListResponse res, float recieved_time)
	{
		return ConvGachaData(res.result, res.lottery_list, null, recieved_time);
	}

	/// <summary>
	/// Older-format counterpart of ConvGachaData, with the same failure check, user-count handling
	/// and pickup building. It differs in several ways: inactive entries are skipped, the schedule
	/// and start time are kept, the title and help text are fixed by category, and buttons come
	/// from the cost1/cost10 fields instead of a price list.
	/// </summary>
	public bool ConvOldGachaData(int in_result, List<WebClient.Struct.GatshaListData> in_gatsha_list, WebClient.Struct.GatshaUserItemList in_user_list, float recieved_time)
	{
		UserParam user_param = GameSystem.instance.data_system.user_param;
		if (in_result == 0 || in_gatsha_list.Count <= 0)
		{
			Debug.LogWarning("ガチャリスト読み込み失敗");
			return false;
		}

		last_recieved_time = recieved_time;
		int button_box_x = 0;
		int button_box_y = 0;

		if (in_user_list != null)
		{
			user_param.item_list.Find(s_ => s_.id == ITEM_ID_FRIEND).item_count = in_user_list.friend_point_count;
			user_friend_ = user_param.item_list.Find(s_ => s_.id == ITEM_ID_FRIEND).item_count;
			UserItemParam gem_data = user_param.get_item_data(ITEM_ID_GEM);
			if (gem_data != null)
			{
				user_gem_ = in_user_list.gem_count;
			}
			else
			{
				user_gem_ = 0;
			}
		}
		else
		{
			user_friend_ = 0;
			user_gem_ = 0;
		}

		gacha_data_list_.Clear();

		foreach (var gatcha in in_gatsha_list)
		{
			// Every button of a gacha shares this price type. It changes to friend points only for
			// type 2 below.
			GameDefine.ITEM_KIND price_type = GameDefine.ITEM_KIND.ITEM_KIND_GEM;

			MenuGachaData menu_gacja_data = new MenuGachaData();
			// Skipped before being added or counted, so button_box_y counts only active gachas.
			if (gatcha.active_flg == 0)
			{
				continue;
			}

			menu_gacja_data.id_					= gatcha.gatsha_schedule_id;
			menu_gacja_data.lottery_id_			= gatcha.gatsha_lottery_id;
			menu_gacja_data.banner_b_url_		= gatcha.description_b_url;
			menu_gacja_data.banner_s_url_		= gatcha.description_s_url;
			menu_gacja_data.start_time			= gatcha.start_time;
			menu_gacja_data.end_time			= gatcha.end_time;

			Debug.Log("gatshaData.type " + menu_gacja_data.id_ + ":" + gatcha.type);

			// Types 3 and 4 become Rare_ with gem pricing, and type 2 becomes Free_ with
			// friend-point pricing. Other types are logged and keep gem pricing.
			switch(gatcha.type)
			{
			case 3:
			case 4:
				menu_gacja_data.category_ = GachaCategory.Rare_;
				break;
			case 2:
				menu_gacja_data.category_ = GachaCategory.Free_;
				price_type = GameDefine.ITEM_KIND.ITEM_KIND_FRIEND;
				break;
			default:
				Debug.LogWarning("Not Gacha Type " + gatcha.type);
				break;
			}

			// Title and help are set only for these two categories. Any other category_ value
			// leaves them at their defaults.
			if (menu_gacja_data.category_ == GachaCategory.Rare_)
			{
				menu_gacja_data.title_				= "レアガチャ";
				menu_gacja_data.help_				= "ジェムを消費してガチャを引きます。\nレアメモリアが一杯！";
			}
			else if (menu_gacja_data.category_ == GachaCategory.Free_)
			{
				menu_gacja_data.title_				= "フレンドガチャ";
				menu_gacja_data.help_				= "キズナポイントを消費してガチャを引きます。\n即戦力が一杯！";
			}

			int button_max = 0;
			// During the newbie tutorial only the single-pull button is built. Otherwise each of
			// the single and 10-pull slots counts when it has a description or a positive cost,
			// giving 0 to 2 buttons.
			if (GameSystem.instance.tutorial_system.is_newbie_tutorial)
			{
				button_max = 1;
			}
			else
			{
				button_max = 0;
				if (gatcha.description1 != string.Empty || gatcha.cost1 > 0)
					button_max++;
				if (gatcha.description10 != string.Empty || gatcha.cost10 > 0)
					button_max++;
			}
			// Step 0 builds the single-pull button from cost1 and step 1 builds the 10-pull button
			// from cost10.
			for (int button_step = 0; button_step < button_max; button_step++)
			{
				MenuGachaButtonParam param = new MenuGachaButtonParam();
				GameDefine.ITEM_KIND cost_type = price_type;
				int cost = 0;

				// The price id here is the step number itself (0 or 1) rather than a server value,
				// and index_ is left at its default.
				param.price_id_		= button_step;

				if (button_step == 0)
				{
					cost = gatcha.cost1;
					param.price_type_	= (int)cost_type;
					param.get_item_num_ = 1;
					param.price_cost_	 = cost;
					param.button_text_		= "ガチャ";
					param.event_text_		= string.Empty;
					param.price_down_		= false;
				}
				else
				{
					cost = gatcha.cost10;
					param.price_type_	= (int)cost_type;
					param.get_item_num_ = 10;
					param.price_cost_	 = cost;
					param.button_text_		= "10連ガチャ";
					param.event_text_		= string.Empty;
					param.price_down_		= false;
				}

				menu_gacja_data.button_param_.Add(param);
			}

			foreach (var pickup in gatcha.gatsha_pickup)
			{
				MenuGachaPickupParam param;
				int passive_num = 0;
				int sub_skill_num = 0;

				param = new MenuGachaPickupParam();
				param.bg_filename_			= gatcha.picup_back_ground_url;			//背景設定部
				param.model_x_				= button_box_x;
				param.model_y_				= button_box_y;
				param.id_					= pickup.sale_item_id;
				param.type_					= GetTypeFromGachaId(param.id_);
				param.rare_					= GetRarityFromGachaId(param.id_, param.type_);

				param.skill1_id_			= 0;
				param.skill2_id_			= 0;
				param.sub1_					= default_skill_name;
				param.sub2_					= default_skill_name;
				param.passive1_id_			= 0;
				param.passive2_id_			= 0;
				param.passive1_				= default_skill_name;
				param.passive2_				= default_skill_name;

				if (param.type_ == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
				{
					// As in the newer format, a pickup with no dictionary entry is skipped.
					DictionaryCostume cos = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(param.id_);
					if (cos == null)
					{
						Debug.LogWarning("costume not found!! id = " + param.id_);
						continue;
					}
					param.name_					= GetNameFromGachaId(param.id_, param.type_);
					// Unlike the newer format, the character name is taken in its vertical form.
					param.character_name_		= GetCharacterNameFromGachaIdVertical(param.id_, param.type_);
					param.attr_					= -1;				//属性はキャラ特技になった

					BattleParam.ParamBase param_base = cos.max_param_;
					param.hp_					= param_base.max_hp_;
					param.atk_					= param_base.attack_;
					param.def_					= param_base.defense_;

					List<int> passive_list = cos.GetUsePassiveActionList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int passive_id in passive_list)
					{
						switch(passive_num)
						{
						case 0:
							param.passive1_id_ = passive_id;
							param.passive1_ = GetPassiveActionNameFromId(param.passive1_id_);
							break;
						case 1:
							param.passive2_id_ = passive_id;
							param.passive2_ = GetPassiveActionNameFromId(param.passive2_id_);
							break;
						}
						passive_num++;
					}

					List<int> skill_list = cos.GetUseSubSkillList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int skill_id in skill_list)
					{
						switch(sub_skill_num)
						{
						case 0:
							param.skill1_id_ = skill_id;
							param.sub1_ = GetSubSkillNameFromId(param.skill1_id_);
							break;
						case 1:
							param.skill2_id_ = skill_id;
							param.sub2_ = GetSubSkillNameFromId(param.skill2_id_);
							break;
						}
						sub_skill_num++;
					}
				}
				else if (param.type_ == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
				{
					DictionaryWeapon weapon = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(param.id_);
					if (weapon == null)
					{
						Debug.LogWarning("weapon not found!! id = " + param.id_);
						continue;
					}
					param.name_					= GetNameFromGachaId(param.id_, param.type_);
					param.character_name_		= string.Empty;
					param.attr_					=(int)weapon.attribute;

					BattleParam.ParamBase param_base = weapon.max_param_;
					param.hp_					= param_base.max_hp_;
					param.atk_					= param_base.attack_;
					param.def_					= param_base.defense_;


					List<int> passive_list = weapon.GetUsePassiveActionList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int passive_id in passive_list)
					{
						switch(passive_num)
						{
						case 0:
							param.passive1_id_ = passive_id;
							param.passive1_ = GetPassiveActionNameFromId(param.passive1_id_);
							break;
						case 1:
							param.passive2_id_ = passive_id;
							param.passive2_ = GetPassiveActionNameFromId(param.passive2_id_);
							break;
						}
						passive_num++;
					}
					
					List<int> skill_list = weapon.GetUseSubSkillList((int)GameDefine.SupportActionConditionType.SAT_COST);
					foreach (int skill_id in skill_list)
					{
						switch(sub_skill_num)
						{
						case 0:
							param.skill1_id_ = skill_id;
							param.sub1_ = GetWeaponSkillNameFromId(param.skill1_id_);
							break;
						case 1:
							param.skill2_id_ = skill_id;
							param.sub2_ = GetWeaponSkillNameFromId(param.skill2_id_);
							break;
						}
						sub_skill_num++;
					}
				}

				menu_gacja_data.pickup_param_.Add(param);
				button_box_x++;
			}
			gacha_data_list_.Add(menu_gacja_data);
			button_box_x = 0;
			button_box_y++;
		}
		return true;
	}

	public bool ConvOldGachaData(WebClient.API.gatsha.getListResponse res, float recieved_time)
	{
		// Passes the response's user data, so the friend and gem counts are refreshed from it.
		return ConvOldGachaData(res.result, res.gatsha_list, res.user_item_list, recieved_time);
	}

	public bool ConvOldGachaData(WebClient.API.tutorial.gatshaListResponse res, float recieved_time)
	{
		// The tutorial response has no result code, so 1 is passed; only an empty list fails. It
		// has no user data either, so both counts become 0.
		return ConvOldGachaData(1, res.gatsha_list, null, recieved_time);
	}

	/// <summary>
	/// Clears every gacha's lineup, then adds each id to the first gacha whose lottery_id_ equals
	/// select_lineup_id. The break adds each id at most once. If no gacha matches, the id is
	/// dropped and lineup_num does not advance. For example, ids 5, 6 and 7 with one matching gacha
	/// give entries with index 0, 1 and 2. Always returns true.
	/// </summary>
	public bool ConvGachaLineupData(WebClient.API.gatsha.getLineUpResponse res)
	{
		foreach (MenuGachaData lineup_data in gacha_data_list_)
		{
			lineup_data.lineup_.Clear();
		}

		int lineup_num = 0;
		foreach (int id in res.lineup)
		{
			foreach (MenuGachaData lineup_data in gacha_data_list_)
			{
				if (lineup_data.lottery_id_ != select_lineup_id)
					continue;
				MenuGachaLineupData param = new MenuGachaLineupData();
				param.index = lineup_num;
				param.id_		= id;
				// Only kind, rarity and names are filled. Stats stay 0.
				param.type_		= GetTypeFromGachaId(param.id_);
				param.rare_		= GetRarityFromGachaId(param.id_, param.type_);
				param.name_		= GetNameFromGachaId(param.id_, param.type_);
				param.character_name_		= GetCharacterNameFromGachaId(param.id_, param.type_);
				if (param.type_ == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
				{
					param.attr_ = 0;					//weaponクエリにはattributeがないので、空けとく
				}
				else
				{
					param.attr_ = -1;					//属性はキャラ特技になった
				}
				param.hp_		=0;                 //パフォーマンスのため、クラスは作るが、パラは読み込まない
				param.atk_		=0;
				param.def_		=0;

				lineup_data.lineup_.Add(param);
				lineup_num++;
				break;
			}
		}
		// Diagnostic pass only: each pickup of the selected gacha that does not appear in its new
		// lineup is logged, and nothing is changed.
		foreach (MenuGachaData lineup_data in gacha_data_list_)
		{
			if (lineup_data.lottery_id_ != select_lineup_id)
				continue;
			foreach (MenuGachaPickupParam pickup in lineup_data.pickup_param_)
			{
				bool find_side = false;
			    foreach (MenuGachaLineupData lineup in lineup_data.lineup_)
				{
					if (pickup.id_ == lineup.id_)
						find_side = true;
				}
				if (find_side == false)
				{
					Debug.LogWarning("not found id = " + pickup.id_ + "\n" + pickup.name_);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Older-format lineup. Each entry carries its own lottery id and goes to the first gacha with
	/// that lottery_id_, so lineups for several gachas can arrive at once and select_lineup_id is
	/// not used. index is not set. Always returns true.
	/// </summary>
	public bool ConvOldGachaLineupData(WebClient.API.gatsha.lineupResponse res)
	{
		foreach (MenuGachaData lineup_data in gacha_data_list_)
		{
			lineup_data.lineup_.Clear();
		}

		foreach (var lineup in res.gatsha)
		{
			foreach (MenuGachaData lineup_data in gacha_data_list_)
			{
				if (lineup.gatsha_lottery_id != lineup_data.lottery_id_)
					continue;
				MenuGachaLineupData param = new MenuGachaLineupData();
				param.id_		= lineup.sale_item_id;
				param.type_		= GetTypeFromGachaId(lineup.sale_item_id);
				param.rare_		= GetRarityFromGachaId(lineup.sale_item_id, param.type_);
				param.name_		= GetNameFromGachaId(lineup.sale_item_id, param.type_);
				param.character_name_		= GetCharacterNameFromGachaId(lineup.sale_item_id, param.type_);

				if (param.type_ == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
				{
					param.attr_ = 0;					//weaponクエリにはattributeがないので、空けとく
				}
				else
				{
					param.attr_ = -1;					//属性はキャラ特技になった
				}
				param.hp_		=0;                  //パフォーマンスのため、クラスは作るが、パラは読み込まない
				param.atk_		=0;
				param.def_		=0;

				lineup_data.lineup_.Add(param);
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Public entry point for the newer pull response.
	/// </summary>
	public bool ConvGachaLotteryData(WebClient.API.gatsha.pullResponse res)
	{
		return ConvGachaLotteryData(res.result, res.pull_list);
	}


	/// <summary>
	/// Returns false with no state changed when in_result is 0 or the pull list is empty. Otherwise
	/// it resets home resources and the result state and rebuilds get_item_list_ in pull order.
	/// Each costume or weapon is also appended to the user's lists, and the still flag is
	/// recomputed at the end.
	/// </summary>
	private bool ConvGachaLotteryData(int in_result, List<WebClient.Struct.LotteryPull> in_gatsha)
	{
		GachaSystem gatsha = GameSystem.instance.data_system.gacha_system;
		List<int> blank_list = new List<int>();

		if (in_result == 0 || in_gatsha.Count <= 0)
		{
			Debug.LogWarning("ガチャ結果読み込み失敗");
			return false;
		}

		GameSystem.instance.home_resources_manager.HomeResourcesReset();

		use_lottery_ = true;
		gatsha.max_rarity = 0;
		get_item_list_.Clear();
		blank_list.Clear();
		foreach (var item in in_gatsha)
		{
			GetGachaItemData get_data = new GetGachaItemData();
			get_data.equip_data_ = item.equip_data;
			get_data.item_kind = GetTypeFromGachaId(get_data.equip_data_.master_id);
			// An item is new only when the server marks it NEW and no earlier item in this same
			// pull has its master_id. For example, with two NEW pulls of the same item, only the
			// first shows as new.
			if (item.equip_data.status != (int)GameDefine.EquipStatus.NEW)
			{
				get_data.new_get = false;
			}
			else
			{
				get_data.new_get = true;
			}
			if (get_data.new_get == true)
			{
				foreach (var each in get_item_list_)
				{
					if (each.equip_data_.master_id == get_data.equip_data_.master_id)
					{
						get_data.new_get = false;
						break;
					}
				}
			}

			if (gatsha.max_rarity < get_data.equip_data_.rarity)
			{
				gatsha.max_rarity = get_data.equip_data_.rarity;
			}

			// Any positive new_still_id marks the item as carrying a still.
			if (item.new_still_id > 0)
			{
				get_data.still = true;
			}
			else
			{
				get_data.still = false;
			}

			get_data.still_id = item.new_still_id;
			// blank_list holds the still ids already seen in this pull. A repeated id is cleared
			// to no still with id 0. For example, stills 5, 5 and 8 become 5, 0 and 8.
			if (get_data.still)
			{
				foreach (int each in blank_list)
				{
					if (get_data.still_id == each)
					{
						get_data.still = false;
						get_data.still_id = 0;
						break;
					}
				}
				blank_list.Add(get_data.still_id);
			}

			get_item_list_.Add(get_data);

			// Only costumes and weapons enter the user's lists. Other kinds appear in the result
			// list alone.
			UserEquipParam user_get = new UserEquipParam(get_data.equip_data_);

			if (get_data.item_kind == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
			{
				GameSystem.instance.data_system.user_param.costume_list.Add(user_get);
			}
			else if (get_data.item_kind == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
			{
				GameSystem.instance.data_system.user_param.weapon_list.Add(user_get);
			}
		}

		// Runs after the full list is built, since it scans every item.
		CheckLotteryData();
		return true;
	}

	/// <summary>
	/// Runs the pull steps on num default-constructed LotteryPull objects without any result check
	/// and always returns true. The rarity of each user entry is read from the dictionary. With num
	/// 0 the result list ends up empty, use_lottery_ is true and get_still_flag_ is false.
	/// </summary>
	public bool DummyGachaLotteryData(int num)
	{
		GachaSystem gatsha = GameSystem.instance.data_system.gacha_system;
		List<int> blank_list = new List<int>();

		List<WebClient.Struct.LotteryPull> in_gatsha = new List<LotteryPull>();

		for (int coint = 0; coint < num; coint++)
			in_gatsha.Add(new LotteryPull());

		GameSystem.instance.home_resources_manager.HomeResourcesReset();

		use_lottery_ = true;
		gatsha.max_rarity = 0;
		get_item_list_.Clear();
		blank_list.Clear();
		foreach (var item in in_gatsha)
		{
			GetGachaItemData get_data = new GetGachaItemData();
			get_data.item_kind = GetTypeFromGachaId(get_data.equip_data_.master_id);
			if (item.equip_data.status != (int)GameDefine.EquipStatus.NEW)
			{
				get_data.new_get = false;
			}
			else
			{
				get_data.new_get = true;
			}
			if (get_data.new_get == true)
			{
				foreach (var each in get_item_list_)
				{
					if (each.equip_data_.master_id == get_data.equip_data_.master_id)
					{
						get_data.new_get = false;
						break;
					}
				}
			}
			
			if (gatsha.max_rarity < get_data.equip_data_.rarity)
			{
				gatsha.max_rarity = get_data.equip_data_.rarity;
			}
			
			if (item.new_still_id > 0)
			{
				get_data.still = true;
			}
			else
			{
				get_data.still = false;
			}
			
			get_data.still_id = item.new_still_id;
			if (get_data.still)
			{
				foreach (int each in blank_list)
				{
					if (get_data.still_id == each)
					{
						get_data.still = false;
						get_data.still_id = 0;
						break;
					}
				}
				blank_list.Add(get_data.still_id);
			}
			
			get_item_list_.Add(get_data);
			
			UserEquipParam user_get = new UserEquipParam(get_data.equip_data_);
			
			if (get_data.item_kind == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
			{
				// The dictionary rarity is copied onto the new user entry before it is added.
				DictionaryCostume param = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(user_get.id);
				user_get.rare = param.rare;
				GameSystem.instance.data_system.user_param.costume_list.Add(user_get);
			}
			else if (get_data.item_kind == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
			{
				DictionaryWeapon param = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(user_get.id);
				user_get.rare = param.rare;
				GameSystem.instance.data_system.user_param.weapon_list.Add(user_get);
			}
		}
		
		CheckLotteryData();
		return true;
	}


	/// <summary>
	/// Older pull format: each item gives only a sale_item_id. The equip data is built locally at
	/// level 1 with dictionary rarity (at least 1), and new_get comes from the first_gatsha flag
	/// with no duplicate check within the pull. Stills are de-duplicated the same way as in the
	/// newer format.
	/// </summary>
	public bool ConvOldGachaLotteryData(int in_result, List<WebClient.Struct.GatshaData> in_gatsha)
	{
		GachaSystem gatsha = GameSystem.instance.data_system.gacha_system;
		List<int> blank_list = new List<int>();

		if (in_result == 0 || in_gatsha.Count <= 0)
		{
			Debug.LogWarning("ガチャ結果読み込み失敗");
			return false;
		}

		GameSystem.instance.home_resources_manager.HomeResourcesReset();

		use_lottery_ = true;
		gatsha.max_rarity = 0;
		get_item_list_.Clear();
		blank_list.Clear();

		foreach (var item in in_gatsha)
		{
			GetGachaItemData get_data = new GetGachaItemData();
			get_data.equip_data_.master_id = item.sale_item_id;
			get_data.equip_data_.level = 1;
			get_data.item_kind = GetTypeFromGachaId(get_data.equip_data_.master_id);
			get_data.equip_data_.rarity = GetRarityFromGachaId(get_data.equip_data_.master_id, get_data.item_kind);
			// Any nonzero first_gatsha counts as new.
			get_data.new_get = (item.first_gatsha != 0) ? true : false;
			if (gatsha.max_rarity < get_data.equip_data_.rarity)
			{
				gatsha.max_rarity = get_data.equip_data_.rarity;
			}

			if (item.get_still_id > 0)
			{
				UnityEngine.Debug.Log("Get Still " + item.get_still_id);
				get_data.still = true;
			}
			else
			{
				get_data.still = false;
			}

			get_data.still_id = item.get_still_id;
			if (get_data.still)
			{
				foreach (int each in blank_list)
				{
					if (get_data.still_id == each)
					{
						Debug.Log("HIT Cyoufuku End " + each);
						get_data.still = false;
						get_data.still_id = 0;
						break;
					}
				}
				blank_list.Add(get_data.still_id);
			}

			get_item_list_.Add(get_data);
		
			//以下はゲーム内で飼っているリストへの追加
			UserEquipParam user_get = new UserEquipParam();
			// The user entry is built from the master id at level 1, and its rarity is set from
			// the dictionary below.
			user_get.id = get_data.equip_data_.master_id;
			user_get.level = 1;

			if (get_data.item_kind == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
			{
				DictionaryCostume param = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(user_get.id);
				user_get.rare = param.rare;
				GameSystem.instance.data_system.user_param.costume_list.Add(user_get);
			}
			else if (get_data.item_kind == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
			{
				DictionaryWeapon param = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(user_get.id);
				user_get.rare = param.rare;
				GameSystem.instance.data_system.user_param.weapon_list.Add(user_get);
			}
		}

		CheckLotteryData();
		return true;
	}

	/// <summary>
	/// Sets get_still_flag_ when at least one item in get_item_list_ carries a still after
	/// de-duplication. An empty list leaves it false.
	/// </summary>
	private void CheckLotteryData()
	{
		get_still_flag_ = false;
		foreach (GetGachaItemData each in get_item_list_)
		{
			if (each.still == true)
			{
				get_still_flag_ = true;
				break;
			}
		}
	}

	/// <summary>
	/// Kind is the id's leading digits, by integer division by 10000000. For example, 23456789
	/// gives 2.
	/// </summary>
	private int GetTypeFromGachaId(int in_gacha_id)
	{
		return in_gacha_id / 10000000;
	}

	/// <summary>
	/// Looks up the costume or weapon dictionary by kind. A missing entry, a rarity of 0 or below,
	/// or an unknown kind (which is also logged) all give 1, so callers always get at least 1.
	/// </summary>
	private int GetRarityFromGachaId(int in_gacha_id, int in_type)
	{
		int ret = 0;

		if (in_type == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
		{
			DictionaryCostume cos = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(in_gacha_id);
			if (cos != null)
			{
				ret = cos.rare;
			}
		}
		else if (in_type == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
		{
			DictionaryWeapon wp = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(in_gacha_id);
			if (wp != null)
			{
				ret = wp.rare;
			}
		}
		else
		{
			Debug.LogWarning("NotType " + in_type + ":" + in_gacha_id);
		}

		if (ret <= 0)
			ret = 1;
	
		return ret;
	}

	/// <summary>
	/// The text key is the kind prefix plus the id, for example "character_wp_name_" + 40000001. A
	/// missing text gives a single space. An unknown kind is logged and returns the initial
	/// fallback text instead.
	/// </summary>
	public string GetNameFromGachaId(int in_gacha_id, int in_type)
	{
		string ret = "読み込み失敗";
		TextManager.TextData text_data = null;

		if (in_type == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
		{
			string key = "character_cos_name_";
			key += in_gacha_id.ToString();
			text_data = GameSystem.instance.text_manager.GetTextData(key);
			if (text_data != null)
			{
				ret = text_data.text;
			}
			else
			{
				Debug.LogWarning("name error " + in_gacha_id);
				ret = string.Empty;
			}
		}
		else if (in_type == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
		{
			string key = "character_wp_name_";
			key += in_gacha_id.ToString();
			text_data = GameSystem.instance.text_manager.GetTextData(key);
			if (text_data != null)
			{
				ret = text_data.text;
			}
			else
			{
				ret = string.Empty;
			}
		}
		else
		{
			Debug.LogWarning("NotType " + in_type + ":" + in_gacha_id);
		}

		// Empty is replaced by a space, so callers always get a non-empty string.
		if (ret == string.Empty)
		{
			ret = " ";
		}
		return ret;
	}

	/// <summary>
	/// Weapons return an empty string at once, with no space substitution. For costumes, the key
	/// uses the character id modulo 100 as two digits: character_id_ 1203 gives
	/// "character_full_name_03". A missing costume or text, or an unknown kind, returns the
	/// fallback text.
	/// </summary>
	public string GetCharacterNameFromGachaId(int in_gacha_id, int in_type)
	{
		string ret = string.Empty;

		if (in_type == (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON)
		{
			return ret;
		}

		ret = "読み込み失敗";

		if (in_type == (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME)
		{
			DictionaryCostume cos = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(in_gacha_id);
			if (cos != null)
			{
				int without_version = cos.character_id_ % 100;
				string key = "character_full_name_" + without_version.ToString("D2");
				TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData(key);
				if (text_data != null)
				{
					ret = text_data.text;
				}
			}
		}
		else
		{
			Debug.LogWarning("NotType " + in_type + ":" + in_gacha_id);
		}

		if (ret == string.Empty)
		{
			ret = " ";
		}
		return ret;
	}

	/// <summary>
	/// Same result as GetCharacterNameFromGachaId, with both horizontal dash characters replaced by
	/// a full-width vertical bar.
	/// </summary>
	public string GetCharacterNameFromGachaIdVertical(int in_gacha_id, int in_type)
	{
		string ret = GetCharacterNameFromGachaId(in_gacha_id, in_type);

		ret = ret.Replace("ー","｜");
		ret = ret.Replace("−","｜");

		return ret;
	}

	/// <summary>
	/// Returns the same key prefixes GetNameFromGachaId uses, or an empty string for any other
	/// kind.
	/// </summary>
	public string GetNameIndex(int in_type)
	{
		string ret = string.Empty;

		switch (in_type)
		{
		case (int)GameDefine.ITEM_KIND.ITEM_KIND_COSTUME:
			ret = "character_cos_name_";
			break;

		case (int)GameDefine.ITEM_KIND.ITEM_KIND_WEAPON:
			ret = "character_wp_name_";
			break;
		}

		return ret;
	}

	/// <summary>
	/// Shares the "skill_name_" prefix with GetSubSkillNameFromId, so both return the same text for
	/// the same id.
	/// </summary>
	public string GetWeaponSkillNameFromId(int id)
	{
		return GetNameFromId("skill_name_", id);
	}

	public string GetSubSkillNameFromId(int id)
	{
		return GetNameFromId("skill_name_", id);
	}

	public string GetPassiveActionNameFromId(int id)
	{
		return GetNameFromId("passive_name_", id);
	}

	public string GetAbilityNameFromId(int id)
	{
		return GetNameFromId("ability_name_", id);
	}


	/// <summary>
	/// Builds the key as prefix plus the decimal id, for example "passive_name_" and 42 give
	/// "passive_name_42". When no text exists it returns the empty-slot placeholder, never null.
	/// </summary>
	private string GetNameFromId(string in_base_key, int id)
	{
		string ret;
		string key = in_base_key;
		key += id.ToString();
		TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData(key);
		if (text_data != null)
		{
			ret = text_data.text;
		}
		else
		{
			ret = default_skill_name;
		}

		return ret;
	}

}
