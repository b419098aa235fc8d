/*
 * Sets up each icon that the scrolling list spawns. It names the icon after the prefab and the
 * real index, initializes it from the first id list and the character id, updates the equip, OK
 * and new markers, and hooks up the tap callback when one is set.
 */
using UnityEngine;

/// <summary>
/// 着せ替え画面用
/// </summary>
public class MenuViewSelectWindow : MenuSelectWindow
{
    /// <summary>
    /// Set by MenuViewDressUpWindowSelectController.SetCharaID before icons are built.
    /// </summary>
    public int chara_id_;
    /// <summary>
    /// スッポーンしたときにプレファブを初期化します
    /// </summary>
    /// <param name="go">スポーンされたプレハブ</param>
    /// <param name="real_index">配列添え字</param>
    protected override void OnInitializeItem( GameObject go, int wrap_index, int real_index )
    {
        real_index_ = real_index;
        MenuIconBase m_icon = go.GetComponent<MenuIconBase>();
        go.name = icon_prefab_.name + "_" + real_index.ToString();
        go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        go.transform.gameObject.SetActive( false );
        m_icon.gameObject.SetActive( true );

        m_icon.InitIcon( icon_id_list_[0][real_index], chara_id_ );
        m_icon.SetEquip();

        m_icon.SetOKIcon();

        m_icon.SetNewIcon();

        if ( icon_call_back_ != null )
        {
            m_icon.select_unit_.SetCallBack( icon_call_back_ );
        }

        m_icon.SetBoxColliderEnabled( true );
    }
}
