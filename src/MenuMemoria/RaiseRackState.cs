/*
 * Handles the screen that raises a memoria's rack. On entering, it checks whether the user holds a
 * memoria with the base's id, a memoria with its parent id, or a given item. That result decides,
 * through SetData on a spawned raise-rack page, whether a material can be chosen. A magic-stone
 * cost display is also spawned. Choosing a cost switches to material selection with the base and
 * parent ids as the allowed choices. Executing runs a chain of checks: no material means stone and
 * goes straight on; otherwise rarity 3 or more, and then a skill total above the material's rack,
 * each ask for confirmation. The chain ends in MemoriaSkillConnectState.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace MenuMemoria {
  public class RaiseRackState : MemoriaStateBase {
    UserEquipParam base_;
    UserEquipParam material_;
    /// <summary>
    /// Comes from the constructor's use_stone argument and is passed unchanged to the page and to
    /// material selection.
    /// </summary>
    bool is_material_selected_;
    /// <summary>
    /// Holds the base's id and its parent's id, the only master ids material selection may offer.
    /// </summary>
    List<int> selectable_master_ids_;
    
    public RaiseRackState(UserEquipParam raise_target, UserEquipParam material, bool use_stone) {
      this.base_ = raise_target;
      this.material_ = material;
      this.is_material_selected_ = use_stone;
    }

    public override void OnEnter(MemoriaStateCtrl context) {
      button_system.back_key.Push(OnBackKey);
      button_system.back_key.enabled = true;

      context.memoria_main.SetOpenInfoButton(this.base_, () => context.model_camera_.depth = 10);

      var user = game_system.data_system.user_param;

      // 基本素材がメモリア一覧にあるか
      var list = base_.kind_ == MemoriaKind.Costume ? user.costume_list : user.weapon_list;
      // Any owned entry with a matching id counts. base_ itself is not excluded from this check.
      bool is_base_exist = list.Any(eq => eq.id == base_.id);

      // 派生元素材がメモリア一覧にあるか
      var parent_id = base_.GetDictionaryData().parent_id;
      // Searches the costume list when the parent id's kind is costume, and the weapon list for
      // every other kind.
      var parent_list = Seven.GetDictionaryKind_Enum(parent_id) == GameDefine.TYPE.ITEM_TYPE_COSTUME ? user.costume_list : user.weapon_list;
      bool is_parent_exist = parent_list.Any(eq => eq.id == parent_id);

      // ドミネイターの唸り石が使われているか
      bool is_unique_material_using = user.item_list.Any(item => item.id == 70400001);

      selectable_master_ids_ = new List<int> { base_.id, parent_id };

      // ラック上げメモリア選択スキン生成
      var selection_icon_transform = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.RaiseRackPage);
      var selection_icon_panel = selection_icon_transform.GetComponent<MemoriaRaiseRackPage>();
      // The last argument is true when at least one of the three holdings checked above is
      // present.
      selection_icon_panel.SetData(this.base_, this.material_, this.is_material_selected_, is_base_exist || is_parent_exist || is_unique_material_using);
      selection_icon_panel.execute_button_callback = this.OnExecuteButton;
      selection_icon_panel.cost_select_button_callback = this.OnCostSelectButton;

      // The model is loaded only when arriving from one of the two selection states. From any
      // other state the current model is kept.
      if (context.PreviousStateIs<SelectRaiseRackEquipState>() ||
          context.PreviousStateIs<SelectRaiseRackMaterialState>()) {
        context.model_initializer.LoadMemoriaModel(this.base_);
      }

      // コスト表示を生成
      var cost_transform = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.CostAmount);
      var cost_panel = cost_transform.GetComponent<CostAmount>();
      cost_panel.mode_ = CostAmount.Mode.ShowHolding;
      cost_panel.show_kind = CommonCostUI.CostKind.MagicStone;

      context.memoria_main.menu_name.guidance_id = 4;
    }

    public override void OnExit(MemoriaStateCtrl context) {
      owner.memoria_main.DespawnOpenInfoButton();
      button_system.back_key.Pop();
      button_system.back_key.enabled = false;

      // CheckChangesRaiseRackStateでラック上げ素材選択スキップした場合はメニュー名表示くんを元に戻す
      if (owner.memoria_main != null &&
          owner.memoria_main.menu_name != null) {
        owner.memoria_main.menu_name.guidance_id = -1;
      }
    }

    private void OnBackKey() {
      owner.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.RaiseRackPage);
      owner.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.CostAmount);
      owner.model_initializer.Release();
      // Despawns both prefabs and releases the model, because OnExit does not.
      SetState(new SelectRaiseRackEquipState());
    }

    private void OnCostSelectButton(bool exec) {
      if (exec) {
        owner.model_initializer.Release();
        // Releases the model before moving to material selection and carries over the current
        // choice and the allowed ids.
        SetState(new SelectRaiseRackMaterialState(this.base_, this.material_, this.is_material_selected_, selectable_master_ids_));
      } else {
        CreateErrorPopup("memoria_header_selection_failed", "memoria_no_material_and_stone");
      }
    }

    private void OnExecuteButton(bool exec) {
      if (exec) {
        CheckMaterialType();
      } else if (this.material_ != null && !this.material_.can_be_material) {
        if (this.material_.is_lock && this.material_.is_main) {
          CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_and_locked");
        } else if (this.material_.is_lock) {
          CreateErrorPopup("memoria_header_selection_failed", "memoria_is_locked_equip");
        } else if (this.material_.is_main) {
          CreateErrorPopup("memoria_header_selection_failed", "memoria_is_support_equip");
        }
      } else {
        CreateErrorPopup("memoria_header_selection_failed", "memoria_material_required");
      }
    }

    private void CheckMaterialType() {
      // A null material means stone is used, so the rarity and skill checks are skipped.
      if (this.material_ == null) {
        // 石
        TransitToConnectState();
      } else {
        // メモリア(レアリティチェック)
        CheckRarity();
      }
    }

    private void CheckRarity() {
      // ルビーレアまたはルビー召還が混ざっている場合
      if (material_.rare >= 3) {
        // Accepting continues to CheckHighSkill. The null callback leaves cancel doing nothing
        // further.
        CreateSelectPopup("memoria_header_agreement_material", "memoria_agreement_high_rare", CheckHighSkill, null);
      } else {
        CheckHighSkill();
      }
    }
    
    private void CheckHighSkill() {
      // スキルの上限を安易に調べる方法がないのでここでチェック。
      var material_skill_list = new EquipSkillList(this.material_);
      var unlocked_skill_list = material_skill_list.all_skills_but_dummy.Where(skill => skill.is_unlocked).ToList();

      int skill_num_sum = unlocked_skill_list.Count;
      int skill_lv_sum = unlocked_skill_list.Sum(skill => skill.skill_level);

      // Example: three unlocked skills at levels 2, 4 and 1 sum to 7, minus 3 gives 4. With a
      // material rack of 3, 4 > 3 asks for confirmation.
      int skill_cap = skill_lv_sum - skill_num_sum;

      bool is_skill_cap_over = skill_cap > this.material_.rack;

      // スキルの上限を超えている場合
      if (is_skill_cap_over) {
        CreateSelectPopup("memoria_header_agreement_material", "memoria_agreement_high_skill",
            TransitToConnectState, null);
      } else {
        TransitToConnectState();
      }
    }

    private void TransitToConnectState() {
      // Both the stone path (material_ null) and the memoria path end in this same connect state.
      SetState(new MemoriaSkillConnectState(this.base_, this.material_));
    }
  }
}
