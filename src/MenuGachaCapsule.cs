/*
 * Controls one gacha result capsule. CreateIcon resets the capsule, spawns an equipment icon from
 * the pool with a 1000 upward offset and fills it from the item data, while the capsule sprite
 * stays shown. OpenCapsule starts a coroutine that may play an open effect and short waits, then
 * swaps the capsule for the icon at y -10 and calls the completion callback. Skip sets a flag that
 * cuts the waits short and shows the icon at once; two further setters pick the capsule look by
 * rarity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.UI;

//ガチャのカプセルちゃん
public class MenuGachaCapsule : MonoBehaviour 
{
	/// <summary>
	/// Receives this capsule's item data on a long press; CreateIcon sets it.
	/// </summary>
	public MenuGachaCapsuleCallBack call_back_;
	private bool new_flag_;

	private int level_;

	[HideInInspector]
	public bool skip_flag_ = false;
	
	public GetGachaItemData item_data_;
	
	private int item_kind_;

	private Transform icon_;

	/// <summary>
	/// Offset that keeps a fresh icon away from the capsule position until opening moves it to y
	/// -10.
	/// </summary>
	private float remote_y_ = 1000;
	private PoolSystem pool_;

	[SerializeField] private UISprite capsule_icon_;
	[SerializeField]
	private List<Transform> prefab_list_ = new List<Transform>();

	[SerializeField] private Transform openeffect_prefab_;
	private Transform openeffect_tf_;
	[SerializeField] private Transform[] auraeffect_prefab_;
	private Transform auraeffect_tf_;
	[SerializeField] private Transform auraeffect_parent_tf_;

	[SerializeField]
	private GameObject new_label_;


	private void Awake()
	{
		pool_ = GameSystem.instance.pool_system;
	}

	public void CreateIcon(int item_kind, GetGachaItemData item_data, MenuGachaCapsuleCallBack in_call_back)
	{
		call_back_ = in_call_back;
		int prefab_index = 0;
		Reset();
		item_data_ = item_data;
		item_kind_ = item_kind;
		// Kind 3 uses prefab 0 and kind 2 uses prefab 1; any other kind logs a warning, spawns
		// prefab 0 and leaves the icon uninitialised.
		if (item_kind == 3)
		{
			prefab_index = 0;
		}
		else if (item_kind == 2)
		{
			prefab_index = 1;
		}
		else
		{
			Debug.LogWarning("Invalied Type " + item_kind);
		}

		icon_ = pool_.Spawn("Menu", prefab_list_[prefab_index], 
			Vector3.zero, Quaternion.identity,base.transform);

		icon_.transform.localPosition = new Vector3(0, -10 + remote_y_, 0);
		icon_.transform.localScale = Vector3.one;
		icon_.gameObject.SetActive(true);


		// This call also stores level_, which SetLevel below reads.
		UserEquipParam data = SetUserEquipParam(item_kind, item_data);

		//アイコンのイニシャライズ
		if (item_kind == 3)
		{
			var icon = icon_.GetComponent<MenuEquipIcon>();
			
			icon.InitIcon(data);
			icon.SetNewIcon(new_flag_);
			icon.SetBonusIcon();
			icon.SetRare();
			icon.SetLevel(level_);
		}
		else if (item_kind == 2)
		{
			var icon = icon_.GetComponent<MenuEquipIcon>();
			
			icon.InitIcon(data);
			icon.SetNewIcon(new_flag_);
			icon.SetBonusIcon();
			icon.SetRare();
			icon.SetLevel(level_);
		}

		capsule_icon_.gameObject.SetActive(true);

		DataSystem data_system = GameSystem.instance.data_system;
		if (item_kind == 3)
		{
			DictionaryWeapon weapon_data = null;
			//武器は配布することはないと思うのでnullはとばす
			weapon_data = data_system.dictionary_data_system.GetWeaponDictionary(data.id);
			if (weapon_data == null)
			{
				return;
			}
		}
		else if (item_kind == 2)
		{
			DictionaryCostume costume_data = null;
			//衣装を持っていない時はすとっぷ
			costume_data = data_system.dictionary_data_system.GetCostumeDictionary(data.id);
			if (costume_data == null)
			{
				return;
			}
		}
	}

	private UserEquipParam SetUserEquipParam(int item_kind, GetGachaItemData item_data)
	{
		UserEquipParam user_equip_param = new UserEquipParam(item_data.equip_data_);

		level_ = user_equip_param.level;

		//new ON/OFF
		user_equip_param.new_flag = item_data.new_get;

		//衣装スキルとか初期だと出せないのでｵﾌ
		user_equip_param.skill_level.Clear();

		return user_equip_param;
	}

	public void OpenCapsule(Action call_back, bool quick = false, bool new_item = true)
	{
		StartCoroutine(WaitAnime(call_back, quick, new_item));
	}

	//カプセルを開けるアニメーション
	private IEnumerator WaitAnime(Action call_back ,bool quick = false, bool new_item = true)
	{
		//star1だけはeffのスキップ、quickの時もエフェクトまわさない
		bool open_effect = true;
		// The effect is skipped only for a quick open of an item whose still flag is false; for
		// example, a quick open with still true still plays it.
		if (item_data_.still == false && quick == true)
		{
			open_effect = false;
		}
		else
		{
			open_effect = true;
		}

		if (open_effect == true)
		{
			GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySEGachaOpenCapsule();

			//openエフェクト
			if (quick == false && skip_flag_ == false)
			{
				// The effect is kept in a field so Skip can hide it and this coroutine can despawn
				// it.
				openeffect_tf_ = pool_.Spawn("Menu", openeffect_prefab_, 
					Vector3.zero, Quaternion.identity,base.transform);
				openeffect_tf_.localPosition = new Vector3(0, -10, 0); 
				openeffect_tf_.localScale = Vector3.one;
				if (openeffect_tf_.gameObject.GetComponent<RenderFrontThanNGUI>() == null)
				{
					openeffect_tf_.gameObject.AddComponent<RenderFrontThanNGUI>();
				}

				float wait_time = 0.1f;
				// Three 0.1 s waits, about 0.3 s in total, each checked against the skip flag so
				// Skip ends them early.
				for (int j = 0; j < 3; j++)
				{
					if (skip_flag_) { break; }
					yield return new WaitForSeconds(wait_time);
				}

			}
			//カプセル→キャラアイコン
			capsule_icon_.gameObject.SetActive(false);
			icon_.localScale = Vector3.one;
			icon_.transform.localPosition = new Vector3(0, -10, 0);

			//new0のものはガチャを回してすぐでるようにしていたが
			//svr側で変わるっぽいので間は空ける
			if (new_item == false && quick == false && skip_flag_ == false)
			{
				float wait_time = 0.1f;
				// Items that are not new get seven more waits, about 0.7 s, before the icon shows.
				for (int j = 0; j < 7; j++)
				{
					if (skip_flag_) { break; }
					yield return new WaitForSeconds(wait_time);
				}
			}
			icon_.gameObject.SetActive(true);
			//openエフェクトけす
			if (openeffect_tf_ != null)
			{
				pool_.Despawn("Menu", openeffect_tf_);
				openeffect_tf_ = null;
			}
		}
		else
		{
			icon_.gameObject.SetActive(true);
			capsule_icon_.gameObject.SetActive(false);
			icon_.transform.localPosition = new Vector3(0, -10, 0);
		}

		//newONが一度しか反応しないように
		new_flag_ = false;

		//アニメ完了コールバック;
		call_back();
	}

	/// <summary>
	/// A running open coroutine sees skip_flag_ at its next check, finishes, and still calls its
	/// own callback.
	/// </summary>
	public void Skip()
	{
		if (icon_ != null)
		{
			icon_.localScale = Vector3.one;
			icon_.gameObject.SetActive(true);
			capsule_icon_.gameObject.SetActive(false);
			icon_.localPosition = new Vector3(0, -10, 0);
		}

		if (openeffect_tf_ != null)
		{
			// The effect is moved away and scaled to zero rather than despawned, since the open
			// coroutine despawns it.
			openeffect_tf_.localPosition = new Vector3(0, -1000, 0);
			openeffect_tf_.localScale = Vector3.zero;
		}
		skip_flag_ = true;

		//コールバック呼ばない
	}

	/// <summary>
	/// Rarity 5, 4 and 3 each get their own sprite; any other value, including out-of-range ones,
	/// gets the rare01 sprite.
	/// </summary>
	public void SetSpriteName(int rare)
	{
		if ( rare == 5 )
		{
			capsule_icon_.spriteName = "gacha_capsule_rare04";
			return;

		}
		else if ( rare == 4 )
		{
			capsule_icon_.spriteName = "gacha_capsule_rare03";

			return;
		}
		else if ( rare == 3 )
		{
			capsule_icon_.spriteName = "gacha_capsule_rare02";
			return;
		}
		capsule_icon_.spriteName = "gacha_capsule_rare01";
	}

	public void SetCapsuleAura(int rare)
	{
		// Only rarity 4 (prefab 0) and rarity 5 (prefab 1) get an aura; the old aura is despawned
		// first, so this field holds at most one.
		int eff_id = -1;

		if (rare == 5)
		{
			eff_id = 1;
		}
		else if (rare == 4)
		{
			eff_id = 0;
		}
		if (auraeffect_tf_ != null)
		{
			pool_.Despawn("Gacha", auraeffect_tf_);
			auraeffect_tf_ = null;
		}

		if (eff_id >= 0)
		{
			auraeffect_tf_ = pool_.Spawn("Gacha", auraeffect_prefab_[eff_id], 
				Vector3.zero, Quaternion.identity,base.transform);
			auraeffect_tf_.parent = auraeffect_parent_tf_;
			auraeffect_tf_.localPosition = new Vector3(0, -10, 0);
			auraeffect_tf_.localScale = Vector3.one;
			auraeffect_tf_.gameObject.AddComponent<MenuGachaRenderCtrl>();
		}
	}

	public void SetNew(bool new_flag)
	{
		new_flag_ = new_flag;
	}

	/// <summary>
	/// Redraws the new mark from new_flag_, which is false after any open; for kinds 2 and 3 it
	/// needs an icon from CreateIcon.
	/// </summary>
	public void UpdateNew()
	{

		//アイコンのイニシャライズ
		if (item_kind_ == 3)

		{
			var icon = icon_.GetComponent<MenuEquipIcon>();
			icon.SetNewIcon(new_flag_);	
			icon.SetBonusIcon();
		}
		else if (item_kind_ == 2)
		{
			var icon = icon_.GetComponent<MenuEquipIcon>();
			icon.SetNewIcon(new_flag_);
			icon.SetBonusIcon();
		}
	}

	/// <summary>
	/// CreateIcon also calls this, so reusing a capsule returns its old icon to the pool first.
	/// </summary>
	public void Reset()
	{
		skip_flag_ = false;
		capsule_icon_.gameObject.SetActive(true);
		if (icon_ != null)
		{
			pool_.Despawn("Menu", icon_);
			icon_ = null;
		}

		new_label_.SetActive(false);
	}

	private void PushLongCapsule()
	{
		// call_back_ must be set first, normally by CreateIcon.
		call_back_(item_data_);
	}
}
