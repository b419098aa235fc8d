/*
 * Popup that shows one pooled icon per active character and, on OK, removes every active character
 * from the arrangement and from the character set. Start finds the CharacterViewMain scene object
 * and the pool, then opens the popup; later enables reopen it. SetIcon rebuilds the icon row from
 * user_param.character_param, filtered by chara_active_dictionary_, and Reset returns those icons
 * to the "Menu" pool. OK and Cancel close the popup and then move the menu state to "Select" or
 * "Back".
 */
using System.Collections.Generic;
using UnityEngine;

public class ClearMenuCommonPopup : PopupBase
{
    public PiyoOkCallBack call_back_ok_;
    public PiyoCancelCallBack call_back_cancel_;

    private CharacterViewMain main_;
    private PoolSystem pool_;

    [SerializeField]
    private Transform clear_charaicon_prefab_;
    private List<ClearCharaIcon> clear_icon_list_ = new List<ClearCharaIcon>();

    [SerializeField]
    private UILabel _popup_text;

    [SerializeField]
    private UILabel _button_text;

    [SerializeField]
    private UILabel _back_button_text;

    [SerializeField]
    private MenuWindow _menu_window;

    [SerializeField]
    private MenuPrefabBase _meun_base;

    /// <summary>
    /// Set at the end of Start so that OnEnable, which Unity runs before Start on the first enable,
    /// only reopens once main_ and pool_ are assigned.
    /// </summary>
    private bool is_start_;

    public ClearMenuCommonPopup ()
    {

    }

    public void Start() {
        main_ = GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();
        pool_ = GameSystem.instance.pool_system;
        Open ();
        is_start_ = true;
    }

    void OnEnable()
    {
        if (is_start_) {
            Open ();
        }
    }

    public void SetMassage(string text)
    {
        var data = GameSystem.instance.text_manager.GetTextData(text);
        _popup_text.text = data.text;
        _popup_text.bitmapFont = data.font_;
    }

    public void SetButtonText(string text)
    {
        if (_button_text != null) {
            var data = GameSystem.instance.text_manager.GetTextData(text);
            _button_text.text = data.text;
            _button_text.bitmapFont = data.font_;
        }
    }

    public void SetIcon()
    {
        // Reset runs before spawning so repeated calls replace the old icons instead of stacking
        // them; i counts only spawned icons, not every character scanned.
        Open ();
        Reset ();
        int i = 0;

        foreach (var chara in GameSystem.instance.data_system.user_param.character_param)
        {
            if (main_.change_character_.chara_active_dictionary_[chara.character_id])
            {
                Transform obj = pool_.Spawn("Menu", clear_charaicon_prefab_, Vector3.zero, default(Quaternion), transform);
                // Centers the row on x = 0 with 150 units between icons: with total_count_ 3,
                // outerWidth is 150 and the icons land at -150, 0 and 150, all at y = -50.
                float outerWidth = 150.0f * (main_.change_character_.total_count_ - 1) / 2.0f;
                obj.localPosition = new Vector3 ( - outerWidth + (i * 150.0f), -50f,0);
                obj.localScale=new Vector3(1.0f,1.0f,1.0f);
                obj.gameObject.SetActive (true);
                ClearCharaIcon clear_icon = obj.gameObject.GetComponent<ClearCharaIcon> ();
                clear_icon.SetCallBack (OnClickClearIcon);
                clear_icon.SetChara (chara.character_id);
                clear_icon_list_.Add (clear_icon);
                i++;
            }
        }
    }

    /// <summary>
    /// Clearing the list after despawning keeps a later Reset from returning the same transforms to
    /// the pool twice.
    /// </summary>
    public void Reset()
    {
        foreach (var clear_icon in clear_icon_list_)
        {
            clear_icon.SetActive (false);
            pool_.Despawn ("Menu", clear_icon.transform);
        }
        clear_icon_list_.Clear ();
    }

    /// <summary>
    /// Toggles only the tapped icon; every other icon keeps its state.
    /// </summary>
    public void OnClickClearIcon(ClearCharaIcon tap_unit)
    {
        foreach (var b in clear_icon_list_)
        {
            if (b == tap_unit)
            {
                b.SetActive (!b.active_);
            }
        }
    }

    public void PushOkButton()
    {
        foreach (var chara in GameSystem.instance.data_system.user_param.character_param)
        {
            // Each active character has its board position released before it is deleted from the
            // character set.
            if (main_.change_character_.chara_active_dictionary_ [chara.character_id]) {
                main_.arrangement_service_.ReleasePosition (chara.character_id);
                main_.change_character_.DeleteChara (chara.character_id);
            }
        }
        // NextState is passed to Close as the step that moves the menu on to "Select".
        Close (NextState);
    }

    public void PushCancelButton()
    {
        Close (BackState);
    }

    private void NextState()
    {
        _meun_base.NextState ("Select");
    }

    private void BackState()
    {
        _meun_base.NextState ("Back");
    }

    public void SetBackButtonText(string text)
    {
        if (_back_button_text != null) {
            var data = GameSystem.instance.text_manager.GetTextData(text);
            _back_button_text.text = data.text;
            _back_button_text.bitmapFont = data.font_;
        }
    }

    public void SetWindowSize(float size)
    {
        _menu_window.scale_.y = size;
    }
}
