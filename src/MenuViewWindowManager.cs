//
// MenuViewWindowManager.cs
//
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the character picker for the view scene. Tapping an icon requests that character's costume
/// data, and once the request calls back, SetModel adds or removes the character model. At most
/// four models are placed, and a label shows how many are placed.
/// </summary>
public class MenuViewWindowManager : MenuSelectIconUnitManager
{
    [SerializeField]
    private UILabel select_count_label_ = null;
    [SerializeField]
    private GameObject character_window_ = null;

    private GameSystem game_system_;
    private int set_id_;
    private getViewCostume api_ = new getViewCostume();

    private List<int> select_chara_list_ = new List<int>();
    private CharacterViewMain main_;

    protected override void Start()
    {
        this.game_system_ = GameSystem.instance;
        // pool_system_, data_system_ and window_ come from the base class. PrimaryPushUnit is
        // passed to CreateWindow.
        pool_system_ = game_system_.pool_system;
        data_system_ = game_system_.data_system;
        window_.CreateWindow(PrimaryPushUnit);

        window_.SetWindowItem(window_mode_);

        ResetWindow();

        this.main_ = GameObject.Find("CharacterViewMain").GetComponent<CharacterViewMain>();

        // The picker window is hidden when characters are already placed.
        if (this.main_.change_character_.total_count_ > 0)
        {
            this.character_window_.SetActive(false);
        }
        SetSelectCountLabel(this.main_.change_character_.total_count_);

        this.game_system_.button_system.back_key.enabled = true;
    }

    /// <summary>
    /// main_ is still null on the first enable, before Start, so this only acts on later
    /// re-enables. With no characters placed, it clears the local selection and shows the picker.
    /// </summary>
    private void OnEnable()
    {
        if (this.main_ != null)
        {
            if (this.main_.change_character_.total_count_ == 0)
            {
                this.select_chara_list_.Clear();
                SetSelectCountLabel(this.select_chara_list_.Count);
                this.character_window_.SetActive(true);
            }
            window_.ResetIcon();
        }
    }

    public override void PrimaryPushUnit(MenuSelectUnit tap_unit)
    {
        ViewCharacterIcon icon = tap_unit.GetComponent<ViewCharacterIcon>();

        // Taps are ignored while a request is running, so set_id_ cannot change before SetModel
        // reads it.
        if (this.api_.is_start)
            return;

        this.api_.Init();
        this.api_.call_back_ = SetModel;
        // set_id_ keeps the tapped id for SetModel, which runs as the request's callback.
        this.set_id_ = icon.data_.id;
        this.api_.Request(icon.data_.id);

        // 選択されたキャラのIDをリストから探す
        var index = this.select_chara_list_.IndexOf(icon.data_.id);

        // select_chara_list_ changes at once, apart from the placed models. Deselecting sets the
        // button state to Off.
        if (index != -1)
        {
            // 選択済みだったら選択解除
            this.game_system_.button_system.state = ButtonState.Off;
            this.select_chara_list_.RemoveAt(index);
        }
        else
        {
            // 選択してないなら選択
            if (this.select_chara_list_.Count < 4)
                this.select_chara_list_.Add(icon.data_.id);
        }

        this.game_system_.sound_ctrl.PlaySE("se_co_0001", false);
    }

    private void SetModel()
    {
        // Add or remove is decided by the model's active flag in change_character_, not by
        // select_chara_list_. An id missing from the dictionary throws KeyNotFoundException.
        if (this.main_.change_character_.chara_active_dictionary_[this.set_id_])
        {
            this.main_.arrangement_service_.ReleasePosition(this.set_id_);
            this.main_.change_character_.DeleteChara(this.set_id_);
            character_window_.SetActive(this.main_.change_character_.total_count_ <= 0);
            window_.ResetIcon();

            SetSelectCountLabel(this.main_.change_character_.total_count_);
        }
        else
        {
            // The cap of four is checked again here. The button state, voice load and picker
            // visibility below still run when it is full.
            if (this.main_.change_character_.total_count_ < 4)
            {
                // pos holds two values, passed to MakeChara as its position arguments.
                var pos = this.main_.arrangement_service_.GetInitialPosition();
                this.main_.arrangement_service_.SetPosition(pos, this.set_id_);
                this.main_.change_character_.MakeChara(this.set_id_, pos[0], pos[1]);
                SetSelectCountLabel(this.main_.change_character_.total_count_);
            }
            this.game_system_.button_system.state = ButtonState.All;
            this.main_.LoadVoise(this.set_id_);
            character_window_.SetActive(this.main_.change_character_.total_count_ <= 0);
            window_.ResetIcon();
        }
    }

    private void SetSelectCountLabel(int select_chara_count)
    {
        // Example: a count of 2 shows 選択中：2／4.
        this.select_count_label_.text = "選択中：" + select_chara_count + "／4";
    }

    /// <summary>
    /// Overridden with an empty body, so no base SelectUnit behaviour runs.
    /// </summary>
    protected override void SelectUnit(GameObject primary, GameObject secondary)
    {

    }
}
