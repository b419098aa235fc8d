/*
 * Spawns page indicator plates from the "Menu" pool under a UIGrid, one per page. SetViewPage then
 * lights only the plate whose index matches the page it is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPartyPresetPageList : MonoBehaviour
{

    [SerializeField]
    private Transform page_prefab_ = null;

    [SerializeField]
    private UIGrid page_grid_ = null;

    private List<MenuGachaNewPagePlate> page_list_ = new List<MenuGachaNewPagePlate>();

	/// <summary>
	/// ページの表示分のリストを作る
	/// </summary>
	/// <param name="list_count"></param>
	public void CreateList( int list_count )
	{
        // Each call appends list_count new plates and keeps the earlier ones, so calling it twice
        // with 3 leaves 6 plates.
        for( int i = 0; i < list_count; i++ )
		{
			var item_obj = GameSystem.instance.pool_system.Spawn( "Menu", page_prefab_, new Vector3( 0, 0, 0 ), default(Quaternion), this.page_grid_.transform );
			item_obj.localPosition = new Vector3( 0, 0, 0 );
			item_obj.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );

            MenuGachaNewPagePlate item = item_obj.GetComponent<MenuGachaNewPagePlate>();
            item.SetPageOn( false );

			this.page_list_.Add( item );
		}
		// The grid is laid out once, after all plates exist.
		this.page_grid_.Reposition();
	}

    /// <summary>
    /// ページの状態を更新
    /// </summary>
    /// <param name="page"></param>
    public void SetViewPage( int page ){
        // page is a zero-based index into page_list_. A value outside the list, such as -1, turns
        // every plate off.
        int count = 0;
        foreach( var page_obj in this.page_list_ ){
            if( page == count ){
                page_obj.SetPageOn( true );
            }else{
                page_obj.SetPageOn( false );
            }
            count++;
        }
    }
}
