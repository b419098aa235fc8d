//=============================================================================
//
//  HomePackageIcon.cs
//  ホームパッケージ用アイコン
//
//=============================================================================
using UnityEngine;
using System;
using ManageIdTable;

///<summary>
///ホームパッケージのセーブデータ以外のパラメータを担保していくクラス
///</summary>
public class HomePackageIcon : MonoBehaviour {
	
	///<summary>
	///コールバック用のアクション
	///</summary>
	public System.Action<int> call_back_;
	
	///<summary>
	///パッケージ内情報データ
	///</summary>
    public WebClient.Struct.PackageInfo info_;
	
	///<summary>
	///時間
	///</summary>
    [SerializeField]
    private MenuCountDown count_down_;

	///<summary>
	///画像
	///</summary>
    [SerializeField]
    private AssetBundleSprite sprite_;

    [SerializeField]
    private BoxCollider box_collider_;
    public BoxCollider box_collider { get { return this.box_collider_; } }

    [SerializeField]
    private MenuMoveAnimation animation_;
    public MenuMoveAnimation anim { get { return this.animation_; } }
	
    [SerializeField]
    private GameObject back_effect_;
	
    [SerializeField]
    private GameObject front_effect_;
	
    [SerializeField]
    private UnityEngine.Vector3 front_effect_pos;
    private ParticleSystem      front_eff_instance_;
	
    [SerializeField]
    private int front_effect_render_queue;
	
	///<summary>
	///エフェクトの再生間隔
	///</summary>
    [SerializeField]
    private float front_effect_delay_ = 2.0f;

	///<summary>
	///パッケージ名
	///</summary>
    [SerializeField]
    private UILabel name_text_;
    
	///<summary>
	///初期化
	///</summary>
    void Awake()
    {
        // Instantiates both effect prefabs as children of this icon: the back effect at the icon's
        // origin and the front effect at front_effect_pos, both at unit scale.
        Transform tf = this.transform;
        Transform back_instance = GameObject.Instantiate<GameObject>(this.back_effect_).transform;

        back_instance.parent = tf;
        back_instance.localPosition = Vector3.zero;
        back_instance.localScale = Vector3.one;

        Transform front_instance = GameObject.Instantiate<GameObject>(this.front_effect_).transform;

        front_instance.parent = tf;
        front_instance.localPosition = this.front_effect_pos;
        front_instance.localScale = Vector3.one;

        // Keeps the first ParticleSystem under the front effect; SetPackageData reads its duration
        // and restarts it, so the front prefab needs one.
        this.front_eff_instance_ = front_instance.gameObject.GetComponentInChildren<ParticleSystem>();

        // The added component takes its render queue from the inspector value
        // front_effect_render_queue.
        RenderFrontThanNGUI rftng = front_instance.gameObject.AddComponent<RenderFrontThanNGUI>();

        rftng.render_queue = this.front_effect_render_queue;

    }
	
	///<summary>
	///パッケージモデルデータ取得
	///ホームパッケージ以外から呼ばれた場合のみ
	///</summary>
	public void SetPackageData( WebClient.Struct.PackageInfo info, System.Action<int> call_back, int index){

		// menu_system supplies the time user data was received, which the countdown uses as its
		// reference point toward info.limit_time.
		MenuSystem menu_system 	= GameSystem.instance.data_system.menu_system;
        this.call_back_ 		= call_back;
        this.info_ 				= info; 

		/*---------------------------------------------
		残り時間
		---------------------------------------------*/
        this.count_down_.SetStartCountDown(info.limit_time, menu_system.user_data_recieved_time_);

		/*---------------------------------------------
		画像
		---------------------------------------------*/
		this.sprite_.LoadTexture(
			"AssetBundle/Icon/", 
			"packageicon",
			string.Format( "package_icon_{0:D9}", info.icon_id ),
			false );
		
       	// The name key uses the unpadded icon_id, for example item_short_name_42, while the
       	// texture name pads the id to nine digits, giving package_icon_000000042.
       	this.name_text_.text = GameSystem.instance.text_manager.GetTextData( "item_short_name_"+info.icon_id.ToString()).text;
		
       	/*--------------------------------------
		エフェクト開始
		--------------------------------------*/
        float start_time    = (float)index * this.front_effect_delay_;
        // The start offset is index times front_effect_delay_, reduced by the particle duration so
        // the icons are staggered within one cycle.
        float durtation     = this.front_eff_instance_.duration;

        // For example, index 3 with a delay of 2 and a duration of 5 gives 6, which becomes 1. An
        // offset equal to the duration is kept, because the test is strictly greater.
        while (start_time > durtation)
        {
            start_time -= durtation;
        }
		
        // Adds up to one second of random jitter, so a start of 1 gives a delay between 1 and 2
        // seconds.
        float effect_start = UnityEngine.Random.Range(start_time, start_time + 1.0f);

        // Simulate with restart set resets the system to time zero, so the new start delay counts
        // from a fresh start when Play runs.
        this.front_eff_instance_.Simulate(0.0f, true, true);
        this.front_eff_instance_.startDelay = effect_start;
        this.front_eff_instance_.Play();
    }
	
	///<summary>
	///ボタンタップ時の動作
	///</summary>
    public void PushIcon()
    {
		// Buttons are set to Popup before the callback runs, and this happens even when no
		// callback is registered.
		GameSystem.instance.button_system.state 	= ButtonState.Popup;

        if( this.call_back_ != null )
            this.call_back_(this.info_.package_id);
    }

}
