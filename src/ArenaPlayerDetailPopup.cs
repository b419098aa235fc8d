/*
 * Popup for the detail view. It opens when first started and again on each later enable. Its OK
 * button closes the popup, then moves the owning menu prefab to its OK state.
 */
using UnityEngine;

/*
    詳細ポップアップ
*/
public class ArenaPlayerDetailPopup : PopupBase
{
    //--------------------------------------------------------------------------------
    // プライベート変数
    //--------------------------------------------------------------------------------
    bool                is_start                = false;                    // オープン時の処理が行われたか？

    [SerializeField]
    private MenuPrefabBase menu_base_;
    //--------------------------------------------------------------------------------
    // メソッド
    //--------------------------------------------------------------------------------
    /*
        開始
    */
    public void Start()
    {
        // Starts flattened on Y before Open runs.
        transform.localScale = new Vector3(1, 0, 1);
        Open();
        is_start = true;
    }

    /*
        アクティブ化
    */
    void OnEnable()
    {
        // Unity runs OnEnable before Start on first activation, so this guard leaves the first
        // opening to Start and avoids opening twice.
        if(is_start)
        {
            Open();
        }
    }
    
    /*
        OKボタンを押す
    */
    public void PushOKButton()
    {
        // The state change waits for Close to finish, because it runs from the close callback.
        Close( OKButtonCallBack );
    }

    /*
        OKボタンのコールバック
    */
    private void OKButtonCallBack()
    {
        menu_base_.NextState("OK");
    }
}
