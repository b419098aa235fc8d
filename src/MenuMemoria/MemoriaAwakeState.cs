/*
 * Drives the awakening screen for one memoria. The constructor builds a preview clone of the
 * target under its post-awakening id, and OnEnter shows that clone as the model. OnEnter also
 * spawns the awake page and tab and routes the page's cost and execute buttons to a
 * material-selection state, a popup, or MemoriaArosalConnectState. The same materials list object,
 * not a copy, is passed on to SelectAwakeMaterialState. SelectAwakeEquipState is the preceding
 * picker, and it creates this state with no materials.
 */
using System.Linq;
using UnityEngine;

using System.Collections.Generic;

namespace MenuMemoria
{
    public class MemoriaAwakeState : MemoriaStateBase
    {
        /// <summary>
        /// Builds the state from the chosen target and its material slots. A null or empty list
        /// becomes four empty slots, so entering straight from equip selection still gives the page
        /// slots to render.
        /// </summary>
        public MemoriaAwakeState(UserEquipParam target, List<UserEquipParam> materials)
        {
            this.target_base_equip_ = target;

            DictionaryAwakeCost data;
            // Looks up the awake cost entry by the target's id; its cost_item supplies the id the
            // memoria will have after awakening.
            GameSystem.instance.data_system.dictionary_data_system.TryGetAwakeDictionary(this.target_base_equip_.id, out data);
            // The preview is a clone of the target with that id swapped in and instance_id set to
            // -1 instead of the target's own instance id.
            this.target_after_equip_ = target_base_equip_.Clone();
            this.target_after_equip_.id = data.cost_item.after_memoria_id;
            this.target_after_equip_.instance_id = -1L;

            this.materials_ = materials;
            if (GenericUtility.IsNullOrEmpty(materials))
            {
                var list = new List<UserEquipParam>(4);
                for (int i = 0; i < 4; i++)
                {
                    list.Add(null);
                }
                this.materials_ = list;
            }
            Debug.Log(this.materials_);
        }

        /// <summary>
        /// Spawns the page and change tab, wires the page callbacks, swaps the model to the
        /// awakened preview, pushes the back-key handler and sets the guidance id. OnExit undoes
        /// these steps.
        /// </summary>
        public override void OnEnter(MemoriaStateCtrl context)
        {
            var obj = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.AwakePage);
            this.awake_page_ = obj.GetComponent<MemoriaAwakePage>();
            this.awake_page_.cost_button_callback_ = OnCostButtonPushed;
            this.awake_page_.execute_button_callback_ = OnExecuteButtonPushed;
            this.awake_page_.SetData(this.target_base_equip_, this.materials_);


            // 表示中のModelを入れ替える
            context.model_initializer.LoadMemoriaModel(this.target_after_equip_);


            // Pushed here and popped in OnExit, so the back key leads to equip selection only
            // while this state is active.
            button_system.back_key.Push(BackToEquipSelection);
            button_system.back_key.enabled = true;


            // 舞踏スキルボタンを表示
            context.memoria_main.SetOpenInfoButton(this.target_after_equip_, () =>
            {
                context.model_camera_.depth = 10f;
            });

            var tab = context.memoria_main.SpawnMemoriaPrefab(MemoriaMain.MemoriaPrefabKind.AwakePageTab);
            this.awake_tab_ = tab.GetComponent<MemoriaInfoAwakeChangesTab>();
            this.awake_tab_.SetData(this.target_base_equip_);

            // Guidance value 5 (Awake); OnExit resets it to -1, the None value.
            context.memoria_main.menu_name.guidance_id = (int)MemoriaMain.MemoriaGuidanceKing.Awake;
        }

        public override void OnExit(MemoriaStateCtrl context)
        {
            owner.memoria_main.DespawnOpenInfoButton(); // 舞踏スキル再生ボタンを非表示

            button_system.back_key.Pop();

            // The callbacks are cleared before the page is despawned, so the despawned page keeps
            // no references to this state's handlers.
            this.awake_page_.cost_button_callback_ = null;
            this.awake_page_.execute_button_callback_ = null;
            context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.AwakePage);
            context.memoria_main.Despawn(MemoriaMain.MemoriaPrefabKind.AwakePageTab);
            this.awake_page_ = null;
            this.awake_tab_ = null;

            if (owner.memoria_main != null &&
                owner.memoria_main.menu_name != null)
            {
                owner.memoria_main.menu_name.guidance_id = -1;
            }
        }

        /// <summary>
        /// 阿頼耶選択に戻る時
        /// </summary>
        private void BackToEquipSelection()
        {
            // Releases the loaded preview model, then replaces this state with a new equip picker.
            owner.model_initializer.Release(); // Model破棄
            var next = new SelectAwakeEquipState();
            SetState(next);
        }

        /// <summary>
        /// マテリアル欄がタッチされた時
        /// </summary>
        private void OnCostButtonPushed(bool function_state, int index, int selectable_equip_master_id, int required_rack) 
        {
            // function_state comes from the page. True releases the model and opens material
            // selection with the shared list, the touched slot index, the required master id and
            // rack. False shows the no-material error and stays here.
            if (function_state)
            {
                owner.model_initializer.Release(); // Model破棄
                var next = new SelectAwakeMaterialState(this.target_base_equip_, this.materials_, index, selectable_equip_master_id, required_rack);
                SetState(next);
            }
            else
            {
                CreateErrorPopup("memoria_header_not_enough_material", "memoria_no_material");
            }
        }

        private void OnExecuteButtonPushed(bool function_state)
        {
            // When function_state is true, the awakening proceeds, but first asks for confirmation
            // if any filled slot has rarity k_notifiy_rarity (3) or higher. For example, a
            // rarity-3 material triggers the popup and rarity 2 does not.
            if (function_state)
            {
                // 高レア度の素材が含まれているかを確認
                if (this.materials_.Any(eq => eq != null && eq.rare >= MemoriaSettings.k_notifiy_rarity))
                {
                    // Answering no leaves the state and its slots unchanged; only yes moves on.
                    var select_callback = new System.Action<bool>(yes =>
                    {
                        if (yes)
                        {
                            // Empty slots are dropped before handing the materials on, e.g. [A,
                            // null, B, null] becomes [A, B].
                            SetState(new MemoriaArosalConnectState(this.target_base_equip_
                                                                   , this.materials_.Where(eq => eq != null).ToList()
                                                                  )
                                    );
                        }
                    });

                    CreateSelectPopup("memoria_header_agreement_material", "memoria_agreement_high_rare", select_callback);
                }
                else 
                {
                    SetState(new MemoriaArosalConnectState(this.target_base_equip_
                                                           , this.materials_.Where(eq => eq != null).ToList()
                                                          )
                            );
                }
            }
            else
            {
                // When function_state is false, unfilled slots give one error. Otherwise any
                // filled slot whose can_be_material is false is named in a second error, and if
                // neither applies nothing is shown.
                if (this.awake_page_.all_material_set == false)
                {
                    CreateErrorPopup("memoria_header_not_enough_material", "memoria_not_enough_material");
                }
                else
                {
                    // サポート対象とは違う無効アイテムの存在を確認
                    var invalids = this.materials_.Where(eq => eq != null && eq.can_be_material == false).ToList();
                    if (invalids.Any() == true)
                    {
                        var equip_names = string.Empty;
                        foreach (var equip in invalids)
                        {
                            // Each name is preceded by a CRLF, so every invalid item starts its
                            // own line where the message inserts the names.
                            equip_names += "\r\n" + Seven.GetName(equip.id);
                        }

                        var text_data_manager     = GameSystem.instance.text_manager;
                        TextManager.TextData header_data = text_data_manager.GetTextData("memoria_header_selection_failed");
                        TextManager.TextData message_data = GameSystem.instance.text_manager.GetTextData("memoria_is_support_or_locked");
                        var message = string.Format(message_data.text, equip_names);

                        CreateErrorPopup_FixedText(header_data.text, message);
                    }
                }
            }
        }

        private UserEquipParam target_base_equip_;
        private UserEquipParam target_after_equip_;
        private List<UserEquipParam> materials_;

        private MemoriaAwakePage awake_page_;
        private MemoriaInfoAwakeChangesTab awake_tab_;
    }


    public class SelectAwakeEquipState : SelectEquipStateBase
    {
        protected override MemoriaMain.MemoriaPrefabKind selector_kind { get { return MemoriaMain.MemoriaPrefabKind.MaterialSelectWindow; } }

        /// <summary>
        /// Lists awakable and already-awakened items, but IsSelectable admits only awakable ones,
        /// so an awakened item is shown yet routes to OnUnselectableEquipTouched.
        /// </summary>
        protected override List<UserEquipParam> ListupEquips(List<UserEquipParam> all_equips)
        {
            // とにかく阿頼耶が出来る可能性のあるものは全て載せておく
            return all_equips.Where(eq => eq.is_awakable || eq.is_awaken).ToList();
        }

        protected override bool IsSelectable(UserEquipParam equip)
        {
            return equip.is_awakable;
        }

        protected override void OnUnselectableEquipTouched(UserEquipParam equip)
        {
            CreateErrorPopup("memoria_header_awakening_failed", "memoria_cant_awake_anymore");
        }

        /// <summary>
        /// Only the first selected item is used; the null materials make the awake state start with
        /// four empty slots.
        /// </summary>
        protected override void OnEquipSelected(List<UserEquipParam> selected_equips)
        {
            var next = new MemoriaAwakeState(selected_equips[0], null);
            SetState(next);
        }
    }
}
