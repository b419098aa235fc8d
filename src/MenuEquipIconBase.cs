/*
 * Adds the equipment parts of an icon: level and rack labels, rarity display, equip, NEW and bonus
 * markers, a switching set of status sub icons and a selection number. The switch_ properties pair
 * alpha animations so that two overlapping labels or badges alternate. SetRack and SetRare rely on
 * the icon_kind_ and equip_data_ that SetIcon sets, so they are called after it.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

public class MenuEquipIconBase : MenuIconBase
{
    /// <summary>
    /// Piece icons hide the level label and skip the rarity sprite.
    /// </summary>
    public bool is_piece_;
    [SerializeField]
    protected UISprite piece_sprite_;
    [SerializeField]
    protected UISprite symbol_sprite_;
	[SerializeField]
	protected MenuRaritySprite rarity_;
	[SerializeField]
	protected UISprite equip_icon_;
	[SerializeField]
	protected GameObject ok_icon_;
	[SerializeField]
	protected GameObject new_icon_;
	[SerializeField]
	protected GameObject bonus_icon_;
	[SerializeField]
	private List<UIWidget> sub_icom_list_ = new List<UIWidget>();
	[SerializeField]
	protected SwitchingSprite sub_icon_;
	[SerializeField]
	protected UILabel select_label_;
	[SerializeField]
	protected UILabel bonus_label_;
	[SerializeField]
	protected LocalizeUILabel rack_localizer_;
	[SerializeField]
	protected AlphaAnimation level_animation_;
	[SerializeField]
	protected AlphaAnimation rack_animation_;
	[SerializeField]
	protected AlphaAnimation new_animation_;
	[SerializeField]
	protected AlphaAnimation bonus_animation_;
	
	//	レベルセット
	public void SetLevel( int level )
	{
		if ( is_piece_ ) {
			icon_text_.gameObject.SetActive( false );
		} else {
			icon_text_.gameObject.SetActive( true );
			icon_text_.text	= "Lv" + level;
		}
	}
	
	public void SetRack( int rack )
	{
		// Item icons have no rack; icon_kind_ comes from the last SetIcon call.
		if( icon_kind_ == IconKind.ITEM ) {
			rack_localizer_.gameObject.SetActive( false );
			return;
		}
		
		rack_localizer_.gameObject.SetActive( true );
		rack_localizer_.InsertSingle = rack.ToString();
	}
	
	//	レアリティセット
	public void SetRare()
	{
		// The frame is set only for weapon and costume IDs; other kinds keep the frame that
		// SetIcon left.
		GameDefine.TYPE type = Seven.GetDictionaryKind_Enum( equip_data_.id );
		if ( type == GameDefine.TYPE.ITEM_TYPE_WEAPON || type == GameDefine.TYPE.ITEM_TYPE_COSTUME ) {
            SetFrame();
        }

		if( is_piece_) {
			return;
		}

		rarity_.SetRarityByEquipData( equip_data_ );
	}
	
	//	スキルレベルセット
	public void SetSkillLv( int level )
	{
		icon_text_.gameObject.SetActive( true );
		icon_text_.text	= level.ToString();
	}
	
	//	ＯＫアイコンセット
	public void SetEquip( bool equip )
	{
		equip_icon_.enabled	= equip;
	}
	
	//	ＮＥＷアイコンセット
	public void SetNewIcon( bool new_flag )
	{
		new_icon_.SetActive(new_flag);
	}
	
	//	おまけデータアイコンセット
	public void SetBonusIcon()
	{
		//	おまけデータ有り
		bool is_where_data = true;
		// The label takes the value of the last extra skill of type 1, so value 10 gives +10%;
		// with extra skills but none of type 1, the label keeps its old text.
		if( equip_data_.dictionary_data.ex_skill_.Count > 0 ) {
			bonus_icon_.SetActive(true);
			foreach( ExtraSkill data in equip_data_.dictionary_data.ex_skill_ ) {
				if( data.type == 1 ) {
					int value = data.value;
					bonus_label_.text = "+"+value+"%";
				}
			}
		} else {
			bonus_icon_.SetActive(false);
		}
		
		// == binds tighter than &&, so the NEW/bonus animation runs only when both the bonus icon
		// and the NEW icon are active, which needs SetNewIcon to have been called first.
		switch_bonus_enabled = bonus_icon_.activeSelf && new_icon_.activeSelf == is_where_data;
	}
	
	//	子スプライトセット
	public void SetSubIcon( int status )
	{
		//	NEWで着ている
		bool is_flag = status == 3 || status == 7;
		
		// Status 3 and 7 mark NEW; 4, 2 and 5 select the first, the second or both sub widgets;
		// any other value hides them all.
		SetNewIcon( is_flag );
		SetBonusIcon();
		// The switching list is rebuilt from scratch, and sub_icon_.Start() below restarts it with
		// the widgets chosen here.
		sub_icon_.widget_list_.Clear();

		if( status == 4 ) { //	着ている
			sub_icom_list_[0].gameObject.SetActive( true );
			sub_icom_list_[1].gameObject.SetActive( false );
			sub_icon_.widget_list_.Add( sub_icom_list_[0] );
		} else if( status == 2 ) {	//	セットしてある
			sub_icom_list_[0].gameObject.SetActive( false );
			sub_icom_list_[1].gameObject.SetActive( true );
			sub_icon_.widget_list_.Add( sub_icom_list_[1] );
		} else if( status == 5) {	//	両方
			sub_icom_list_[0].gameObject.SetActive( true );
			sub_icom_list_[1].gameObject.SetActive( true );
			sub_icon_.widget_list_.Add( sub_icom_list_[0] );
			sub_icon_.widget_list_.Add( sub_icom_list_[1] );
		} else {
			foreach( UIWidget sub_icom in sub_icom_list_ ) {
				sub_icom.gameObject.SetActive( false );
			}
		}
		
		sub_icon_.Start();
	}
	
	//	切り替えフラグ
	public bool switch_rack_enabled
	{
		get {
			return level_animation_.enabled;
		}
		
		set {
			if( level_animation_ == null ) {
				return;
			}
			
			// Enabling restarts both animations from the beginning; disabling resets them so
			// neither keeps fading.
			level_animation_.enabled	= value;
			rack_animation_.enabled		= value;
			if( value ) {
				level_animation_.reset();
				level_animation_.play();
				rack_animation_.reset();
				rack_animation_.play();
			} else {
				level_animation_.reset();
				rack_animation_.reset();
			}
		}
	}
	
	public bool switch_bonus_enabled
	{
		get {
			return new_animation_.enabled;
		}
		
		set {
			if( new_animation_ == null ) {
				return;
			}
			
			new_animation_.enabled		= value;
			bonus_animation_.enabled	= value;
			if( value ) {
				new_animation_.reset();
				new_animation_.play();
				bonus_animation_.reset();
				bonus_animation_.play();
			} else {
				new_animation_.reset();
				// On disable, the bonus animation is reset to its end state, while the NEW
				// animation is reset to its start.
				bonus_animation_.resetEnd();
			}
		}
	}
	
	//	選択番号を表示
	public void SetSelectLabel( bool active, int count )
	{
		select_label_.gameObject.SetActive( active );
		MenuSelectUnit select_unit = gameObject.GetComponent<MenuSelectUnit>();
		if( select_unit != null ) {
			// A positive count deactivates the MenuSelectUnit on the same object; the label text
			// is written only when active is true.
			if( count > 0 ) {
				select_unit.SetActive( false );
			}
		}
		
		if( active ) {
			select_label_.text = count.ToString();
		}
	}
}
