/*
 * Scroll grid of equipment icons: the first Initialize builds it, later calls only change the item
 * count, and each call replaces the callback that fills each item.
 */
using UnityEngine;
using System;

public class MenuIconMatrixScroll : MatrixScroll<MonoBehaviour, MenuEquipIcon>
{
    private bool already_initialized = false;

    public void Initialize(int list_count, Action<MenuEquipIcon, int> on_initialize_item)
    {
        if ( already_initialized )
        {
            SetRange( list_count );
        }
        else
        {
            Initialize( list_count );
            already_initialized = true;
        }
        this.OnInitializeItem_ = on_initialize_item;
    }

    public void Reset( int range )
    {
        SetRange(range);
        // Refills the visible items at once for the new range.
        ForceUpdateItem();
    }
    
    //  指定の行へワープする
    public void WarpTo( int num )
    {
        endless_scroll_.WarpTo( num );
    }
}
