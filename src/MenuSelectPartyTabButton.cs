/*
 * A tab button that reports its id through a callback when pressed and switches its sprite between
 * an on name and an off name.
 */
using UnityEngine;
using System;

public class MenuSelectPartyTabButton : MonoBehaviour
{
    [SerializeField]
    string on_sprite_name_ = string.Empty;  //コスト0番目にタブ切り替え押したときのスプライト名
    [SerializeField]
    string off_sprite_name_ = string.Empty; //コスト1番目にタブ切り替え押したときのスプライト名
    int id_;
    [SerializeField]
    UISprite sprite_;
    Action<int> call_back_;                 //コールバック

    /// <summary>
    /// Init must run before a press does anything. Until then PushButton returns early with no
    /// sound.
    /// </summary>
    public void Init(Action<int> call_back,int id){
        id_ = id;
        call_back_ = call_back;
    }

    //タブボタンを押したとき
    public void PushButton(){
        if( call_back_ == null ) return;
        GameSystem.instance.sound_ctrl.PlaySE( "se_co_0004" );
        call_back_( id_ );
    }

    /// <summary>
    /// 表示するスプライト設定　boolの場合
    /// </summary>
    /// <param name="active">ボタンがオンならスプライト名を変更</param>
    public void SetTabActive( bool active ){
        if(active){
            sprite_.spriteName = on_sprite_name_;
        }else{
            sprite_.spriteName = off_sprite_name_;
        }
    }

    /// <summary>
    /// 表示するスプライト設定　int型の場合
    /// </summary>
    /// <param name="in_id">スプライトのIDが引数IDと同じならスプライト名を変更</param>
    public void SetTabActive( int in_id ){
        // This lets a caller pass the same selected id to every tab. For example, with tabs 0, 1
        // and 2 and in_id 1, only tab 1 shows the on sprite.
        if( in_id == id_ ){
            sprite_.spriteName = on_sprite_name_;
        }else{
            sprite_.spriteName = off_sprite_name_;
        }
    }
}
