/*
 * Fills the album's count labels from a filtered still list. The first label gets the number of
 * found stills followed by a unit text. For the archive category, a next-unlock text is built from
 * the smallest next_open_.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumStillCount : MonoBehaviour
{
    //---------------------------------------
    // Public member.
    //---------------------------------------
    [SerializeField] private UILabel    still_count_;     // フレーム数.

    //---------------------------------------
    // Private member.
    //---------------------------------------
    [SerializeField] private UILabel    next_count_;      // 次の獲得シーン.

    //---------------------------------------
    // Public method.
    //---------------------------------------
    // ラベルのデータを設定.
    public void SetLabelData( List<StillData> data_list, int category )
    {
        int next_number = 100;

        TextManager text_manager                = GameSystem.instance.text_manager;
        TextManager.TextData text               = text_manager.GetTextData( "album_sheet" );

        // フレーム数の取得.
        int count                               = 0;
        string unit                             = text.text;
        foreach( StillData data in data_list )
        {
            // A still counts as found when still_fig_ is anything other than the exact string "0".
            if( data.still_fig_ != "0" )
            {
                count++;
            }
        }
        still_count_.text = count + unit;

        // アーカイブ場合は情報表示.
        if( category == (int)StillCategory.ARCHIVE )
        {
            foreach( StillData data in data_list )
            {
                // next_number starts at 100 and keeps the smallest next_open_ not above it. For
                // example, values 30, 150 and 12 give 12, and a list with every value above 100
                // leaves 100.
                if( next_number >= data.next_open_ )      next_number = data.next_open_;
            }
            next_count_.text = text_manager.GetTextData("album_open").text + next_number + unit;
            next_count_.enabled = false;
        }
        // 通常の場合は何も表示しない.
        else
        {
            next_count_.enabled = false;
        }
    }
}
