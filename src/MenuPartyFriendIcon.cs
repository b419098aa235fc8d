/*
 * Builds one scrolling friend row in the party menu. InitIcon first returns any earlier equipment
 * icons to the "Menu" pool. It then spawns a weapon icon and a costume icon as children of this
 * row and fills them, together with the name label, from the FriendParam that PartyMain's friend
 * data gives for the id. Reset is what keeps pooled icons from piling up when a row is reused.
 */
using UnityEngine;

/// <summary>
/// フレンドのMenu画面右側でスクロールさせるプリファブのスクリプト
/// </summary>
public class MenuPartyFriendIcon : MenuIconBase
{
    public MenuEquipIcon weapon_;   //キャラのの武器アイコン
    public MenuEquipIcon costume_;  //キャラの防具アイコン
    PoolSystem pool_system_;

    [SerializeField]
    Transform weapon_icon_prefab_; //武器アイコンプリファブ
    [SerializeField]
    Transform costume_icon_prefab_;//防具アイコンプリファブ
    [SerializeField]
    UILabel name_text_;            //名前を入れるところ
    PartyMain main_;

    //要素のリセット
    public void Reset(){
        // Each icon is despawned only if one is held, and the field is then cleared, so calling
        // Reset again does not despawn the same transform twice.
        if( weapon_ != null ){
            //使う武器克を非アクティブにしてすべて返す
            GameSystem.instance.pool_system.Despawn( "Menu", weapon_.transform );
            //ここのスクリプトから武器を開放
            weapon_ = null;
        }
        if( costume_ != null ){
            //使う防具アイコンを非アクティブにしてすべて返す
            GameSystem.instance.pool_system.Despawn( "Menu", costume_.transform );
            //ここのスクリプトから防具をを開放
            costume_ = null;
        }
    }

    //アイコンの初期化
    public override void InitIcon( int id, int chara_id = 0 ){
        //使っていた要素をリセットして
        Reset();
        //パーティメイン引っ張ってきて
        GameObject party_main = GameObject.Find( "PartyMain" );
        // The object is found by name on every init. If no "PartyMain" object exists, Find returns
        // null and this line throws.
        main_ = party_main.GetComponent<PartyMain>();

        //プールは毎回初期化
        pool_system_ = GameSystem.instance.pool_system;

        //武器アイコンのプリファブをプールシステムを通して持ってくる
        Transform icon_obj = pool_system_.Spawn( "Menu", weapon_icon_prefab_, new Vector3(0,0,0), default(Quaternion), transform );
        //位置と、
        icon_obj.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );
        //大きさを設定して
        icon_obj.localPosition = new Vector3( 70.0f, 0.0f, 0 );
        //武器アイコンのGameObjectから、Menuの武器アイコンを持ってくる
        weapon_ = icon_obj.GetComponent<MenuEquipIcon>();
        //フォロー画面には無効にしとかないとフォローキャラのボタンになるので
        weapon_.SetBoxColliderEnabled( false );

        //次に防具アイコンを持ってくる
        Transform costme_obj = pool_system_.Spawn( "Menu", costume_icon_prefab_, new Vector3(0,0,0), default(Quaternion), transform );
        // The costume sits at x = -70 and the weapon at x = +70 in this row's local space, so the
        // two appear side by side.
        costme_obj.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );
        costme_obj.localPosition = new Vector3( -70.0f, 0.0f, 0 );
        //防具アイコンのGameObjectから、Menuの防具アイコンを持ってくる
        costume_ = costme_obj.GetComponent<MenuEquipIcon>();
        // With colliders off, taps fall through to the row instead of the equipment icons.
        costume_.SetBoxColliderEnabled( false );

        //フレンド情報格納インスタンスを作ってきてメインの、フレンドデータ取得クラスにどいつの情報にしたいかを転送。その後情報を構造体として持ってくる
        FriendParam fri = main_.friend.GetFriendData( id );
        //名前ラベルの大きさを変えたいキャラの名前にする
        name_text_.text = fri.user_name;
        //そいつの持ってる武器を使う武器アイコンのVECTORに初期化
        weapon_.InitIcon( fri.weapon );
        //そいつの持ってる防具を使う防具アイコンのVECTORに初期化
        costume_.InitIcon( fri.costume );
    }
}
