/*
 * Select window for party editing. After the base class builds the window, it moves the window
 * under window_parent_. It sets the mode and icon spacing before the base fills in the items for
 * that mode.
 */
using UnityEngine;

public class MenuPartySelectWindowController : MenuSelectWindowController 
{
	//通常のアイコンの間隔
	[SerializeField]
	private int equip_icon_space_;
	
	//フレンドカードのアイコン
	[SerializeField]
	protected Transform friend_icon_prefab_;
	
	[SerializeField]
	protected Transform window_parent_;
	
	public override void CreateWindow( SelectUnitCallBack icon_call_back = null )
	{
		
		base.CreateWindow( icon_call_back );
		
		SetWindowParent( window_parent_ );
	}
	
	//--------------------
	//セレクトウィンドウ設定
	//--------------------
	public override void SetWindowItem( SelectWindowMode mode )
	{
		window_mode_ = mode;
		window_.icon_space_ = equip_icon_space_;
		//表示するもの設定
		base.SetWindowItem( mode );
	}
	
	void Start()
	{
	}
}
