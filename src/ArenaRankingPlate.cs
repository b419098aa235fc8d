/*
 * Fills one arena ranking row from an ArenaRankingData entry. SetPlate stores the data and two
 * callbacks, swaps in fresh costume and weapon icons from the "Menu" pool, then writes the name,
 * level, score, decoration sprite and rank. The icon transforms stay in fields, so the next
 * SetPlate call can return them to the pool before spawning new ones. Button presses go to the
 * stored callbacks, with this plate passed as the sender.
 */
using UnityEngine;

public class ArenaRankingPlate : MenuPrefabBase {

    ArenaRankingPlateCallBack call_back_;
    ArenaRankingPlateCallBack detail_call_back_;
    ArenaRankingData data_;

    [SerializeField]
    UISprite decoration_;
    [SerializeField]
    Transform costume_parent_;
    /// <summary>
    /// Holds the pooled icon now under costume_parent_. It is null until the first SetPlate.
    /// </summary>
    Transform costume_icon_;
    [SerializeField]
    Transform weapon_parent_;
    Transform weapon_icon_;
    [SerializeField]
    Transform common_icon_prefab_;

    [SerializeField]
    UILabel name_text_;
    [SerializeField]
    UILabel score_text_;
    [SerializeField]
    UILabel lv_text_;
    [SerializeField]
    UILabel rank_text_;

    public ArenaRankingData gacha_data_ {
        get { return data_; }
    }

    void OnSpawned() {

    }

    void OnDespawned() {

    }

    public void SetPlate(
        ArenaRankingData data,
        ArenaRankingPlateCallBack call_back,
        ArenaRankingPlateCallBack detail_call_back
    ) {

        PoolSystem pool_sys = GameSystem.instance.pool_system;

        data_ = data;
        call_back_ = call_back;
        detail_call_back_ = detail_call_back;

        // Returning the previous icons first stops a reused plate from piling up icons under its
        // parents.
        if (costume_icon_ != null) {
            pool_sys.Despawn("Menu", costume_icon_, 0f);
        }

        if (weapon_icon_ != null) {
            pool_sys.Despawn("Menu", weapon_icon_, 0f);
        }

        costume_icon_ = pool_sys.Spawn(
            "Menu",
            common_icon_prefab_,
            Vector3.zero,
            Quaternion.identity,
            costume_parent_
        );

        // Resets the local transform so the icon sits at its parent's origin at unit scale.
        costume_icon_.localScale = Vector3.one;
        costume_icon_.localPosition = Vector3.zero;

        MenuCommonIcon costume_icon_script = costume_icon_.GetComponent<MenuCommonIcon>();
        costume_icon_script.SetIcon(data_.armor_id_, false);

        // Adds MenuDragScrollView only when it is missing, since a pooled icon may already carry
        // one from an earlier spawn.
        if (costume_icon_script.gameObject.GetComponent<MenuDragScrollView>() == null) {
            costume_icon_script.gameObject.AddComponent<MenuDragScrollView>();
        }

        weapon_icon_ = pool_sys.Spawn(
            "Menu",
            common_icon_prefab_,
            Vector3.zero,
            Quaternion.identity,
            weapon_parent_
        );

        weapon_icon_.localScale = Vector3.one;
        weapon_icon_.localPosition = Vector3.zero;

        MenuCommonIcon weapon_icon_script = weapon_icon_.GetComponent<MenuCommonIcon>();
        weapon_icon_script.SetIcon(data_.weapon_id_, false);

        if (weapon_icon_script.gameObject.GetComponent<MenuDragScrollView>() == null) {
            weapon_icon_script.gameObject.AddComponent<MenuDragScrollView>();
        }

        SetName(data_.name_);
        SetLevel(data_.lv_);
        SetScore(data_.score_);
        SetDecoration(data_.title_);
        SetRanking(data_.rank_);
    }

    /// <summary>
    /// Passes number through unchanged. Nothing happens if no callback was given.
    /// </summary>
    public void PushButton(int number) {
        if (call_back_ != null) {
            call_back_(this, number);
        }
    }

    public void PushDetail() {
        if (detail_call_back_ != null) {
            // The detail callback always receives 0 as its number.
            detail_call_back_(this, 0);
        }
    }

    void SetName(string in_name) {
        name_text_.text = in_name;
    }

    void SetScore(int in_score) {
        score_text_.text = in_score.ToString();
    }

    void SetLevel(int in_lv) {
        lv_text_.text = in_lv.ToString();
    }

    void SetDecoration(int in_title) {
        // The arena system maps the title id to a sprite name for the decoration.
        string decoration_texture = GameSystem.instance.data_system.arena_system.GetDecorationName(in_title);
        decoration_.spriteName = decoration_texture;
    }

    void SetRanking(int in_rank) {
        TextManager.TextData text_data = null;
        // The localized text is used as a format string, and its {0} placeholder receives the
        // rank.
        text_data = GameSystem.instance.text_manager.GetTextData("menu_arena", "arena_rank");
        rank_text_.text = string.Format(text_data.text, in_rank);
    }
}
