/*
 * Equipment icon built on MenuEquipIconBase. InitIcon fills the image, rarity, level, rack, status
 * markers and the symbol and piece badges from a UserEquipParam, or shows a blank slot when the
 * instance is not found. SetIconTextType switches the label to the stat being sorted on.
 * OpenDetail and EndWindow replace the base popup handling with the weapon window, or with an item
 * popup for the blank slot.
 */
using UnityEngine;
using WebClient.Struct;

public class MenuEquipIcon : MenuEquipIconBase
{
    public UILabel debug_label_;

	public bool is_detail_ = true;
	
	//	アイコン初期化
	public override void InitIcon( UserEquipParam data )
	{
		base.InitIcon( data );
		
		// Data without dictionary entries shows only the empty background; nothing is requested
		// and the labels keep their old values.
		if( data.dictionary_data == null ) {
			ui_texture.enabled		= false;
			back_.SetActive(true);
			return;
		}
		// SetIcon must run before SetRare and SetRack, because they read the ID and the icon_kind_
		// that it sets.
		SetIcon( data );
		SetRare();
		SetLevel( data.level );
		SetRack( data.rack );
		SetSubIcon( data.status );

        symbol_sprite_.gameObject.SetActive(data.symbol.Count != 0);
        piece_sprite_.gameObject.SetActive(is_piece_);
        
	}

    public void InitIcon( int master_id, int level, int rarity )
    {
        UserEquipParam data = new UserEquipParam();
        data.id = master_id;
        data.level = level;
        data.rare = rarity;
        InitIcon( data );
    }
	
	public override void InitIcon( int instance_id, int chara_id = 0  )
	{
		//	インスタンスデータ取得
		UserEquipParam	data;
		if( null != ( data = data_system_.user_param.get_memoria_instance_data( instance_id ) ) ) {
			InitIcon( data );
		} else {	//	空欄を表示
			equip_data_	= new UserEquipParam();
			equip_data_.id	= 0;
			// The blank slot keeps instance_id only when it equals 70400001; OpenDetail checks for
			// that value with id 0 to open the item popup.
			equip_data_.instance_id = ( 70400001 == instance_id ) ? ( instance_id ) : ( 0 );
            this.sub_icon_.widget_list_.Clear();
            sub_icon_.Start();
			icon_text_.gameObject.SetActive(false);
			// Loads the icon for ID 70400001 into the blank slot, while equip_data_.id stays 0.
			SetIcon( 70400001 );
			SetRack( 1 );
			SetRare();
			SetNewIcon( false );
            symbol_sprite_.gameObject.SetActive(false);
            piece_sprite_.gameObject.SetActive(false);
		}
	}
	
	//	テキスト表示切替
	public override void SetIconTextType( SortType type )
	{
		BattleParam.EquipmentParam	base_data;
		base_data	= equip_data_.GetBaseParam();
		// Rare and Lv both show the level, and critical values get a percent sign (15 becomes
		// 15%); sort types with no case leave the previous text.
		switch( type ) 
		{
			case SortType.Rare:
			case SortType.Lv:
				icon_text_.text	= "Lv" + equip_data_.level;
				break;
			case SortType.HP:
				icon_text_.text	= base_data.max_hp_.ToString();
				break;
			case SortType.Atk:
				icon_text_.text	= base_data.attack_.ToString();
				break;
			case SortType.Def:
				icon_text_.text	= base_data.defense_.ToString();
				break;
			case SortType.Spd:
				icon_text_.text	= base_data.speed_.ToString();
				break;
			case SortType.CriticalRate:
				icon_text_.text	= base_data.critical_rate_.ToString()+"%";
				break;
			case SortType.CriticalPower:
				icon_text_.text	= base_data.critical_power_.ToString()+"%";
				break;
		}
	}

	public void Push()
	{
		Debug.Log("Push!!");
	}
	
	//	詳細表示
	public override void OpenDetail()
	{
		// Unlike the base version, this does not check for an already open popup and does not call
		// open_detail_call_back_.
		if( is_detail_ == false ) {
			return;
		}
		Debug.Log("OpenDetail");
		// アイテムだった場合はアイテム詳細を開く
		if( ( equip_data_.instance_id == 70400001 ) && ( equip_data_.id == 0 ) ) {
            detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", item_detail_window_prefab_, Vector3.zero , Quaternion.identity, GameObject.Find ("UICenter").transform );
            detail_window_.localPosition = Vector3.zero;
            detail_window_.localScale = Vector3.one;
            ItemInformationPopup page = detail_window_.GetComponent<ItemInformationPopup>();
            page.Start();
            page.Open( 70400001 );
            return;
		}
		
		if( equip_data_.kind_ != MemoriaKind.Other )
		{
   			detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", detail_window_prefab_, Vector3.zero , Quaternion.identity, GameObject.Find ("UICenter").transform );
			detail_window_.localPosition = Vector3.zero;
			detail_window_.localScale	= Vector3.one;
			WeaponWindowManager window_manager = detail_window_.GetComponent<WeaponWindowManager>();
			window_manager.Start();
			window_manager.SetCallBack( EndWindow );
			window_manager.SetWindowData( equip_data_ );
		}
	}
		
	//	詳細表示終了時
	public override void EndWindow()
	{
		// Expects the open popup to carry a WeaponWindowManager, then despawns it and notifies
		// detail_call_back_; close_detail_call_back_ is not called here.
		WeaponWindowManager window_manager = detail_window_.GetComponent<WeaponWindowManager>();
		window_manager.DeSpawnWindow();
		GameSystem.instance.pool_system.Despawn( "Menu", detail_window_, 0 );
		detail_window_ = null;
		
		if( detail_call_back_ != null ) {
			detail_call_back_( this );
		}
	}
}
