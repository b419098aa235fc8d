/*
 * Drives a popup listing the users the player follows. Awake hooks the follow and unfollow request
 * results to handlers and reads the follow cap from the rank table for the player's level. Open
 * then fills the count label and the list from menu_system data. A follow toggle on a list item
 * goes through FollowUser, which stores the target's friend_code, turns buttons off and starts
 * loading. On success the handler adjusts the count and shows a result popup whose OK runs
 * EndFollow, which flips is_follow on the matching entry and redraws the list. The detail actions
 * fetch the friend's main costume and weapon and pass them either to call_back_ or to
 * chara_window_.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フォロワーウィンドウ
/// </summary>
public class MenuPartyFollowWindow : PopupBase
{
    /// <summary>
    /// Holds a single pending target: FollowUser sets it before sending a request, and EndFollow
    /// matches list entries against it after the popup's OK.
    /// </summary>
    private string target_data_;                           //成功した時に入れ替えするデータにアクセスするためのID
    public IconWindowCallBack call_back_;                   //入れ替え用コールバック
    public Action cancel_call_back_;                        //戻る時のコールバック   
    private FollowAPI.FollowUserAPI follow_user_api_ = new FollowAPI.FollowUserAPI();                    //フォローするAPI
    private FollowAPI.UnfollowUserAPI un_follow_user_api_ = new FollowAPI.UnfollowUserAPI();             //フォロー解除するAPI
    /// <summary>
    /// Set once in Awake from the rank table's friend value; it is only used to build the count
    /// label.
    /// </summary>
    int num_follow_max_;     //最大フォロー数
    int num_following_;      //フォローしている数
    
    // UI設定
    [SerializeField]
    UILabel follow_count_;             // 現在のフォローしている人数+最大
    [SerializeField]
    FollowListControll follow_list_;   // フォロー人のリスト
    [SerializeField]
    CharacterWindowManager chara_window_;  // キャラクター 情報が置かれてるところ

    //フォローしている数のセッターとゲッター  
    public int num_following{
        get{ return num_following_; }
        // The setter also rewrites the label, so every change to the count keeps the display in
        // step. N0 adds digit grouping, so 1200 followed with a cap of 1500 reads "フォロー 1,200 /
        // 1,500" under a culture that groups with commas. The cap is read from num_follow_max_, so
        // Awake must run before the first assignment.
        set{ num_following_ = value; follow_count_.text = "フォロー " + num_following_.ToString( "N0" ) + " / " + num_follow_max_.ToString( "N0" ); }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Awake(){
        // フォロー成功コールバック
        follow_user_api_.on_succeeded += OnFollowSucceeded;
        // フォロー失敗コールバック
        follow_user_api_.on_failed += OnFollowFailed;
        // フォロー解除成功コールバック
        un_follow_user_api_.on_succeeded += OnUnFollowSucceeded;
        // フォロー解除失敗コールバック
        un_follow_user_api_.on_failed += OnFollowFailed;

        //顧客データをレベルから引っ張ってくる
        int lv = GameSystem.instance.data_system.user_param.level;
        // The rank is looked up only here, so a level change while this object lives does not move
        // the cap.
        DictionaryUserRank user_rank_data = GameSystem.instance.data_system.dictionary_data_system.GetUserRankDictionary( lv );
        //フォロー数の最大情報を格納
        num_follow_max_ = user_rank_data.friend;

        base.Awake();
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    public override void Open(){
        // フォロー数
        num_following = GameSystem.instance.data_system.menu_system.follow_num_;
        // フォロワーリストの初期化
        follow_list_.Initialize( GameSystem.instance.data_system.menu_system.follow_list, "フォローしているユーザがいません"
                               , DetailCommunication, FollowUser, OpenDetailCommunication, FollowListControll.FollowListType.Following );
        // フォローリストの更新
        follow_list_.UpdateList( GameSystem.instance.data_system.menu_system.follow_list );

        // 子クラスのOpenを呼ぶ
        base.Open( SetPopupCallBack );
    }

    /// <summary>
    /// フォロー、フォロー解除
    /// </summary>
    void FollowUser( FollowAPI.FollowCommonData in_target_data ){
        // ターゲット名を設定
        target_data_ = in_target_data.friend_code;

        // フォローからフォロー解除するか
        if( in_target_data.is_follow == false ){
            // フォローAPIの実行
            follow_user_api_.Request( in_target_data.friend_code );
        }else{
            // フォロー解除APIの実行
            un_follow_user_api_.Request( in_target_data.friend_code );
        }

        // Buttons stay off and loading stays on until a follow or unfollow callback restores
        // ButtonState.Window. Both kinds of failure go to OnFollowFailed.
        button_system.state = ButtonState.Off;
        GameSystem.instance.loading.play(); //ローディングスタート
    }

    //フォローしたら呼ばれるコールバック
    public void OnFollowSucceeded(WebClient.API.follow.addUserResponse response){
        //フォローの数を上げる
        num_following    = num_following + 1;

        // The count has already changed at this point, but the list entry is only flipped later,
        // when the popup's OK runs EndFollow.
        GameSystem.instance.loading.end();                               //ローディング終了
        button_system.state = ButtonState.Window;
        PopupParam pp    = new PopupParam();                             //ポップアップオブジェクト生成
        pp.popup_mode_ = PopupMode.Normal;                              //ポップアップモードは普通のウィンドウにする
        // Delaying the list update to OK means the list still shows the old follow state while the
        // result popup is open.
        pp.ok_call_back_ = EndFollow;                                  //ポップアップのOKを押したらアイコン入れ替え

        pp.header_text_key_ = "follow_result_title";
        pp.popup_text_key_  = "follow_result_success";      

        //ポップアップシステムにポップアップのデータを入れて
        GameSystem.instance.popup_system.param_ = pp;
        //キー入力を聞くようにオープンウィンドウ
        GameSystem.instance.popup_system.OpenWindow();
    }

    //フォロー、フォロー解除に失敗したら呼ばれるコールバック
    public void OnFollowFailed(WebClient.API.ErrorClass response){
        // A failure shows no popup and leaves the count, the list and target_data_ as they were.
        GameSystem.instance.loading.end();
        button_system.state = ButtonState.Window;
    }

    //フォローから離脱したときに呼ばれるコールバック
    public void OnUnFollowSucceeded(WebClient.API.follow.releaseUserResponse response){
        //フォローの数を下げる
        num_following = num_following - 1;

        // The decrement above mirrors the increment in OnFollowSucceeded. The rest of this handler
        // differs from that one only in its text keys.
        GameSystem.instance.loading.end();   //ローディング終了
        button_system.state = ButtonState.Window;
        PopupParam pp = new PopupParam();                             //ポップアップオブジェクト生成
        pp.popup_mode_ = PopupMode.Normal;                            //ポップアップモードは普通のウィンドウにする
        pp.ok_call_back_ = EndFollow;                                 //ポップアップのOKを押したらアイコン入れ替え

        pp.header_text_key_ = "unfollow_result_title";
        pp.popup_text_key_ = "unfollow_result_success";      

        //ポップアップシステムにポップアップのデータを入れて
        GameSystem.instance.popup_system.param_ = pp;
        //キー入力を聞くようにオープンウィンドウ
        GameSystem.instance.popup_system.OpenWindow();
    }

    //ポップアップOKでコールバックさせる
    public void EndFollow(){
        //ポップアップ閉じて
        GameSystem.instance.popup_system.Close();

        // ターゲットと同じ名前のものを変更
        foreach( var  data in GameSystem.instance.data_system.menu_system.follow_list ){
            // Stops at the first entry with a matching friend_code and toggles is_follow instead
            // of setting it. This relies on the entry still holding the state that FollowUser used
            // to choose between follow and unfollow.
            if( data.friend_code == target_data_ ){
                data.is_follow = !data.is_follow ;
                break;
            }
        }

        // フォローリストの更新
        follow_list_.UpdateList( GameSystem.instance.data_system.menu_system.follow_list );
    }

    /// <summary>
    /// Passed to base.Open as its callback. It defers the button-state change through a coroutine.
    /// </summary>
    public void SetPopupCallBack(){
        StartCoroutine( WaitSatate() );
    }

    IEnumerator WaitSatate(){
        // Waiting one frame makes the Window state land after anything else that runs in the frame
        // the callback fires.
        yield return null;
        GameSystem.instance.button_system.state = ButtonState.Window;
    }

    //戻るボタン押したとき
    public void PushCancel(){
        //キャンセル時のコールバックを呼ぶ
        cancel_call_back_();
    }

    /// <summary>
    /// フォロー選択時のAPI
    /// </summary>
    /// <param name="argument"></param>
    void SelectCommunication( FollowAPI.FollowCommonData argument ){
        // Each request builds a new FriendMainMemoriaAPI, so handlers are attached fresh every
        // time and never pile up on a shared instance. follow_id_ is set before the request goes
        // out.
        GameSystem.instance.loading.play();

        // ユーザ情報API
        FollowAPI.FriendMainMemoriaAPI api = new FollowAPI.FriendMainMemoriaAPI();

        // 通信成功時コールバック
        api.on_succeeded += OnSelectSucceeded;
        // 失敗時は通常処理で
        api.on_failed += OnFailed;
        // 現在のフォロワーを保持
        GameSystem.instance.data_system.menu_system.follow_id_ = argument.friend_code;
        // 通信開始
        api.Request( argument.friend_code );
    }

    /// <summary>
    /// 詳細情報選択時のAPI
    /// </summary>
    /// <param name="argument">通信時引数に渡すデータ</param>
    void DetailCommunication( FollowAPI.FollowCommonData argument ){
        // Buttons are turned off here. OnFailed turns them back to Window, but OnDetailSucceeded
        // does not touch the button state.
        button_system.state = ButtonState.Off;
        // ローディング開始
        GameSystem.instance.loading.play();
        // 現在のフォロワーを保持
        GameSystem.instance.data_system.menu_system.follow_id_ = argument.friend_code;
        // フレンド情報API
        FollowAPI.FriendMainMemoriaAPI api = new FollowAPI.FriendMainMemoriaAPI();

        // 通信成功時コールバック
        api.on_succeeded += OnDetailSucceeded;
        // 失敗時は通常処理で
        api.on_failed += OnFailed;

        // 通信開始
        api.Request( argument.friend_code );
    }

    /// <summary>
    /// ユーザー情報の開く処理
    /// </summary>
    /// <param name="argument">アイコンに設定されているフレンドの情報</param>
    void OpenDetailCommunication( FollowAPI.FollowCommonData argument ){
        // Buttons stay off until OnOpenDetailSucceeded or OnFailed sets ButtonState.Window again.
        button_system.state = ButtonState.Off;
        // ローディング開始
        GameSystem.instance.loading.play();
        // 現在のフレンドを保持
        GameSystem.instance.data_system.menu_system.follow_id_ = argument.friend_code;

        FollowAPI.FriendMainMemoriaAPI api = new FollowAPI.FriendMainMemoriaAPI();
        // 通信成功時コールバック
        api.on_succeeded += OnOpenDetailSucceeded;
        // 失敗時は通常処理で
        api.on_failed += OnFailed;

        api.Request( argument.friend_code );
    }

    //通信成功時コールバック
    void OnSelectSucceeded( WebClient.API.follow.getFriendMainResponse res ){
        GameSystem.instance.loading.end(); // ローディング終了
        // The list always has two items: the costume at index 0 and the weapon at index 1. It is
        // dropped if no call_back_ is set.
        List<UserEquipParam> list = new List<UserEquipParam>();
        list.Add( new UserEquipParam( res.costume ) );
        list.Add( new UserEquipParam( res.weapon ) );
        if( call_back_ != null ){
            //コールバック呼ぶ
            call_back_( list );
        }
    }
    //詳細ボタン押したときに呼ばれるコールバック
    void OnDetailSucceeded( WebClient.API.follow.getFriendMainResponse res ){
        GameSystem.instance.loading.end(); // ローディング終了
        List<UserEquipParam> list = new List<UserEquipParam>();
        list.Add( new UserEquipParam( res.costume ) );
        list.Add( new UserEquipParam( res.weapon ) );
        if( call_back_ != null ){
            //コールバック呼ぶ
            call_back_( list );
        }
    }
    //詳細が押されたときに呼ばれるコールバック
    void OnOpenDetailSucceeded( WebClient.API.follow.getFriendMainResponse res ){
        GameSystem.instance.loading.end(); // ローディング終了
        List<UserEquipParam> list = new List<UserEquipParam>();
        list.Add( new UserEquipParam( res.costume ) );
        list.Add( new UserEquipParam( res.weapon ) );

        button_system.state = ButtonState.Window;
        // Index 1 is the weapon and index 0 is the costume, so SetWindowData receives the weapon
        // first.
        chara_window_.SetWindowData( list[ 1 ], list[ 0 ] );
    }
    //成功時に呼ばれるコールバック
    void OnClosed(){
    }
    //通信失敗時コールバック
    void OnFailed( WebClient.API.ErrorClass error ){
        // All three FriendMainMemoriaAPI requests share this handler, which ends loading and
        // reopens window buttons.
        GameSystem.instance.loading.end();
        button_system.state = ButtonState.Window;
    }
}
