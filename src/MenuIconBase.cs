/*
 * Adds depth offsetting, a collider toggle and button-state forwarding to the common icon, and
 * declares the virtual InitIcon and display hooks that subclasses fill. Awake records each listed
 * widget's original depth and caches the data system, so it must run before depth is set.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

public class MenuIconBase : MenuCommonIcon
{
	protected int depth_ = 0;
	[SerializeField]
	protected List<UIWidget> widgets_;
	protected Dictionary<UIWidget, int> original_depthes_;
	protected DataSystem data_system_;


    [SerializeField]
    protected BoxCollider collider_;

    #region 公開プロパティ

    public int depth
    {
        get { return depth_; }
        set {
            // Depth is applied relative to the values saved in Awake rather than added up: a
            // widget at 5 goes to 15 for depth 10 and back to 8 for depth 3.
            foreach(var kv in original_depthes_) {
                kv.Key.depth = kv.Value + value;
            }
            depth_ = value;
        }
    }

    #endregion

    #region 公開メソッド

    public virtual void InitIcon( UserEquipParam data )
	{
		equip_data_ = data;
	}

    public void SetBoxColliderEnabled( bool enabled )
    {
        if( collider_ != null ) {
            collider_.enabled = enabled;
        }
    }

    public override void SetButtonState(ButtonState button_state)
    {
        base.SetButtonState(button_state);

        // Common.UI.Button の状態も変更する
        Common.UI.Button button = this.GetComponent<Common.UI.Button>();
        if (button != null)
        {
            button.state = button_state;
        }
        // A MenuDragScrollView is expected on the same object, while the Common.UI.Button is
        // updated only when present.
        MenuDragScrollView dragScrollView = this.GetComponent<MenuDragScrollView>();
        dragScrollView.state_ = button_state;
    }

    public void ReloadIcon()
    {
        // Calls the virtual InitIcon, so subclasses rebuild the icon from the stored equip_data_.
        this.InitIcon( this.equip_data_ );
    }

	//	アイコン初期化
    public virtual void InitIcon( int id, int chara_id = 0  ){}
	
	//	OKアイコンセット
	public virtual void SetEquip(){}
	
	//	OKアイコンセット
	public virtual void SetOKIcon(){}
	
	//	NEWアイコンセット
	public virtual void SetNewIcon(){}
	
	//	テキスト表示切替
	public virtual void SetIconTextType( SortType type ){}

    #endregion

    #region 内部メソッド

    #region unity メッセージ

    protected virtual void Awake()
    {
        original_depthes_ = new Dictionary<UIWidget, int>();
        foreach( var w in widgets_ )
        {
            // Each widget may appear only once, since Dictionary.Add throws on a duplicate key.
            original_depthes_.Add( w, w.depth );
        }

        data_system_ = GameSystem.instance.data_system;
    }

    #endregion

    #endregion
}
