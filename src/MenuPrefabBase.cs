/*
 * Base component for menu prefabs: it holds the owning MenuStateController and a button group, and
 * forwards next and back requests to that controller, tagged with a name.
 */
using UnityEngine;

// Menuのプレハブクラス

public class MenuPrefabBase : MonoBehaviour
{
    //親となるメニュー管理クラス
    protected MenuStateController state_control_;

    //自身が何グループに属しているのか
    protected ButtonState button_group_ = ButtonState.All;

    //==============================
    //タイトルメニュー管理クラスを指定するのに使用
    public void SetStateController(MenuStateController state)
    {
       state_control_ = state;
    }

    public virtual void  SetButtonGroup(ButtonState group){

        button_group_ = group;
    }

    
    //==============================
    //次のステートにいけるようになるコールバックを登録するために使用
    public void NextState()
    {
        // The default tag is this GameObject's name, which MenuPrefabManager sets to the name the
        // prefab was created under.
        NextState(this.gameObject.name);
    }
    //==============================
    //次のステートにいけるようになるコールバックを登録するために使用
    public void NextState(string text)
    {
        // Without a controller the request is dropped, so MenuPrefabManager.SetStateController has
        // to run first.
        if (state_control_ != null)
        {
            state_control_.NextCallback(text);
        }
    }

    //==============================
    //前のステートに戻るコールバックを登録するために使用
    public void BackState()
    {
        BackState(this.gameObject.name);
    }
    //==============================
    //前のステートに戻るコールバックを登録するために使用
    public void BackState(string text)
    {
        if (state_control_ != null)
        {
            state_control_.CancelCallback(text);
        }
    }
    //==============================
    //オーバーライド用初期化メソッド
    public virtual void Init()
    {
    }

}
