/*
 * Shows one album plate for a StillData: the title and unlock-condition text keys, the NEW icon,
 * whether the plate can be pressed, and a thumbnail requested through AssetBundleThumbnail.
 * AlbumPlateManager fills a plate through SetStillData each time the endless scroll reuses it. It
 * passes a callback that PushThumbnail later invokes with this plate and its data.
 */
using UnityEngine;

public class AlbumPlate : MonoBehaviour
{
    //--------------------------------------------
    // Public member.
    //--------------------------------------------
    [SerializeField] private UITexture thumbnail_texture_;  // デフォルトサムネイル.
    [SerializeField] private AssetBundleThumbnail asset_bundle_thumbnail_;
    [SerializeField] private GameObject new_icon_;
    [SerializeField] private BoxCollider collider_;
    [SerializeField] private LocalizeUILabel title_localize_label;          // タイトルテキスト.
    [SerializeField] private LocalizeUILabel open_condition_localize_label; // 獲得条件テキスト.

    //--------------------------------------------
    // Private member.
    //--------------------------------------------
    AlbumPlateCallBack call_back_;
    StillData still_data_;
    string file_name_ = string.Empty;

    //--------------------------------------------
    // Public method.
    //--------------------------------------------
    public void SetStillData(
        StillData data,
        AlbumPlateCallBack call_back
    )
    {
        still_data_                     = data;                                         // スチルデータを設定.
        call_back_                      = call_back;                                    // コールバックを設定.
        thumbnail_texture_.mainTexture  = null;                                         // テクスチャを初期化.

        // サムネイルの取得処理.
        if( int.Parse( still_data_.still_fig_ ) != 0 )                                  // 見つかっている場合.
        {
            collider_.enabled                                       = true;             // プレートボタンを有効.
            title_localize_label.Key                                = "album_still_title_" + still_data_.still_id_.ToString();  // タイトルテキストを設定.
            if( still_data_.is_new_ == 1 )  new_icon_.SetActive(true);  else    new_icon_.SetActive(false); // NEWアイコン表示を切り替え.
        }
        else                                                                            // 見つかっていない場合.
        {
            title_localize_label.Key                                = "album_still_title_not_open"; // 見つかっていない場合はテキストを設定.
            collider_.enabled                                       = false;            // プレートボタンを無効.
            new_icon_.SetActive(false);                                                 // NEWアイコンを非表示.
        }

        // The unlock-condition key is set in both branches, so locked plates still show how to
        // obtain the still.
        open_condition_localize_label.Key                               = "album_still_open_condition_" + still_data_.still_id_.ToString(); // 獲得条件テキストを設定.

        // サムネイルを取得.
        Loadthumbnail();
    }

    //サムネイルロード.
    public void Loadthumbnail()
    {
        // The thumbnail is requested even for a locked still; for example, still_fig_ "0" gives
        // the file name still_s_0.
        file_name_ = "still_s_" + still_data_.still_fig_;
        asset_bundle_thumbnail_.gameObject.SetActive( true );
        asset_bundle_thumbnail_.file_name_  = file_name_;
        asset_bundle_thumbnail_.SetIcon();
    }

    public void PushThumbnail()
    {
        if( call_back_ != null )  call_back_( this, still_data_ );
    }

    // 親スクロールビューから呼ばれます.
    public void RemoveNewIcon()
    {
        // Writes into the StillData object the plate was given, so any list holding that same
        // object also sees is_new_ as 0.
        still_data_.is_new_ = 0;
        new_icon_.SetActive( false );
    }

    void OnDespawned()
    {
        // Hides the thumbnail when the pool takes this plate back; Loadthumbnail shows it again.
        asset_bundle_thumbnail_.gameObject.SetActive( false );
    }
}
