//
// MenuViewStart.cs
//
using UnityEngine;

public class MenuViewStart : MenuPrefabBase
{
    private GameSystem game_system_;

    /// <summary>
    /// As soon as Start runs, goes to DressUp when the menu system reports is_edit_avatar, and to
    /// Save otherwise.
    /// </summary>
    public void Start()
    {
        this.game_system_ = GameSystem.instance;
        if (this.game_system_.data_system.menu_system.is_edit_avatar)
        {
            this.NextState("DressUp");
        }
        else
        {
            this.NextState("Save");
        }

    }
}
