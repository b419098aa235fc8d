/*
 * Shows a preview of a memoria's awakening and checks whether the user owns the materials it
 * needs. Init spawns pooled icons once, and every Set method indexes into those icon lists
 * afterwards. SetStatus fetches the awake cost into awake_ and loads the target dictionary entry,
 * then fills the labels: the after-awakening stats, the before/after memoria icons and the first
 * skill that changes. SetNeedMaterial reads awake_, so it depends on SetStatus having run first.
 * It matches each material entry against the user's costumes and weapons and collects the matches
 * into main_.arosal_list. The result goes into is_cost_ok_, which IsCanExe and OnExePush read to
 * allow or refuse execution.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient;
using WebClient.Struct;
using BattleParam;

using System.Linq;
using System;

namespace MenuMemoria {
	public class MemoriaArosalWindow : MemoriaWindowBase {
		[Header("Arosal")]
		[SerializeField] Transform icon_prefab_;

		/// <summary>
		/// SetStatus writes to index 0 (current memoria) and index 1 (after awakening), so at least
		/// two parents are needed.
		/// </summary>
		[SerializeField] List<Transform> memoria_icon_parent_list_;
		List<MenuCommonIcon> memoria_icon_list_;

		/// <summary>
		/// Uses the same indexing as the memoria icons: 0 is the skill that is lost and 1 is the
		/// skill that replaces it.
		/// </summary>
		[SerializeField] List<Transform> skill_icon_parent_list_;
		List<MenuCommonIcon> skill_icon_list_;

		/// <summary>
		/// One icon per material slot. SetNeedMaterial also indexes the label list by the same slot
		/// index, so that list needs at least as many entries as there are icons.
		/// </summary>
		[SerializeField] List<Transform> item_icon_parent_list_;
		List<MenuCommonIcon> item_icon_list_;

		/// <summary>
		/// Null means no awake cost was found. Each path then clears its display, and IsCanExe
		/// refuses.
		/// </summary>
		DicAwakeCost awake_;
		List<UserEquipParam> memoria_list_;

		/// <summary>
		/// Filled by IsSameSkillID. Stays 0 when no skill slot differs, and 0 is then also what
		/// gets named and shown as an icon.
		/// </summary>
		int before_skill_id_ = 0;
		DictionaryEquipBase after_dictionary_;
		int after_skill_id_ = 0;

		/// <summary>
		/// Becomes true only when SetNeedMaterial has checked every material slot and none failed.
		/// </summary>
		bool is_cost_ok_ = false;

		public MemoriaArosalWindow() {
		}

		/// <summary>
		/// The icon lists are built only here, so Init must run before any Set or Clear method
		/// touches an icon index.
		/// </summary>
		public override void Init(MemoriaMain main) {
			base.Init(main);
			InitMemoriaIcon();
			InitSkillIcon();
			InitItemIcon();
		}

		protected override void SetStatus(List<UILabel> label) {
			// On a null cost, the labels and icons are cleared and the method returns before
			// after_dictionary_ is reassigned.
			awake_ = GetAwakeCost();
			if(awake_ == null) {
				ClearStatus(label);
				return;
			}

			// GetStatus and IsSameSkillID both read this entry, so it must be assigned before
			// either of them is called.
			after_dictionary_ = main_.GetDictionary(awake_.after_memoria_id);

			// ステータス
			BattleParam.EquipmentParam status = GetStatus();

			// メモリア
			SetMemoriaIcon(0, equip_param_.id);
			SetMemoriaIcon(1, awake_.after_memoria_id);

			// 最大HP
			label[1].text = status.max_hp_.ToString("#,0");

			// 攻撃力
			label[2].text = status.attack_.ToString("#,0");

			// 防御力
			label[3].text = status.defense_.ToString("#,0");

			// スキル
			IsSameSkillID();
			// The return value of IsSameSkillID is ignored. Only the two fields it sets are used
			// here.
			label[4].text = before_skill_id_.GetName();
			label[5].text = 1.ToString();
			label[6].text = 9.ToString();
			SetSkillIcon(0, before_skill_id_);
			label[7].text = after_skill_id_.GetName();
			label[8].text = 1.ToString();
			label[9].text = 9.ToString();
			SetSkillIcon(1, after_skill_id_);
		}

		/// <summary>
		/// Takes the stats from the after-awakening dictionary entry's max_param_, but the name
		/// from the current equip id.
		/// </summary>
		protected override BattleParam.EquipmentParam GetStatus() {
			BattleParam.EquipmentParam e = new BattleParam.EquipmentParam();

			BattleParam.ParamBase dp = after_dictionary_.max_param_;

			e.name_			= equip_param_.id.GetName();
			e.max_hp_		= dp.max_hp_;
			e.attack_		= dp.attack_;
			e.defense_		= dp.defense_;
			e.speed_		= dp.speed_;
			e.critical_power_= dp.critical_power_;
			e.critical_rate_ = dp.critical_rate_;

			return e;
		}

		/// <summary>
		/// Item id 0 empties every memoria icon and skill icon slot.
		/// </summary>
		protected override void ClearStatus(List<UILabel> label) {
			base.ClearStatus(label);

			for(int i=0; i<memoria_icon_list_.Count; i++) {
				SetMemoriaIcon(i, 0);
			}

			for(int i=0; i<skill_icon_list_.Count; i++) {
				SetSkillIcon(i, 0);
			}
		}

		/// <summary>
		/// Resets is_cost_ok_ first, so an early return on a null cost leaves execution blocked.
		/// The owned list is rebuilt from costumes and then weapons on every call.
		/// </summary>
		protected override void SetNeedMaterial(List<UILabel> label) {
			is_cost_ok_ = false;

			if(awake_ == null) {
				ClearNeedMaterial(label);
				return;
			}

			UserParam u = GameSystem.instance.data_system.user_param;

			if(memoria_list_ == null) {
				memoria_list_ = new List<UserEquipParam>();
			}
			memoria_list_.Clear();
			memoria_list_.AddRange(u.costume_list);
			memoria_list_.AddRange(u.weapon_list);

			is_cost_ok_ = true;
			// IsTargetMemoriaCost appends to arosal_list on success. Clearing it first stops
			// matches from an earlier call from piling up.
			main_.arosal_list.Clear();
			for(int i=0; i<item_icon_list_.Count; i++) {

				// Example: with 3 item icons and 2 material entries, slot 2 is shown empty in the
				// normal colors and does not affect is_cost_ok_.
				if(i >= awake_.material_datas.Count) {
					SetItemIcon(i, 0, true);
					SetItemText(label[i], 0, true);
					continue;
				}

				DicAwakeMaterialData c = awake_.material_datas[i];
				bool is_ok = IsTargetMemoriaCost(c);
				// The loop keeps going after a failure, so every slot is still drawn with its own
				// ok or not-ok color.
				if(!is_ok) {
					is_cost_ok_ = false;
				}
				SetItemIcon(i, c.master_id, is_ok);
				// The text shows the required rack level (ruck), not the number of pieces
				// required.
				SetItemText(label[i], c.ruck, is_ok);
			}
		}

		protected override void ClearNeedMaterial(List<UILabel> label) {
			base.ClearNeedMaterial(label);
			for(int i=0; i<item_icon_list_.Count; i++) {
				SetItemIcon(i, 0, true);
				SetItemText(label[i], 0, true);
			}
		}

		/// <summary>
		/// The index is ignored. The result depends only on the fields set by SetStatus and
		/// SetNeedMaterial.
		/// </summary>
		protected override bool IsCanExe(int index) {
			if(awake_ == null) {
				return false;
			}
			if(!is_cost_ok_) {
				return false;
			}
			return true;
		}

		protected override void OnExePush(int index) {
			if(IsCanExe(index)) {
				MemoriaSoundManager.PlaySeSelect();
				// Only raises a flag on main_. The awakening itself is not run here.
				main_.is_exe_push = true;
			} else {
				MemoriaSoundManager.PlaySeBeep();
			}
		}

		//==================================
		// icon
		//==================================
		void InitMemoriaIcon() {

			var pool = GameSystem.instance.pool_system;
			
			memoria_icon_list_ = new List<MenuCommonIcon>(memoria_icon_parent_list_.Count);
			memoria_icon_list_.Clear();
			
			foreach(Transform parent in memoria_icon_parent_list_) {
				Transform icon_tr = null;
				// All three icon kinds come from the same "Memoria" pool group and prefab. They
				// differ only in their parent and scale.
				icon_tr = pool.Spawn("Memoria", icon_prefab_,
					Vector3.zero, Quaternion.identity, parent
				);
				icon_tr.localPosition = Vector3.zero;
				icon_tr.localScale = Vector3.one * 0.7f;

				memoria_icon_list_.Add(icon_tr.GetComponent<MenuCommonIcon>());
			}
		}
		void SetMemoriaIcon(int index, int item_id) {
			MenuCommonIcon mci = memoria_icon_list_[index];
			mci.SetIcon(item_id, false);
		}

		void InitSkillIcon() {

			var pool = GameSystem.instance.pool_system;
			
			skill_icon_list_ = new List<MenuCommonIcon>(skill_icon_parent_list_.Count);
			skill_icon_list_.Clear();
			
			foreach(Transform parent in skill_icon_parent_list_) {
				Transform icon_tr = null;
				icon_tr = pool.Spawn("Memoria", icon_prefab_,
					Vector3.zero, Quaternion.identity, parent
				);
				icon_tr.localPosition = Vector3.zero;
				// Skill icons are scaled to 0.4, smaller than the 0.7 used for memoria and item
				// icons.
				icon_tr.localScale = Vector3.one * 0.4f;

				skill_icon_list_.Add(icon_tr.GetComponent<MenuCommonIcon>());
			}
		}
		void SetSkillIcon(int index, int item_id) {
			MenuCommonIcon mci = skill_icon_list_[index];
			mci.SetIcon(item_id, false);
		}

		void InitItemIcon() {

			var pool = GameSystem.instance.pool_system;
			
			item_icon_list_ = new List<MenuCommonIcon>(item_icon_parent_list_.Count);
			item_icon_list_.Clear();
			
			foreach(Transform parent in item_icon_parent_list_) {
				Transform icon_tr = null;
				icon_tr = pool.Spawn("Memoria", icon_prefab_,
					Vector3.zero, Quaternion.identity, parent
				);
				icon_tr.localPosition = Vector3.zero;
				icon_tr.localScale = Vector3.one * 0.7f;

				item_icon_list_.Add(icon_tr.GetComponent<MenuCommonIcon>());
			}
		}
		void SetItemIcon(int index, int item_id, bool is_ok) {
			MenuCommonIcon mci = item_icon_list_[index];
			mci.SetIcon(item_id, false);
			// Items the user cannot supply are tinted gray. Satisfied or empty slots stay white.
			Color c;
			if(is_ok) {
				c = Color.white;
			} else {
				c = Color.gray;
			}

			mci.SetColor(c, false);
		}

		void SetItemText(UILabel label, int item_rack, bool is_ok) {
			// A rack of 0 or less shows "---". Otherwise the label shows a prefix followed by the
			// number.
			label.text = item_rack > 0 ? "精錬度 " + item_rack : "---";

			Color c;
			if(is_ok) {
				c = Color.black;
			} else {
				c = Color.red;
			}
			label.color = c;
		}
		
		/// <summary>
		/// Collects owned memoria that have the cost's master id. It skips the memoria being
		/// awakened and any instance id already taken. The cost fails if fewer than num match, or
		/// if any match, not only the first num, has a rack below ruck. Example: num 1, ruck 3,
		/// owned racks 5 and 2 gives two matches; the count passes, but 2 &lt; 3 fails. On success
		/// every match is added to main_.arosal_list.
		/// </summary>
		bool IsTargetMemoriaCost(DicAwakeMaterialData cost) {
			List<UserEquipParam> material_list = new List<UserEquipParam>();
			List<int> rack_list = new List<int>();
			foreach(var param in memoria_list_) {
				if(param.id != cost.master_id) {
					continue;
				}

				if(param.instance_id == equip_param_.instance_id) {
					continue;
				}
				if(material_list.Exists(_s => { return _s.instance_id == param.instance_id; })) {
					continue;
				}

				material_list.Add(param);
				rack_list.Add(param.rack);
			}

			if(material_list.Count < cost.num) {
				return false;
			}

			foreach(int rack in rack_list) {
				if(rack < cost.ruck) {
					return false;
				}
			}

			main_.arosal_list.AddRange(material_list);
			return true;
		}

		/// <summary>
		/// Walks the current skill list and returns true at the first slot where the after list
		/// differs, storing both ids. The after list must be at least as long as the current one.
		/// Example: [10,20,30] against [10,25,30] gives 20 and 25.
		/// </summary>
		bool IsSameSkillID() {
			List<int> skill_list = dictionary_equip_.skill_;
			List<int> after_skill_list = after_dictionary_.skill_;

			before_skill_id_= 0;
			after_skill_id_ = 0;

			for(int i=0; i<skill_list.Count; i++) {
				if(skill_list[i] != after_skill_list[i]) {
					before_skill_id_ = skill_list[i];
					after_skill_id_ = after_skill_list[i];
					return true;
				}
			}
			return false;
		}
	}
}
