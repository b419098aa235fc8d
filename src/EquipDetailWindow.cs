/*
 * Shows a detail window for one owned equipment item ("memoria"), drives its open and close
 * animation, and sends the server calls that set it as the main equipment or toggle its favorite
 * state. Open records the caller's button state and callbacks, then runs StartWindow, which after
 * a one-second fade fills the screen through SetData and registers PushBackButton on the back key.
 * PushBackButton runs EndWindow, which restores the saved button state. The two API paths share
 * EndAPI for cleanup and the popup_param_ set up in Start. A second class, EquipRequirementWindow,
 * shows the first equipment listed as a requirement for the item.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>メモリア詳細窓</summary>
public class EquipDetailWindow : MonoBehaviour
{
    /// <summary>終了処理の開始時に入る処理</summary>
    protected Action on_start_closing_;

    /// <summary>完全に閉じた後に入る処理</summary>
    protected Action on_completely_closed_;

    /// <summary>親エレメントのボタン状態保存用</summary>
    private ButtonState state = ButtonState.All;

    /// <summary>ポップアップパラメータ格納用</summary>
    private PopupParam popup_param_ = new PopupParam();

    /// <summary>リンクページを初めて表示する際のみスクロール位置をリセットするためのフラグ</summary>
    private bool need_reset_position_of_linkpage = false;

    // ===== EDITOR精算複製領域開始 =====
    [SerializeField]
    private string tab_name_format_selected_;
    /// <summary>
    /// The selected or unselected format string is joined with tab_name_inserts_[i] to build each
    /// tab's sprite name in SwitchTabButtonSelection.
    /// </summary>
    [SerializeField]
    private string tab_name_format_unselected_;
    /// <summary>
    /// One insert per tab, indexed in step with tab_sprite_list_, so it needs at least as many
    /// entries as that list.
    /// </summary>
    [SerializeField]
    private List<string> tab_name_inserts_;
    /// <summary>
    /// The number of sprites here sets how many tabs SwitchTabButtonSelection walks; the label,
    /// insert and page lists are indexed by the same position.
    /// </summary>
    [SerializeField]
    private List<UISprite> tab_sprite_list_ = new List<UISprite>();
    [SerializeField]
    private List<ExternalizedUILabel> tab_label_list_ = new List<ExternalizedUILabel>();
    /// <summary>
    /// Label parameters given to the selected tab's label; params_of_label_toggle_1_ below goes to
    /// every other tab.
    /// </summary>
    [SerializeField]
    private List<UIParameter.LabelParamObjectType> params_of_label_toggle_0_;
    [SerializeField]
    private List<UIParameter.LabelParamObjectType> params_of_label_toggle_1_;
    /// <summary>
    /// Pages shown one at a time: index 0 is the status page, 1 the skill page and 2 the link page,
    /// matching SetStatusWindow, SetSkillWindow and SetLinkWindow.
    /// </summary>
    [SerializeField]
    private List<GameObject> tab_page_objects;
    // ===== EDITOR精算複製領域終了 =====

    // ===== EDITOR精算複製領域開始 =====
    /// <summary>バトルスキル情報用プレート</summary>
    [SerializeField]
    private BattleSkillInformationPlate PlatePrefab;
    /// <summary>スキルプレートリスト</summary>
    private List<BattleSkillInformationPlate> skill_plate_list = new List<BattleSkillInformationPlate>();
    // ===== EDITOR精算複製領域終了 =====

    /// <summary>表示するメモリアのパラメーター</summary>
    [System.NonSerialized]
    public UserEquipParam equip_param_;

    // ===== EDITOR精算複製領域開始 =====
    /// <summary>キャラクターのモデル</summary>
    [SerializeField]
    public MenuMemoria.MemoriaModelInitializer character_;

    /// <summary>
    /// Set in SetData from the dictionary entry's weapon_id, for both weapons and costumes.
    /// </summary>
    [SerializeField]
    public UILabel equip_name_;

    /// <summary>メモリア適応キャラ名</summary>
    [SerializeField]
    public UILabel equip_char_;

    /// <summary>
    /// Gets two insert values, current level and level cap, from SetData.
    /// </summary>
    [SerializeField]
    public LocalizeUILabel equip_lv_;

    /// <summary>
    /// Gets the rack value and a fixed maximum of 10.
    /// </summary>
    [SerializeField]
    public LocalizeUILabel rack_lv_;

    /// <summary>
    /// The six labels from here to crt_power_text_ show the CalculationType.Rack result.
    /// </summary>
    [SerializeField]
    private UILabel hp_text_;

    [SerializeField]
    private UILabel atk_text_;

    [SerializeField]
    private UILabel def_text_;

    [SerializeField]
    private UILabel spd_text_;

    [SerializeField]
    private UILabel crt_rate_text_;

    [SerializeField]
    private UILabel crt_power_text_;

    /// <summary>
    /// Cleared on each SetData, then filled by position from the dictionary's killer_kind_list_, so
    /// it needs at least as many labels as that list has entries.
    /// </summary>
    [SerializeField]
    List<UILabel> killer_text_list_ = new List<UILabel>();

    /// <summary>
    /// The six en_ labels show the CalculationType.RackSymbol result, next to the Rack values
    /// above.
    /// </summary>
    [SerializeField]
    private UILabel en_hp_text_;

    [SerializeField]
    private UILabel en_atk_text_;

    [SerializeField]
    private UILabel en_def_text_;

    [SerializeField]
    private UILabel en_spd_text_;

    [SerializeField]
    private UILabel en_crt_rate_text_;

    [SerializeField]
    private UILabel en_crt_power_text_;

    /// <summary>シンボルの詳細</summary>
    [SerializeField]
    public GameObject emblem_detail_;

    /// <summary>シンボルの名前</summary>
    [SerializeField]
    public UILabel emblem_name_;

    /// <summary>シンボルのエフェクトテキスト</summary>
    [SerializeField]
    public UILabel emblem_text_;

    /// <summary>シンボルのレベル</summary>
    [SerializeField]
    public UILabel emblem_lv_;

    /// <summary>シンボルのアイコン</summary>
    [SerializeField]
    public MenuCommonIcon emblem_icon_;

    /// <summary>シンボル未装備時に表示するオブジェクト</summary>
    [SerializeField]
    public GameObject emblem_not_set_;

    /// <summary>スキルプレート配置用グリッド</summary>
    [SerializeField]
    public UIGrid skill_grid_;


    /// <summary>主人公設定ボタン</summary>
    [SerializeField]
    private UISprite main_button_;

    /// <summary>お気に入りボタン</summary>
    [SerializeField]
    private UISprite favorite_button_;

    /// <summary>
    /// Prefab spawned from the "Menu" pool each time a skill plate or link page asks for skill
    /// details.
    /// </summary>
    [SerializeField]
    private Transform skill_detail_popup_prefab_;
    /// <summary>
    /// The popup currently spawned; CloseSkillDetail sets it back to null after despawning it.
    /// </summary>
    private SkillDetailWindow skill_detail_popup_;


    /// <summary>アトリビュートアイコン</summary>
    [SerializeField]
    private UISprite attribute_icon_;

    /// <summary>メモリア表示用のレアリティのスプライト</summary>
    [SerializeField]
    private MenuRaritySprite rarity_;
    // ===== EDITOR精算複製領域終了 =====

    /// <summary>アトリビュートのアイコン名</summary>
    [SerializeField]
    private List<string> attribute_icon_name_ = new List<string>();

    // ===== EDITOR精算複製領域開始 =====
    [SerializeField]
    private EquipRequirementWindow requirement_window_;

    /// <summary>必要メモリア用ウィンドウ</summary>
    [SerializeField]
    private EquipDetailLinkPage link_page_;
    // ===== EDITOR精算複製領域終了 =====

    /// <summary>開始処理</summary>
    public void Start()
    {
        // Start runs once, before SetData first runs, so the four plates that SetData indexes
        // already exist.
        character_.Init();
        CreatePlate();
        // These header and mode values stay fixed; MainSuccee and FavoriteSuccee change only the
        // text key and OK callback on this shared object.
        popup_param_.header_text_key_ = "news";
        popup_param_.popup_mode_ = PopupMode.Normal;
    }

    /// <summary>
    /// メモリア詳細ウィンドウを開く
    /// </summary>
    /// <param name="param">ユーザーが取得したメモリアのパラメーター</param>
    /// <param name="on_start_closing">終了処理の開始時に入る処理</param>
    /// <param name="on_completely_closing">完全に閉じた後に入る処理</param>
    public void Open(UserEquipParam param, Action on_start_closing, Action on_completely_closing)
    {
        // Makes the link page's scroll reset once per opening, the first time that tab is shown.
        need_reset_position_of_linkpage = true;
        on_start_closing_ = on_start_closing;
        on_completely_closed_ = on_completely_closing;
        // Saved here and restored at the end of EndWindow, so the screen underneath gets back its
        // own button state.
        state = GameSystem.instance.button_system.state;
        // The window is active but at zero scale until StartWindow scales it to 1 after the fade.
        this.transform.localScale = new Vector3(0f, 0f, 0f);
        this.gameObject.SetActive(true);
        GameSystem.instance.fade.fade_out(0);
        this.equip_param_ = param;
        // Runs before the coroutine, so the requirement panel is already shown or hidden when the
        // window becomes visible.
        requirement_window_.CheckRequirementEquip(equip_param_.id);
        // Always reopens on the status tab, whichever tab was showing when it last closed.
        SetStatusWindow();
        GameSystem.instance.coroutine_manager.Run(this.StartWindow());
    }

    /// <summary>開始アニメーション</summary>
    /// <returns>開始アニメーション</returns>
    private IEnumerator StartWindow()
    {
        // Input stays off for the one-second wait, so nothing on screen can be pressed while the
        // window appears.
        GameSystem.instance.button_system.state = ButtonState.Off;
        GameSystem.instance.fade.fade_out(0);
        yield return new WaitForSeconds(1f);
        GameSystem.instance.button_system.state = ButtonState.Window;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        GameSystem.instance.fade.fade_in(0);
        // The data is filled in only after the wait, once the window is at full scale.
        this.SetData();
        GameSystem.instance.button_system.back_key.enabled = true;
        // Pressing back now calls PushBackButton, which pops this handler before closing.
        GameSystem.instance.button_system.back_key.Push(PushBackButton);
    }

    /// <summary>メモリアのデータを画面にセットする</summary>
    public void SetData()
    {
        bool get_equip_data = false;
        // Re-reads the item from the user's current data by instance_id, so SetData shows the
        // latest state after a main or favorite change.
        UserEquipParam now_equip_data = user_param.get_memoria_instance_data(equip_param_.instance_id);
        if (now_equip_data != null)
        {
            equip_param_ = now_equip_data;
            get_equip_data = true;
        }

        // When the user's data has no entry for this instance_id, the main and favorite buttons
        // are hidden, since both act on an owned item.
        if (get_equip_data == true)
        {
            ChangeButtonSprite();
            main_button_.gameObject.SetActive(true);
            favorite_button_.gameObject.SetActive(true);
        }
        else
        {
            main_button_.gameObject.SetActive(false);
            favorite_button_.gameObject.SetActive(false);
        }

        GameSystem.instance.button_system.state = ButtonState.Window;

        DictionaryEquipBase dic = null;

        // The model loads from equip_param_ after the refresh above, so it matches the data shown.
        character_.LoadMemoriaModel(equip_param_);

        // メモリアの大分類に応じて、呼び出す辞書を変える
        if (equip_param_.kind_ == MemoriaKind.Weapon)
        {
            dic = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(equip_param_.id);
            // For weapons the attribute icon comes from the weapon dictionary; costumes always get
            // Attribute.Non.
            SetAttribute(GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(equip_param_.id).attribute);

            DictionaryWeapon d_weapon = equip_param_.GetDictionaryData() as DictionaryWeapon;
            // The weapon kind's enum name picks the text key, e.g. "common_weapon_kind_" followed
            // by that name.
            string equip_name_key = "common_weapon_kind_" + d_weapon.weapon_kind.ToString();
            Debug.Log(equip_name_key);
            equip_char_.text = GameSystem.instance.text_manager.GetTextData(equip_name_key).text;
        }
        else if (equip_param_.kind_ == MemoriaKind.Costume)
        {
            SetAttribute(Attribute.Non);
            dic = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(equip_param_.id);

            // Takes the costume's character_id_ enum name and drops its first six characters to
            // build the key after "character_full_name_".
            String name = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(equip_param_.id).character_id_.ToString();
            String equip_name_key = "character_full_name_" + name.Substring(6);
            Debug.Log(equip_name_key);
            equip_char_.text = GameSystem.instance.text_manager.GetTextData(equip_name_key).text;

        }

        EquipSkillList list = new EquipSkillList(equip_param_);
        List<SkillStatus> status_list = list.all_skills_but_dummy;

        // Exactly four plates, matching the four made in CreatePlate. With two skills, for
        // example, plates 0 and 1 show those skills and plates 2 and 3 get SetEmpty(-1).
        for (int i = 0; i < 4; i++)
        {
            BattleSkillInformationPlate skill_plate = skill_plate_list[i];
            if (i < status_list.Count)
            {
                SkillStatus skill_status = status_list[i];
                if (skill_status.is_unlocked)
                {   // 解放済みのみ表示可
                    skill_plate.SetText(skill_status, OpenSkillDetail, ButtonState.Window);
                }
                else
                {   // スキル解放前のプレートセット
                    // A locked skill shows an empty plate labeled with the rarity that unlocks it.
                    skill_plate.SetEmpty(skill_status.unlock_rarity);
                }
            }
            else
            {   // データが無いとき
                skill_plate.SetEmpty(-1);
            }
        }

        //トップ

        equip_name_.text = Seven.GetName(dic.weapon_id);
        // Sets the rarity sprite from the refreshed equip_param_.
        rarity_.SetRarityByEquipData(equip_param_);

        equip_lv_.InsertText = new string[] { equip_param_.level.ToString(), equip_param_.GetLevelMax().ToString() };
        rack_lv_.InsertText = new string[] { equip_param_.rack.ToString(), 10.ToString() };

        // 基礎装備

        // 成長補正後のパラメーターを表示
        CalculatedEquipParam status = new CalculatedEquipParam(equip_param_, CalculatedEquipParam.CalculationType.Rack);

        // These values come from the Rack calculation; the en_ labels further down show the
        // RackSymbol calculation of the same item.
        int result = status.hp;
        hp_text_.text = result.ToString();

        int result2 = status.attack;
        atk_text_.text = result2.ToString();

        int result3 = status.defence;
        def_text_.text = result3.ToString();

        int result4 = status.speed;
        spd_text_.text = result4.ToString();

        int result5 = status.critical_rate;
        crt_rate_text_.text = result5.ToString();

        int result6 = status.critical_power;
        crt_power_text_.text = result6.ToString();

        // Clearing first leaves no text from a previously shown item on labels past this item's
        // killer entries.
        foreach (UILabel kill in killer_text_list_)
        {
            kill.text = string.Empty;
        }
        GameSystem game = GameSystem.instance;
        for (int i = 0; i < equip_param_.dictionary_data.killer_kind_list_.Count; i++)
        {
            // A zero entry leaves that label empty. Nonzero kinds are zero-padded to three digits,
            // so kind 7 reads key "killer_kind_name_007".
            if (equip_param_.dictionary_data.killer_kind_list_[i] != 0)
            {
                killer_text_list_[i].text = game.text_manager.GetTextData("killer_kind_name_" + string.Format("{0:D3}", equip_param_.dictionary_data.killer_kind_list_[i])).text;
                if (equip_param_.kind_ == MemoriaKind.Costume)
                {
                    killer_text_list_[i].text += "タイプ";
                }
                else if (equip_param_.kind_ == MemoriaKind.Weapon)
                {
                    // Weapons also append a power text looked up from killer_rate_ at the same
                    // index, formatted the same three-digit way.
                    killer_text_list_[i].text += "キラー";
                    killer_text_list_[i].text += game.text_manager.GetTextData("killer_power_" + string.Format("{0:D3}", game.data_system.dictionary_data_system.GetWeaponDictionary(equip_param_.id).killer_rate_[i])).text;
                }
            }
        }

        // レベル成長後のパラメーターを表示
        CalculatedEquipParam status2 = new CalculatedEquipParam(equip_param_, CalculatedEquipParam.CalculationType.RackSymbol);

        int result7 = status2.hp;
        en_hp_text_.text = result7.ToString();

        int result8 = status2.attack;
        en_atk_text_.text = result8.ToString();

        int result9 = status2.defence;
        en_def_text_.text = result9.ToString();

        int result10 = status2.speed;
        en_spd_text_.text = result10.ToString();

        int result11 = status2.critical_rate;
        en_crt_rate_text_.text = result11.ToString();

        int result12 = status2.critical_power;
        en_crt_power_text_.text = result12.ToString();

        // Only the first symbol entry is shown; with none attached, the not-set object replaces
        // the detail and icon.
        if (equip_param_.symbol.Count != 0)
        {
            emblem_detail_.SetActive(true);
            emblem_not_set_.SetActive(false);
            emblem_name_.text = Seven.GetName(equip_param_.symbol[0].master_id);
            emblem_text_.text = Seven.GetFlavor(equip_param_.symbol[0].master_id, 0);
            emblem_lv_.text = equip_param_.symbol[0].level.ToString();
            emblem_icon_.gameObject.SetActive(true);
            emblem_icon_.SetIcon(equip_param_.symbol[0].master_id, false);
        }
        else
        {
            emblem_detail_.SetActive(false);
            emblem_icon_.gameObject.SetActive(false);
            emblem_not_set_.SetActive(true);
        }

        // The link page gets the same skill-detail callback as the skill plates.
        link_page_.Initialize(equip_param_, OpenSkillDetail);
    }

    /// <summary>
    /// メイン装備とお気に入り装備の切り替え時に必要
    /// </summary>
    private void ChangeButtonSprite()
    {
        // Both sprites follow status alone. Status 4 or 5 lights the main button and 2 or 5 lights
        // the favorite button, so 5 lights both.
        if (equip_param_.status == 4 || equip_param_.status == 5)
            main_button_.spriteName = "memoria_button_favorite_icon_on";
        else main_button_.spriteName = "memoria_button_favorite_icon_off";

        if (equip_param_.status == 2 || equip_param_.status == 5)
            favorite_button_.spriteName = "memoria_button_lock_icon_on";
        else favorite_button_.spriteName = "memoria_button_lock_icon_off";
    }

    /// <summary>
    /// バックボタンを押された時の処理
    /// </summary>
    private void PushBackButton()
    {
        // Pops this window's back handler, and turns off the back key and buttons until EndWindow
        // turns them back on.
        GameSystem.instance.button_system.back_key.Pop();
        GameSystem.instance.button_system.back_key.enabled = false;
        GameSystem.instance.button_system.state = ButtonState.Off;
        GameSystem.instance.coroutine_manager.Run(this.EndWindow());
    }

    /// <summary>
    /// 画面を閉じる
    /// </summary>
    /// <return>終了アニメーション</return>
    private IEnumerator EndWindow()
    {
        // The start-closing callback runs before the fade, and the completely-closed callback runs
        // after the one-second wait and model release.
        if (on_start_closing_ != null)
        {
            on_start_closing_();
        }

        GameSystem.instance.fade.fade_out(0);
        yield return new WaitForSeconds(1f);
        // Frees the model that SetData loaded; it is loaded again on the next SetData.
        character_.Release();

        if (on_completely_closed_ != null)
        {
            on_completely_closed_();
        }

        GameSystem.instance.fade.fade_in(0);
        // Restores the button state captured in Open.
        GameSystem.instance.button_system.state = state;
        GameSystem.instance.button_system.back_key.enabled = true;
        // Only deactivated, not destroyed, so the same instance and its plates are reused by the
        // next Open.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// スキル情報プレートの作成
    /// </summary>
    private void CreatePlate()
    {
        // Plates are parented under the grid, and the grid is enabled after all four are added so
        // it lays them out.
        Transform parent = skill_grid_.transform;
        // Clears any earlier plates so the list always holds exactly four after this runs.
        ResetPlate();
        for (int i = 0; i < 4; ++i)
        {
            // Each plate is reset to local zero position and unit scale after being reparented
            // under the grid.
            BattleSkillInformationPlate  plate_obj = Instantiate<BattleSkillInformationPlate>(PlatePrefab, Vector3.zero, Quaternion.identity) as BattleSkillInformationPlate;

            plate_obj.gameObject.transform.SetParent(parent);
            plate_obj.gameObject.transform.localPosition = Vector3.zero;
            plate_obj.gameObject.transform.localScale = new Vector3(1, 1, 1);
            skill_plate_list.Add(plate_obj);
        }
        skill_grid_.enabled = true;
    }

    /// <summary>
    /// リストに加わっているプレートを全て削除する
    /// </summary>
    private void ResetPlate()
    {
        // Destroys each plate's GameObject and then empties the list.
        foreach (BattleSkillInformationPlate plate in skill_plate_list)
        {
            Destroy(plate.gameObject);
        }
        skill_plate_list.Clear();
    }

    /// <summary>
    /// タブボタンの切り替えの処理
    /// </summary>
    /// <param name="index">押されたボタンの番号</param>
    private void SwitchTabButtonSelection(int index)
    {
        // Tabs compare by index: only the one equal to index is selected and gets the selected
        // sprite format, its page and the toggle_0 label parameters.
        for (int i = 0; i < tab_sprite_list_.Count; i++)
        {
            bool selected = (i == index);

            // The selected tab's collider is disabled, so pressing the current tab again does
            // nothing.
            tab_sprite_list_[i].gameObject.GetComponent<BoxCollider>().enabled = !selected;

            string spriteName_format = selected
                ? tab_name_format_selected_
                : tab_name_format_unselected_;
            tab_sprite_list_[i].spriteName = spriteName_format + tab_name_inserts_[i];

            tab_page_objects[i].SetActive(selected);

            tab_label_list_[i].param_objects_  = selected
                ? params_of_label_toggle_0_ 
                : params_of_label_toggle_1_;
            // Applies the parameters just assigned to the label.
            tab_label_list_[i].ReflectParam();
        }
    }

    /// <summary>
    /// ステータスウィンドウに遷移
    /// </summary>
    private void SetStatusWindow()
    {
        // Tab 0 is the status page.
        SwitchTabButtonSelection(0);
    }

    /// <summary>
    /// スキルウィンドウに遷移
    /// </summary>
    private void SetSkillWindow()
    {
        // Tab 1 is the skill page.
        SwitchTabButtonSelection(1);
    }

    /// <summary>
    /// Open時にスクロールを最上部に戻す
    /// </summary>
    private void SetLinkWindow()
    {
        SwitchTabButtonSelection(2);
        // The flag is true only after Open, so the scroll resets on the first link-page visit of
        // each opening and keeps its position on later visits.
        if (need_reset_position_of_linkpage)
        {
            link_page_.ResetScroll();
            need_reset_position_of_linkpage = false;
        }
    }

    /// <summary>
    /// スキル詳細ウィンドウを開く
    /// </summary>
    private void OpenSkillDetail(SkillStatus skill_data)
    {
        PoolSystem pool = GameSystem.instance.pool_system;
        // Spawned under this window, so it draws in the window's hierarchy; it starts with zero Y
        // scale.
        Transform obj = pool.Spawn("Menu", skill_detail_popup_prefab_, Vector3.zero, Quaternion.identity, this.transform);
        obj.localScale = new Vector3(1, 0, 1);
        obj.localPosition = Vector3.zero;
        skill_detail_popup_ = obj.GetComponent<SkillDetailWindow>();
        skill_detail_popup_.Open(skill_data);
        // The character model is hidden while the popup is open and shown again in
        // CloseSkillDetail.
        character_.gameObject.SetActive(false);
        // The popup's close callback returns here to despawn it.
        skill_detail_popup_.close_callback += CloseSkillDetail;
    }

    /// <summary>
    /// スキル詳細ウィンドウを閉じる
    /// </summary>
    private void CloseSkillDetail()
    {
        PoolSystem pool = GameSystem.instance.pool_system;
        character_.gameObject.SetActive(true);
        if (skill_detail_popup_ != null)
        {
            // Returns the popup to the "Menu" pool instead of destroying it.
            pool.Despawn("Menu", skill_detail_popup_.transform, 0f);
            skill_detail_popup_ = null;
        }
    }


    /// <summary>
    /// 主人公とサブキャラの設定をする
    /// </summary>
    private void PushMain()
    {
        // Buttons are off from here on; each branch below either sets them back to Window before a
        // popup or leaves them to EndAPI after the server call.
        GameSystem.instance.button_system.state = ButtonState.Off;

        // When the current opposite-kind main item can stay paired, the request keeps it: a
        // costume goes with the current main weapon and a weapon with the current main costume.
        if (EnableToKeepPaired(equip_param_))
        {
            if (equip_param_.kind_ == MemoriaKind.Costume)
            {
                RunSetMainAPI(equip_param_, GetMainEquip(MemoriaKind.Weapon));
            }
            else
            {
                RunSetMainAPI(GetMainEquip(MemoriaKind.Costume), equip_param_);
            }
        }
        else
        {
            // Otherwise the best opposite-kind item that can pair is offered in a confirmation
            // popup; with no such item a failure popup appears instead.
            UserEquipParam recommend = RecommendedPairEquip(equip_param_);
            if (recommend != null)
            {
            	String key;
            	UserEquipParam new_main_costume;
            	UserEquipParam new_main_weapon;

            	// No API call is made until OK is pressed, so input goes back to Window here
            	// rather than waiting for EndAPI.
            	button_system.state = ButtonState.Window;

                if (equip_param_.kind_ == MemoriaKind.Costume)
                {
                    key = "set_support_confirmation_costume";
                    new_main_costume = equip_param_;
                    new_main_weapon = recommend;
                }
                else
                {
                    key = "set_support_confirmation_weapon";
                    new_main_costume = recommend;
                    new_main_weapon = equip_param_;
                }

                // Select mode gives a choice. Only OK sends the pair, with the costume and weapon
                // already arranged by kind.
                PopupParam param = new PopupParam()
                {
                    header_text_key_ = "setting_confirmation",
                    popup_text_key_ = key,
                    popup_mode_ = PopupMode.Select,
                    auto_close_ = true,
                    ok_call_back_ = delegate()
                    {
                        RunSetMainAPI(new_main_costume, new_main_weapon);
                    },
                };
                popup_system.OpenWindow(param);
            }
            else
            {
            	button_system.state = ButtonState.Window;
                // The failure message depends on whether the item's own requirement names an
                // equipment.
                String key = (equip_param_.requirement.HasEquipRequirement) ? "set_support_failed_by_equip" : "set_support_failed_by_character";

                PopupParam param = new PopupParam()
                {
                    header_text_key_ = "setting_failure",
                    popup_text_key_ = key,
                    popup_mode_ = PopupMode.Normal,
                    auto_close_ = true,
                };
                popup_system.OpenWindow(param);
            }
        }
    }

    /// <summary>
    /// Returns the first item flagged is_main in the costume or weapon list. Any kind other than
    /// Costume is looked up among weapons.
    /// </summary>
    private UserEquipParam GetMainEquip(MemoriaKind target_kind)
    {
        switch (target_kind)
        {
            case MemoriaKind.Costume:
                {
                    return user_param.costume_list.Find((cos) => cos.is_main);
                }
            default:
                {
                    return user_param.weapon_list.Find((wp) => wp.is_main);
                }
        }
    }

    /// <summary>
    /// Pairing must be allowed both ways: the new item must accept the current partner and the
    /// partner must accept the new item, or this returns false.
    /// </summary>
    private bool EnableToKeepPaired(UserEquipParam new_main_equip)
    {
        UserEquipParam current_pair = GetMainEquip((new_main_equip.kind_ == MemoriaKind.Costume) ? MemoriaKind.Weapon : MemoriaKind.Costume);

        // 現在セットされている装備で再ペアリング可能？
        if (!(new_main_equip.requirement.IsPairableWith(current_pair.id) == RequirementTuple.PairableResult.OK))
        {
            return false;
        }

        // 新たにセットしようとする装備の相方としてふさわしい存在か？
        if (!(current_pair.requirement.IsPairableWith(new_main_equip.id) == RequirementTuple.PairableResult.OK))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Looks among the opposite kind. Candidates that pass both pairing checks are ranked by
    /// RackSymbol attack for weapons or RackSymbol HP for costumes, and the highest is returned.
    /// For example, weapons with attacks 120 and 150 give the 150 one. Ties keep list order because
    /// OrderByDescending is stable, and the result is null when nothing passes.
    /// </summary>
    private UserEquipParam RecommendedPairEquip(UserEquipParam new_main_equip)
    {
        List<UserEquipParam> list;
        Func<UserEquipParam, int> order;

        if (new_main_equip.kind_ == MemoriaKind.Costume)
        {
            list = user_param.weapon_list;
            order = (eq) =>
            {
                CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.RackSymbol);
                return status.attack;
            };
        }
        else
        {
            list = user_param.costume_list;
            order = (eq) =>
            {
                CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.RackSymbol);
                return status.hp;
            };
        }
        


        foreach(var eq in list.Where((filitering) => (new_main_equip.requirement.IsPairableWith(filitering.id) == RequirementTuple.PairableResult.OK)
                                                  && (filitering.requirement.IsPairableWith(new_main_equip.id) == RequirementTuple.PairableResult.OK)
               )
               .OrderByDescending(order))
        {
            // Returns on the first, highest-ranked candidate.
            return eq;
        }

    	return null;
    }

    private void RunSetMainAPI(UserEquipParam costume, UserEquipParam weapon)
    {
        // Loading is shown until EndAPI stops it; MainSuccee adds the success popup.
        GameSystem.instance.loading.play();
        MemoriaAPI.SetMainMemoriaAPI api_1 = new MemoriaAPI.SetMainMemoriaAPI();
        api_1.on_succeeded += this.MainSuccee;
        api_1.on_end += this.EndAPI;
        api_1.Request(costume, weapon);
    }

    /// <summary>
    /// メモリの設定
    /// </summary>
    private void MainSuccee(WebClient.API.memoria.setMainResponse res)
    {
        // Reuses the popup_param_ from Start, changing only the text and the OK callback that
        // closes the popup.
        popup_param_.popup_text_key_ = "set_support";
        popup_param_.ok_call_back_ = this.PushPopupButton;
        GameSystem.instance.popup_system.param_ = popup_param_;
        GameSystem.instance.popup_system.OpenWindow();
        // Redraws the two buttons from equip_param_.status.
        ChangeButtonSprite();
    }

    /// <summary>
    /// お気に入り設定。メモリの情報をAPIで取得し、その後表示する
    /// </summary>
    private void PushFavorite()
    {
        // Same flow as RunSetMainAPI: input off and loading on, FavoriteSuccee on success and
        // EndAPI at the end.
        GameSystem.instance.button_system.state = ButtonState.Off;
        GameSystem.instance.loading.play();
        MemoriaAPI.SetFavoriteAPI api = new MemoriaAPI.SetFavoriteAPI();
        api.on_succeeded += this.FavoriteSuccee;
        api.on_end += this.EndAPI;
        api.Request(equip_param_);
    }

    /// <summary>
    /// メモリの設定
    /// </summary>
    private void FavoriteSuccee(WebClient.API.memoria.setFavoriteResponse res)
    {
        // Same shared popup as MainSuccee with the "set_lock" text.
        popup_param_.popup_text_key_ = "set_lock";
        popup_param_.ok_call_back_ = this.PushPopupButton;
        GameSystem.instance.popup_system.param_ = popup_param_;
        GameSystem.instance.popup_system.OpenWindow();
        ChangeButtonSprite();
    }

    /// <summary>
    /// Api通信終了
    /// </summary>
    private void EndAPI()
    {
        // Runs when the request ends, whether or not it succeeded, and hands input back to the
        // window.
        GameSystem.instance.loading.end();
        GameSystem.instance.button_system.state = ButtonState.Window;
    }

    /// <summary>
    /// ポップアップシステムのcloseを呼び出す
    /// </summary>
    public void PushPopupButton()
    {
        GameSystem.instance.popup_system.Close();
    }

    /// <summary>
    /// 属性アイコンをセットする
    /// </summary>
    /// <param name="attribute">アトリビュート</param>
    /// <param name="sub_attribute">サブアトリビュート</param>
    private void SetAttribute(Attribute attribute, Attribute sub_attribute = Attribute.Non)
    {
        // Without an icon component it only logs the object name.
        if (attribute_icon_ == null)
        {
            Debug.Log("AttributeIconNULL!! [" + this.gameObject.name + "]");
            return;
        }

        // Enum values map to the name list offset by one: an attribute value of 3 uses
        // attribute_icon_name_[2]. A value past the end of the list leaves the icon unchanged.
        int index = (int)(attribute) - 1;
        if (attribute_icon_name_.Count <= index)
        {
            return;
        }

        // Attribute.Non hides the icon rather than choosing a sprite.
        if (attribute == Attribute.Non)
        {
            attribute_icon_.enabled = false;
        }
        else
        {
            attribute_icon_.enabled = true;
            attribute_icon_.spriteName = attribute_icon_name_[(int)(attribute) - 1];
        }
    }

    /// <summary>ユーザーのアイテム情報</summary>
    private UserParam user_param { get { return GameSystem.instance.data_system.user_param; } }

    /// <summary>ボタン管理システム</summary>
    private ButtonSystem button_system { get { return GameSystem.instance.button_system; } }

    /// <summary>ポップアップ管理システム</summary>
    private PopupSystem popup_system { get { return GameSystem.instance.popup_system; } }
}

/// <summary>メモリアの必須メモリア表示関連の処理</summary>
public class EquipRequirementWindow : MonoBehaviour
{
    /// <summary>必要メモリア用アイコン</summary>
    private MenuCommonIcon common_icon;
    
    /// <summary>アイコンプレファブ</summary>
    [SerializeField]
    private MenuCommonIcon common_icon_;

    /// <summary>アイコンの親オブジェクト</summary>
    [SerializeField]
    private Transform icon_parent_;

    /// <summary>必要メモリア名</summary>
    [SerializeField]
    private UILabel equip_name_;

    /// <summary>
    /// Creates the single requirement icon once, when the component wakes.
    /// </summary>
    void Awake()
    {
        CommonIconInst();
    }

    /// <summary>アイコンのプレファブ</summary>
    private void CommonIconInst()
    {
        // The icon is placed under icon_parent_ at the local origin and unit scale, with its
        // collider off so it can't be pressed.
        common_icon = MenuCommonIcon.Instantiate(common_icon_, icon_parent_) as MenuCommonIcon;
        common_icon.transform.localPosition = Vector3.zero;
        common_icon.transform.localScale = Vector3.one;
        common_icon.SetBoxCollider(false);
        common_icon.disable_req_icon_ = true;
    }

    /// <summary>装備に合った情報を取得して、情報窓を開く</summary>
    /// <param name="equip_id">メモリアID</param>
    public void CheckRequirementEquip(int equip_id)
    {
        // Reads the requirement for equip_id from the dictionary data; without a requirement the
        // whole panel is hidden.
        DictionaryDataRequirement dictionary_data = GameSystem.instance.data_system.dictionary_data_system.requirement;

        RequirementTuple requip_data = dictionary_data.GetRequirement(equip_id);
        if (requip_data.HasRequirement)
        {
            // Activated before SetData fills it, so common_icon from Awake is there when the panel
            // is first shown.
            this.gameObject.SetActive(true);
            SetData(requip_data);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>装備の情報をウィンドウにセットする</summary>
    /// <param name="requip_data">装備対象ID</param>
    private void SetData(RequirementTuple requip_data)
    {
        // Only the first id in the requirement is shown, as an icon and its name.
        int id = requip_data.First();

        common_icon.SetIcon(id);
        equip_name_.text = Seven.GetName(id);
    }
}
