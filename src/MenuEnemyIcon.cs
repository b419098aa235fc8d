/*
 * Variant of the enemy icon that shows a main and a sub attribute badge plus a level label; Start
 * fills it with fixed sample values.
 */
using UnityEngine;

public class MenuEnemyIcon : MenuCharacterIconBase
{
    [SerializeField]
    private UISprite sub_attribute_icon_;

    [SerializeField]
    private UILabel enemy_level_;

	// Use this for initialization
	void Start () 
	{
		InitIcon( GameSystem.instance.data_system.user_param.character_param[1] );
	}
	
	//	アイコン初期化
	public void InitIcon( UserCharacterParam data )
	{
		SetAttribute( Attribute.Fire );
		SetIcon( 0 );
		enemy_level_.text = "99";
	}
	
	//	属性アイコン
	override public void SetAttribute( Attribute attribute, Attribute sub_attribute = Attribute.Non )
	{
		// Attribute 0 hides the main badge and returns before the sub badge is touched; otherwise
		// names are 1-origin, so attribute 2 uses attribute_icon_name_[1].
		if( ( int )attribute == 0 ) {
			attribute_icon_.enabled = false;
			return;
		} else {
			attribute_icon_.enabled = true;
			attribute_icon_.spriteName = attribute_icon_name_[ ( int )attribute -1 ];
		}
		
		if( ( int )sub_attribute == 0 ) {
			sub_attribute_icon_.enabled = false;
			return;
		} else {
			sub_attribute_icon_.enabled = true;
			sub_attribute_icon_.spriteName = attribute_icon_name_[ ( int )sub_attribute -1 ];
		}
	}
}
