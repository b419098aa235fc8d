/*
 * Lets the player pick one character for a select ticket and reports the choice through events.
 * Awake builds one icon for each character flagged for selection and keeps two maps: selector to
 * character id, and character id to icon transform. Pushing an icon makes it the only active one
 * and updates selecting_id. Closing by decision or by cancel waits for the close to finish, then
 * raises on_decide with the gift id and character id, or raises on_cancel.
 */
using UnityEngine;
using Common.UI;
using System.Linq;
using SerializableDictionary;
using System.Collections.Generic;
using System;

public class SelectCharacterPopup : PopupBase {
    private int gift_id_;
    [SerializeField] private string sound_on_push_;
    [SerializeField] private UIScrollView scroll_;
    [SerializeField] private UITable icon_table_;
    [SerializeField, Header("Prefab")] Transform character_icon_prefab_;

    private Dictionary<MenuSelectUnit, int> listner_id_pair_ = new Dictionary<MenuSelectUnit, int>();
    private Dictionary<int, Transform> id_trans_pair_ = new Dictionary<int, Transform>();

    public int selecting_id { get; private set; }

    public event Action<int, int> on_decide;  // args => (gift_id, character_id)
    public event Action on_cancel;

    /// <summary>
    /// gift_id_ is stored for on_decide. A new select pushes the first icon, so the choice resets
    /// to the first character.
    /// </summary>
    public void Open(int gift_id, bool is_new_select) {
        gift_id_ = gift_id;
        if (is_new_select) {
            listner_id_pair_.First().Key.PushIcon();
        }
        base.Open();
    }
    public override void Awake() {
        base.Awake();
        // At least one character must have select_flag, because First() below throws on an empty
        // map.
        var character_id_list = game_system.data_system.dictionary_data_system.GetAllCharacterDictionary().Where(dic => dic.select_flag).ToList();
        var table_transform = icon_table_.transform;
        for (int i = 0; i < character_id_list.Count; i++) {
            var spawned = game_system.pool_system.Spawn("Menu", character_icon_prefab_, Vector3.zero, Quaternion.identity, table_transform);
            int c_id = character_id_list[i].id;
            var gachaListIconChara = spawned.GetComponent<MenuCharacterIcon>();
            gachaListIconChara.SetIcon(c_id, false);
            gachaListIconChara.SetBoxColliderEnabled(true);
            gachaListIconChara.SetButtonState(ButtonState.Popup);

            spawned.GetComponent<Common.UI.ButtonObj>().sound_on_push = sound_on_push_;

            var select_unit = spawned.GetComponent<MenuSelectUnit>();
            listner_id_pair_.Add(select_unit, c_id);
            select_unit.SetCallBack(OnSelectionChanged);
            select_unit.arrow_sprite_enabled = false;

            id_trans_pair_.Add(c_id, spawned);

        }
        icon_table_.Reposition();
        // The first character starts out selected.
        listner_id_pair_.First().Key.PushIcon();
    }
    void OnSelectionChanged(MenuSelectUnit listner) {
        selecting_id = listner_id_pair_[listner];
        foreach (var pair in listner_id_pair_) {
            // Only the unit whose id equals selecting_id stays active, so exactly one icon shows
            // as chosen.
            pair.Key.SetActive(pair.Value == selecting_id);
        }
    }
    void OnDecide() {
        Close(() => {
            OnCompletelyClosed(true);
        });
    }
    void OnCancel() {
        Close(() => {
            OnCompletelyClosed(false);
        });
    }
    /// <summary>
    /// Runs from Close's callback, so listeners act only after the popup has fully closed.
    /// </summary>
    void OnCompletelyClosed(bool decided) {
        if(decided && on_decide != null) {
            on_decide(gift_id_, selecting_id);
        } else if( on_cancel != null) {
            on_cancel();
        } else {
            Debug.LogError("No callback.");
        }
    }

    /// <summary>
    /// The back key counts as a cancel.
    /// </summary>
    protected override void OnBackKey() {
        OnCancel();
    }
}
