/*
 * Lists one icon per entry in the user's character data, whatever mode is passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewSelectWindowController : MenuSelectWindowController
{
    [SerializeField]
    private Transform character_icon_prefab_;

    /// <summary>
    /// 表示するアイコンのセット
    /// </summary>
    /// <param name="mode">ウインドウの表示モード</param>
    public override void SetWindowItem( SelectWindowMode mode )
    {
        List<int> character_id_list = new List<int>();

        foreach ( var chara in data_system_.user_param.character_param )
        {
            character_id_list.Add( chara.character_id );
        }

        window_.Init( character_icon_prefab_, character_id_list );
    }
}
