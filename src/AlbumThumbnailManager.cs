/*
 * CallBack logs completion and then moves to the LoadComplate state; OnSpawned does nothing.
 */
using UnityEngine;

public class AlbumThumbnailManager : MenuPrefabBase
{
    //---------------------------------------
    // Public method.
    //---------------------------------------
    void OnSpawned()
    {
    }

    // すべてのサムネイルの読み込みが完了したら.
    private void CallBack()
    {
        Debug.Log( "!! Complate Thumbnail Load !!" );
        NextState( "LoadComplate" );
    }
}
