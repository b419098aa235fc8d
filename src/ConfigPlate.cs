/*
 * Keeps one selected option index for a row of sprite buttons and shows it on their sprites and
 * colliders. SetHandleFlag and PushButton both set the index and redraw through UpdateSpriteName.
 * GetEnterConfigID reads the index back.
 */
using UnityEngine;
using System.Collections.Generic;


public class ConfigPlate : MonoBehaviour
{
    private bool plate_handle_config_;

    [SerializeField]
    private List<UISprite> sprite_;

    /// <summary>
    /// Index into sprite_ and button_collider of the selected button; a value outside that range
    /// shows every button as off.
    /// </summary>
    private int choice_config_;

    [SerializeField]
    private string on_sprite_name_;

    [SerializeField]
    private string off_sprite_name_;

    [SerializeField]
    private List<BoxCollider> button_collider;


    public void SetHandleFlag(int option_)
    {
        choice_config_ = option_;

        UpdateSpriteName();
    }


    public void PushButton(int button_id)
    {
        // SEを鳴らす
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
        choice_config_ = button_id;
        PushChoose(button_id);

        UpdateSpriteName();
    }


    private void PushChoose(int push_button)
    {
    }

    //見た目切り替え
    public void UpdateSpriteName()
    {
        // button_collider is indexed in step with sprite_, so it needs at least as many entries.
        for (int idx = 0; idx < sprite_.Count; idx++)
        {
            if (choice_config_ == idx)
            {
                sprite_[idx].spriteName = on_sprite_name_;
                // Disabling the chosen button's collider stops it from being pushed again while it
                // is already selected.
                button_collider[idx].enabled = false;
            }
            else
            {
                sprite_[idx].spriteName = off_sprite_name_;
                button_collider[idx].enabled = true;
            }
        }
    }

    public int GetEnterConfigID()
    {
        return choice_config_;
    }


}
