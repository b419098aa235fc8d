/*
 * Runs the powerup screen for a single memoria. On entering, it sets up the back key, the info
 * button, a strengthen-stone cost display and a tab prefab, then loads the character model.
 * Returning from one of the effect or connect states only refreshes the tab page. Otherwise the
 * tabs are initialized with OnPageShown, and a popup action is attached to tab 2 when symbols are
 * locked or none is attached. Each page's callback receives an exec flag: true switches to a
 * connect state, and false opens a popup explaining why the action is refused. The back key
 * despawns what OnEnter spawned before switching to equip selection, because OnExit does not
 * despawn it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria {
  public class PowerupTabState : MemoriaStateBase {
    private UserEquipParam powerup_target_;
    /// <summary>
    /// Captured from the symbol page when tab 2 is shown, then handed to MemoriaEmblemConnectState.
    /// It keeps its default value until that page has been shown.
    /// </summary>
    private KeyValuePair<CommonCostUI.CostKind, int> symbol_cost_;

    public PowerupTabState(UserEquipParam powerup_target) {
      this.powerup_target_ = powerup_target;
    }

    // ----- MemoriaStateBase -----

    public override void OnEnter(MemoriaStateCtrl context) {
      // Pushed here and popped in OnExit, so each enter/exit pair leaves the back-key stack
      // balanced.
      button_system.back_key.Push(BackToEquipSelection);
      button_system.back_key.enabled = true;

      // Raises the model camera's depth to 10 when the info button is used.
      context.memoria_main.SetOpenInfoButton(this.powerup_target_, () => context.model_camera_.depth = 10);

      // コスト表示を生成
      var cost_transform = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.CostAmount);
      var cost_panel = cost_transform.GetComponent<CostAmount>();
      cost_panel.mode_ = CostAmount.Mode.ShowHolding;
      cost_panel.show_kind = CommonCostUI.CostKind.StrengthenStone;

      // パワーアップタブ生成
      var tab_transform = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.PowerupTab);
      var tab_view = tab_transform.GetComponent<Common.UI.TabManagerForSpawn>();

      // 戻って来たときはタブ表示だけ更新する
      if (owner.PreviousStateIs<MemoriaEmblemEffectState>() ||
          owner.PreviousStateIs<MemoriaTrainingEffectState>() ||
          owner.PreviousStateIs<MemoriaEvolutionEffectState>() ||
          owner.PreviousStateIs<MemoriaTrainingConnectState>() ||
          owner.PreviousStateIs<MemoriaEvolutionConnectState>() ||
          owner.PreviousStateIs<MemoriaEmblemConnectState>()) {
        // This path skips Initialize and the model load, and assumes the tabs and model from the
        // earlier visit are still in place.
        tab_view.UpdatePage();
        return;
      }

      // Index 2 of content_open_status is the symbol unlock flag checked here. While it is 0, tab
      // 2 is given the locked-popup action.
      if (game_system.data_system.user_param.content_open_status[2] == 0) {
        // シンボルの機能が未解放
        tab_view.Initialize(null, OnPageShown, OnPageShown, new Dictionary<int, System.Action> { {2, ShowSymbolLocked } });  
      } else if (powerup_target_.symbol.Count == 0) {
        // シンボルが未装着
        tab_view.Initialize(null, OnPageShown, OnPageShown, new Dictionary<int, System.Action> { { 2, ShowSymbolNotAttached } });
      } else {
        // No override actions are passed, so every tab, including the symbol tab, is handled only
        // through OnPageShown.
        tab_view.Initialize(null, OnPageShown, OnPageShown);
      }
      // キャラモデルを生成
      context.model_initializer.LoadMemoriaModel(this.powerup_target_);
    }

    /// <summary>
    /// Releases the model and despawns both spawned prefabs before changing state. OnExit leaves
    /// those prefabs alone.
    /// </summary>
    void BackToEquipSelection() {
      owner.model_initializer.Release();
      owner.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.PowerupTab);
      owner.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.CostAmount);
      SetState(new SelectPowerupEquipState());
    }

    public override void OnExit(MemoriaStateCtrl context) {
      owner.memoria_main.DespawnOpenInfoButton();
      button_system.back_key.Pop();
      button_system.back_key.enabled = false;

      // 次が強化アイテム選択だったら装備一覧アイコン画面の前に戻す(キャラモデル対策)
      if (context.NextStateIs<SelectPowerupEquipState>()) {
        // Moves the icon window back in front when returning to equip selection, so the character
        // model does not cover it.
        context.memoria_main.ReOrderSelector(MemoriaMain.MemoriaPrefabKind.MenuIconWindow);
      }

      // CheckChangesPowerupStateで
      // 強化アイテム強化選択をスキップした場合は
      // メニュー名表示くんを元に戻す
      if (owner.memoria_main != null &&
          owner.memoria_main.menu_name != null) {
        // Pages 0 and 1 set the guidance id to 1 and 2. It is reset to -1 here on every exit.
        owner.memoria_main.menu_name.guidance_id = -1;
      }
    }

    private void ShowSymbolLocked() {
      PopupParam param = new PopupParam();
      param.header_text_key_ = "memoria_symbol_locked";
      param.popup_text_key_ = "memoria_symbol_locked_mission";
      param.popup_mode_ = PopupMode.Normal;
      // The popup's OK button just closes it.
      param.ok_call_back_ = popup_system.Close;

      popup_system.param_ = param;
      popup_system.OpenWindow();
    }

    private void ShowSymbolNotAttached() {
      PopupParam param = new PopupParam();
      param.header_text_key_ = "memoria_symbol_not_attached";
      param.popup_text_key_ = "memoria_symbol_how_attach";
      param.popup_mode_ = PopupMode.Normal;
      param.ok_call_back_ = popup_system.Close;

      popup_system.param_ = param;
      popup_system.OpenWindow();
    }

    // TabManagerForSpawnから呼び出される 
    private void OnPageShown(int page_index, GameObject page_object) {
      // Every page, whatever its index, must carry a MemoriaInfoBase that receives the target.
      // Pages other than 0 to 2 get nothing else.
      var info_base = page_object.GetComponent<MemoriaInfoBase>();
      info_base.SetData(powerup_target_);

      switch (page_index) {
        default:
          break;
        case 0:
        // メモリアパワーアップ
          var powerup_page = page_object.GetComponent<MemoriaPowerupPage>();
          // コールバック登録
          powerup_page.SetCallback(on_powerup_by_level, on_powerup_by_unit);
          // Page 0 sets guidance id 1 and page 1 sets 2. Page 2 leaves the guidance id unchanged.
          owner.memoria_main.menu_name.guidance_id = 1;
          GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("GUIDANCE_POWERUP_TAB_STATE");
          break;
        case 1:
          var evolution_page = page_object.GetComponent<MemoriaEvolutionPage>();
          // コールバック登録
          evolution_page.Setcallback(on_evolution);
          owner.memoria_main.menu_name.guidance_id = 2;
          GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("GUIDANCE_EVOLUTION_TAB_STATE");
          break;
        case 2:
          var symbol_page = page_object.GetComponent<MemoriaSymbolPage>();
          // コールバック登録
          symbol_page.Setcallback(on_powerup_symbol);
          // 強化に使用するメダルの情報
          symbol_cost_ = symbol_page.cost_id_amount_pair;
          GameSystem.instance.tutorial_system.Call_OnCommunicationEnded("GUIDANCE_SYMBOL_TAB_STATE");
          break;
      }
    }

    /// <summary>
    /// レベル上限値までなら->メモリア強化演出状態 <see cref="MemoriaTrainingEffectState"/>
    /// </summary>
    /// <param name="exec"></param>
    public void on_powerup_by_level(bool exec) {
      if (exec == true) {
        // １回の強化で上げるレベルは１レベルまで
        owner.memoria_main.training_cnt = 1;

        SetState(new MemoriaTrainingConnectState(this.powerup_target_));
      } else {
        var equip = this.powerup_target_;
        var max = equip.GetLevelMax();

        var param = new PopupParam() {
          header_text_key_ = "memoria_cant_powerup"
        };

        // MAXレベルだった場合
        if (max == equip.level) {
          param.popup_text_key_ = "memoria_already_max_level";
        }
        // 強化アイテムが足りない場合
        else {
          param.popup_text_key_ = "memoria_not_enough_powerup_stone";
        }

        param.popup_mode_ = PopupMode.Normal;
        param.ok_call_back_ = popup_system.Close;

        popup_system.param_ = param;
        popup_system.OpenWindow();
      }
    }

    /// <summary>
    /// レベル上限値まで強化->メモリア強化演出状態 <see cref="MemoriaTrainingEffectState"/>
    /// </summary>
    /// <param name="exec"></param>
    private void on_powerup_by_unit(bool exec) {
      if (exec == true) {
        // 強化最大レベル10まで強化する
        owner.memoria_main.training_cnt = Mathf.Min(this.powerup_target_.GetLevelMax() - this.powerup_target_.level, 10);

        SetState(new MemoriaTrainingConnectState(this.powerup_target_));
      } else {
        var equip = this.powerup_target_;
        var max = equip.GetLevelMax();

        var param = new PopupParam() {
          header_text_key_ = "memoria_cant_powerup"
        };

        // MAXレベルだった場合
        if (max == equip.level) {
          param.popup_text_key_ = "memoria_already_max_level";
        }
        // 強化アイテムが足りない場合
        else {
          param.popup_text_key_ = "memoria_not_enough_powerup_stone";
        }

        param.popup_mode_ = PopupMode.Normal;
        param.ok_call_back_ = popup_system.Close;

        popup_system.param_ = param;
        popup_system.OpenWindow();
      }
    }

    /// <summary>
    /// メモリア強化演出状態 <see cref="MemoriaEvolutionEffectState"/>
    /// </summary>
    /// <param name="exec"></param>
    private void on_evolution(bool exec) {
      if (exec == true) {
        SetState(new MemoriaEvolutionConnectState(this.powerup_target_));
      } else {
        var equip = this.powerup_target_;

        var param = new PopupParam() {
          header_text_key_ = "memoria_cant_evolution"
        };

        // Checked in this order: rarity 6 first, then whether the level is below its maximum, then
        // evolution stones as the remaining cause.
        if (equip.rare == 6) {
          param.popup_text_key_ = "memoria_already_max_rarity";
        } else if (equip.level < equip.GetLevelMax()) {
          param.popup_text_key_ = "memoria_not_enough_level";
        } else {
          param.popup_text_key_ = "memoria_not_enough_evolution_stone";
        }

        param.popup_mode_ = PopupMode.Normal;
        param.ok_call_back_ = popup_system.Close;

        popup_system.param_ = param;
        popup_system.OpenWindow();
      }
    }

    /// <summary>
    /// シンボル強化演出状態 <see cref="MemoriaEmblemEffectState"/>
    /// </summary>
    /// <param name="exec"></param>
    private void on_powerup_symbol(bool exec)
    {
        if (exec == true) {
            SetState(new MemoriaEmblemConnectState(this.powerup_target_, symbol_cost_));
        } else {            
            // Reads the first attached symbol, so the target must have at least one symbol
            // whenever this page can report false.
            var symbol = this.powerup_target_.symbol[0];
            var symbol_rarity = symbol.GetSymbolRarity();
            var max = MemoriaSettings.k_max_symbol_level(symbol_rarity);

            var param = new PopupParam()
            {
                header_text_key_ = "memoria_cant_powerup_symbol"
            };

            // シンボルはMAXレベルだった場合
            if (symbol.level >= max)
            {
                param.popup_text_key_ = "memoria_already_max_symbol_level";
            }
            // 強化アイテムが足りない場合
            else
            {
                param.popup_text_key_ = "memoria_not_enough_powerup_stone";
            }

            param.popup_mode_ = PopupMode.Normal;
            param.ok_call_back_ = popup_system.Close;

            popup_system.param_ = param;
            popup_system.OpenWindow();
        }
    }
  }
}
