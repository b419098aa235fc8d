/*
 * Displays one icon for any master ID. SetIcon sorts the ID by dictionary kind, picks an asset
 * bundle and asset name, sets the rarity frame, attribute badge and requirement marker, then
 * requests the texture; OnLoaded swaps the placeholder background for the loaded image. The kind
 * picked is kept in icon_kind_ and, together with equip_data_, skill_data_ and master_id_, decides
 * which detail popup OpenDetail spawns from the pool under the UICenter object. EndWindow returns
 * that popup to the pool, clears detail_window_ so another can open, and notifies
 * detail_call_back_. Subclasses override SetAttribute, SetFrame, OpenDetail and EndWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient.Struct;

public class MenuCommonIcon :TextureRequestorBase
{
    public System.Action on_load_call_back_;
    public System.Action open_detail_call_back_;
    public System.Action close_detail_call_back_;

	//	マスターＩＤ
	private int master_id_ = 0;
	/// <summary>
	/// Rarity that SetFrame uses when equip_data_ is null; set from the costume, weapon or summon
	/// dictionary in SetIcon, otherwise left over from an earlier call.
	/// </summary>
	private int rare_ = 0;
	//	捕まえられるアイコンの種類
	protected IconKind icon_kind_ = IconKind.OTHER;
    //	ロングプレス通知
    [SerializeField]
    private Common.UI.LongPressNotifier long_press_notifier_;

    [SerializeField]
    protected UITexture ui_texture_;

    [SerializeField]
    protected AssetBundleIcon icon_sprite_;

    /// <summary>
    /// Falls back to the texture inside icon_sprite_ when no separate ui_texture_ is assigned in
    /// the inspector; the rest of the code reaches the texture through this property.
    /// </summary>
    protected UITexture ui_texture
    {
        get
        {
            return ui_texture_ != null ? ui_texture_ : icon_sprite_.ui_texture;
        }
    }

	[SerializeField]
	protected BoxCollider box_collider_;

	/// <summary>
	/// Non-null while a detail popup is open; OpenDetail and EndWindow both check it, so a second
	/// open is ignored and a second close does nothing.
	/// </summary>
	protected Transform detail_window_ = null;

	/// <summary>
	/// Optional equipment data; when set, SetFrame uses its rarity instead of rare_, and OpenDetail
	/// needs it for OTHER and MEMORIA icons.
	/// </summary>
	protected UserEquipParam	equip_data_;
	/// <summary>
	/// Filled only by SetIcon(SkillStatus); SetIcon(int) clears it, and OpenDetail opens a skill
	/// popup only when it is present.
	/// </summary>
	protected SkillStatus		skill_data_;

	[SerializeField]
	protected Transform	detail_window_prefab_;
	[SerializeField]
	protected Transform	item_detail_window_prefab_;
	[SerializeField]
	protected Transform	skill_detail_window_prefab_;
	[SerializeField]
	protected Transform	summon_detail_window_prefab_;

    public DetailCallBack detail_call_back_;

	[SerializeField]
	protected GameObject back_;
	[SerializeField]
	protected UISprite attribute_icon_;
	[SerializeField]
    protected List<string> attribute_icon_name_ = new List<string>();
	[SerializeField]
	protected UISprite frame_sprite_ = null;
	[SerializeField]
	private UISprite requirement_Icon_;


	public UILabel icon_text_;
	public MenuSelectUnit select_unit_;

	public bool disable_req_icon_ = false;
    public bool mini_icon = false;

    /// <summary>
    /// Shows the first texture handed in and hides the placeholder background and the loading
    /// indicator that SetIcon turned on.
    /// </summary>
    protected override void OnLoaded(List<Texture2D> textures)
    {
        this.back_.SetActive(false);
        this.icon_sprite_.indicatorEnabled = false;
        this.ui_texture.enabled = true;
        this.ui_texture.mainTexture = textures[0];
    }

    public void SetIcon( int in_master_id, bool sub_icon = false )
	{
		// Every call starts from a placeholder (texture hidden, background shown, frame hidden),
		// so an ID of 0 leaves an empty slot and makes no request.
		ui_texture.enabled = false;
		back_.SetActive(true);
        if( frame_sprite_ != null ) {
        	frame_sprite_.enabled = false;
        }
		
		if( in_master_id == 0 ) {
			return;
		}
		
		// Stored before the switch; the summons case later replaces it with the dictionary's
		// summon_id, and the unique-character case keeps the unconverted ID here.
		master_id_ = in_master_id;
        this.icon_sprite_.indicatorEnabled = true;

        DictionaryDataSystem dict = GameSystem.instance.data_system.dictionary_data_system;
        
        // type selects a case below; a kind with no case logs a warning and returns with the
        // placeholder showing, with no frame, requirement icon or texture request.
        int type = Seven.GetDictionaryKind( in_master_id );
        skill_data_ = null;
		if( attribute_icon_ != null ) {
			attribute_icon_.enabled = false;
		}
		icon_kind_ = IconKind.OTHER;
		
		string	bundle_path	= null;
		string	asset_name	= null;
		bool	is_item		= false;
		switch( type ) {
		case (int)GameDefine.TYPE.ITEM_TYPE_CHARACTER: {
				bundle_path = "charactericon";
				// D9 pads to nine digits, so ID 1234 gives ch_main_icon_000001234.
				asset_name  = string.Format( "ch_main_icon_{0:D9}", in_master_id );
				break;
		    }

		case (int)GameDefine.TYPE.ITEM_TYPE_COSTUME: {	//	キャラチップ
				if( sub_icon == false ) {
					// The bundle is per character: a short character ID of 12 gives
					// costumeicon0012. Sub icons use the avatar bundle and leave icon_kind_ and
					// rare_ untouched.
					int							shared_character_id	= Seven.GetCharacterId_Short( in_master_id );
					bundle_path = string.Format( "costumeicon{0:D4}", shared_character_id );
					asset_name  = string.Format( "cos_main_icon_{0:D9}", in_master_id );

					icon_kind_ = IconKind.MEMORIA;
					rare_ = dict.GetCostumeDictionary( master_id_ ).rare;
				} else {
					int shared_character_id	= Seven.GetCharacterId_Short( in_master_id );
					bundle_path = string.Format( "avataricon{0:D4}", shared_character_id );
					asset_name  = string.Format( "cos_sub_icon_{0:D9}", in_master_id );
				}
				// Without equip data, a temporary param carries the dictionary rarity into
				// SetFrame and is then cleared, so OpenDetail still sees no equip data for this
				// icon.
				if( null != equip_data_ ) {
					SetFrame();
				} else {
					equip_data_ = new UserEquipParam();
					equip_data_.rare = dict.GetCostumeDictionary( in_master_id ).rare;
					SetFrame();
					equip_data_ = null;
				}
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_WEAPON: {			//	武器
				bundle_path = "weaponicon";
				asset_name  = string.Format( "wp_icon_{0:D9}", in_master_id );
				
				icon_kind_ = IconKind.MEMORIA;
				// Weapons also get an attribute badge taken from the weapon dictionary.
				DictionaryWeapon weapon_dic_ = dict.GetWeaponDictionary( master_id_ );
				rare_ = weapon_dic_.rare;
				SetAttribute( weapon_dic_.attribute );
				
				if( null != equip_data_ ) {
                    SetFrame();
                } else {
					equip_data_ = new UserEquipParam();
					equip_data_.rare = dict.GetWeaponDictionary( in_master_id ).rare;
					SetFrame();
					equip_data_ = null;
				}
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_ABILITY: {			//	アビリティ
				bundle_path = "abilityicon";
				string d = GameSystem.instance.data_system.dictionary_data_system.GetAbilityDictionary( in_master_id ).icon_type;
				int		 	icon_type	= int.Parse( d );
				asset_name  = string.Format( "skill_ability_icon_{0:D4}", icon_type );

				icon_kind_ = IconKind.SKILL;
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_UNIQUE_CHARACTER: {					//	ふっかつの秘石(魂石)
				// The converted item master ID is used for the item lookup and the requirement
				// check below; master_id_ keeps the original value.
				in_master_id = Seven.ID_Kind.StillToItemMasterID ( in_master_id );
				is_item = true;
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_MATERIAL: {					//	素材
				is_item = true;
				break;
			}
			
		case (int)GameDefine.TYPE.ITEM_TYPE_MOTION_ATTACK: {			//	アタックモーション
				bundle_path = "skillicon";

				string		sm	= GameSystem.instance.data_system.dictionary_data_system.GetMotionAttackData( in_master_id ).icon_type;
				int			icon_type;
				// An empty icon_type falls back to icon 0, which gives skill_command_icon_0000.
				icon_type = (sm != string.Empty) ? int.Parse( sm ) : 0;
				if (in_master_id == GameSystem.instance.data_system.dictionary_data_system.DUMMY_SKILL_ID) {
					icon_type = 9999;	// ダミーのアイコンが欲しいのでここで解決。 ＣＳＶで指定したい。
				}

				icon_kind_ = IconKind.SKILL;

				asset_name  = string.Format( "skill_command_icon_{0:D4}", icon_type );
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_ENEMY: {					//	エネミー
				bundle_path = "enemyicon";
				// The asset name uses OriginalCharacterID from GetEnemyParam called with 0, while
				// the badge reads attribute_attack_ from the call with 1.
				int dict_id = GameSystem.instance.data_system.dictionary_data_system.GetEnemyParam( in_master_id, 0 ).OriginalCharacterID;
				asset_name  = string.Format( "enemy_main_icon_{0:D9}", dict_id );
				
				SetAttribute( ( Attribute )dict.GetEnemyParam( in_master_id, 1 ).attribute_attack_ );
				break;
			}
			
		case (int)GameDefine.TYPE.ITEM_TYPE_ENEMY_FACE: {					//	エネミーアイコン
			bundle_path = "enemyicon";
			asset_name  = string.Format( "enemy_main_icon_{0:D9}", in_master_id );
			
            // The last decimal digit of the ID is used as the attribute; for example, an ID ending
            // in 3 gives attribute 3.
            Attribute attribute = (Attribute)(in_master_id % 10);
            this.SetAttribute(attribute);
			break;
		}

		case (int)GameDefine.TYPE.ITEM_TYPE_PASSIVE_ACTION: {			//	パッシブスキル
				bundle_path = "passiveicon";
				string		sm	= GameSystem.instance.data_system.dictionary_data_system.GetPassiveActionMotion( in_master_id ).icon_type;
				int		 	icon_type	= int.Parse( sm );
				asset_name  = string.Format( "skill_passive_icon_{0:D4}", icon_type );

				icon_kind_ = IconKind.SKILL;
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_SYMBOL: {					//	紋章
				bundle_path = "symbolicon";
				// The icon is chosen by set_effect_type, so several symbol IDs can share one
				// emblem_icon_ asset.
				int symbol_type = GameSystem.instance.data_system.dictionary_data_system.GetSymbolDictionary( in_master_id ).symbol.set_effect_type;
				asset_name  = string.Format( "emblem_icon_{0:D4}", symbol_type );
				break;
			}
			
		case (int)GameDefine.TYPE.ITEM_TYPE_PACKAGE: {						//	パッケージアイテム
				bundle_path = "packageicon";
				asset_name = string.Format( "package_icon_{0:D9}", in_master_id );
				break;
			}
			
		case (int)GameDefine.TYPE.ITEM_TYPE_ACCESSORIE: {						//	アクセサリー
				bundle_path = "accessoryicon";
				// Drops the first four digits and uses the rest unpadded, so 123456789 gives
				// ac_icon_56789; an ID with four or fewer digits makes Substring throw.
				asset_name = string.Format( "ac_icon_" + in_master_id.ToString().Substring(4) );
				break;
			}

		case (int)GameDefine.TYPE.ITEM_TYPE_PACKAGE_LIST: {						//	パッケージリスト
				bundle_path = "packlisticon";
				asset_name = string.Format( "packlist_icon_{0:D9}", in_master_id );
				break;
			}

        case (int)GameDefine.TYPE.ITEM_TYPE_SUMMONS: {
                bundle_path = "summonsicon";
                asset_name = string.Format("summons_common_icon_{0:D9}", in_master_id);

                WebClient.Struct.DicSummon summon_data = dict.GetSummonDictionary(in_master_id);
                master_id_ = summon_data.summon_id;
                rare_ = summon_data.rarity;
                // SetFrame here reads rare_ from the summon dictionary unless equip_data_ is
                // already set.
                SetFrame();
                GameDefine.MASTER_ELEMENT element_type = (GameDefine.MASTER_ELEMENT)summon_data.element;
                SetAttribute(element_type.toAttribute());
                icon_kind_ = IconKind.SUMMON;
                break;
            }

		default:
			Debug.LogWarning( "DEFAULT BOOOOBOOO" );
			return;
		}
		
		if( is_item ) {
			//--- アイテムアイコン ---
			int item_master_id = (Seven.GetItemKind( in_master_id ) == GameDefine.ITEM_KIND.ITEM_KIND_UNLOCK_KEY) ? 70100001 : in_master_id;
			WebClient.Struct.DicItem item = dict.item.GetData( item_master_id );
	        // mini_icon switches to the mini bundle and uses mini_icon_id unpadded; otherwise
	        // icon_id is padded to five digits, so 42 gives item_icon_00042.
	        if (mini_icon) {
	            bundle_path = "itemminiicon";
	            asset_name = string.Format("item_mini_icon_{0}", item.mini_icon_id);
	        } else {
	            bundle_path = "itemicon";
	            asset_name = string.Format("item_icon_{0:D5}", item.icon_id);
	        }
			icon_kind_ = IconKind.ITEM;
		}
		
		SetRequirementIcon(in_master_id);
		
		// The bundle_path argument is the fixed folder; the local bundle_path variable supplies
		// the bundle name inside it.
		TextureRequest icon_request = new TextureRequest(
		                             bundle_path: "AssetBundle/Icon/",
		                             bundle_name: bundle_path,
		                             file_name: asset_name,
		                             allow_hold_on_memory: true,
		                             need_deploy: true );
		Request( icon_request );
	}
	
	public void SetIcon( UserEquipParam in_param )
	{
		// Stored first so the costume and weapon cases take the frame rarity from this param and
		// keep it, instead of using a temporary one.
		equip_data_ = in_param;
		SetIcon( in_param.id );
	}
	
	public void SetIcon( SkillStatus in_param )
	{
		SetIcon ( in_param.skill_master_id );
		// Must be assigned after SetIcon(int), which resets skill_data_ to null.
		skill_data_ = in_param;
	}

    virtual protected void SetFrame()
    {
        // Does nothing without a frame sprite; the rarity in equip_data_ takes precedence over
        // rare_.
        if( frame_sprite_ == null ) {
   			return;
		}
	
		frame_sprite_.enabled = true;
		if(null != equip_data_)
		{
			SelectFrame(equip_data_.rare);
		}
		else
		{
			SelectFrame(rare_);
		}

    }
	
    private void SelectFrame(int in_rare)
    {
		// Maps rarity to one of four frames: 5 and above share frame_rare_5, 4 and 3 keep their
		// own number, and anything lower, including 0 or negative values, gives frame_rare_2.
		int frame_kind = 0;
		if (in_rare >= 5)
        {
			frame_kind = 5;
    	}
        else if (in_rare == 4)
        {
			frame_kind = 4;
	    }
        else if (in_rare == 3)
        {
			frame_kind = 3;
        }
        else
        {
			frame_kind = 2;
        }
		string sprite_name = "frame_rare_"+frame_kind;
        frame_sprite_.spriteName = sprite_name;
    }

	
	public void SetText( string in_text_key )
	{
		TextManager text_manager = GameSystem.instance.text_manager;
		
		TextManager.TextData text_data = text_manager.GetTextData( in_text_key );
		icon_text_.text = text_data.text;
	}
	
	public void SetBoxCollider( bool flag )
	{
		box_collider_.enabled = flag;
	}
	
	//--- 詳細表示関連
	
	//	詳細表示
	public virtual void OpenDetail()
	{
		if( detail_window_ != null ) {
			return;
		}

        // Fires before the kind checks, so it runs even when no popup ends up opening.
        if (this.open_detail_call_back_ != null)
        {
            this.open_detail_call_back_();
        }

		// OTHER and MEMORIA icons need equip data whose kind_ is not MemoriaKind.Other; the weapon
		// window gets EndWindow as its close callback.
		if( IconKind.OTHER == icon_kind_ || IconKind.MEMORIA == icon_kind_ ) {
			if( equip_data_ == null ) {
				return;
			}

		    if( equip_data_.kind_ != MemoriaKind.Other )
			{
				if( detail_window_prefab_ != null ) {
					// Each popup is spawned from the Menu pool under the UICenter object and reset
					// to its local origin and unit scale.
					detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", detail_window_prefab_, Vector3.zero , Quaternion.identity, GameObject.Find ("UICenter").transform );
					detail_window_.localPosition = Vector3.zero;
					detail_window_.localScale    = Vector3.one;
					WeaponWindowManager window_manager = detail_window_.GetComponent<WeaponWindowManager>();
					window_manager.Start();
					window_manager.SetCallBack( EndWindow );
					
					if( equip_data_ != null ) {
						window_manager.SetWindowData( equip_data_ );
					} else {
						window_manager.SetWindowData( ResetEquipParam( master_id_, rare_ ) );
					}
				}
			}

		} else

		if( IconKind.SKILL == icon_kind_ )
		{
			// Skill popups need the SkillStatus passed to SetIcon(SkillStatus); an icon set from
			// an ID alone opens nothing.
			if( skill_data_ == null ) {
				return;
			}

		    if( skill_detail_window_prefab_ != null )
			{
				detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", skill_detail_window_prefab_, Vector3.zero , Quaternion.identity, GameObject.Find ("UICenter").transform );
				detail_window_.localPosition = Vector3.zero;
				detail_window_.localScale    = Vector3.one;
				SkillDetailWindow detail_manager = detail_window_.GetComponent<SkillDetailWindow>();
			
                    detail_manager.close_callback += this.EndWindow;

				detail_manager.Open( skill_data_ );
	   	    }
	    } else

        if( IconKind.ITEM == icon_kind_ )
        {
            if (item_detail_window_prefab_ != null)
            {
                detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", item_detail_window_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform);
                detail_window_.localPosition = Vector3.zero;
                detail_window_.localScale = Vector3.one;
                ItemInformationPopup information_popup = detail_window_.GetComponent<ItemInformationPopup>();
                information_popup.close_callback += this.EndWindow;
                // Opens with master_id_, which for unique-character IDs is the ID from before the
                // conversion to an item ID.
                information_popup.Open(master_id_);
            }
        } else
        if ( IconKind.SUMMON == icon_kind_ )
        {
            if( summon_detail_window_prefab_ != null )
            {
                detail_window_ = GameSystem.instance.pool_system.Spawn( "Menu", summon_detail_window_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform );
                detail_window_.localPosition = Vector3.zero;
                detail_window_.localScale = Vector3.one;
                SummonDetailWindow summon_detail_window = detail_window_.GetComponent<SummonDetailWindow>();
                // master_id_ here is the summon_id that SetIcon took from the dictionary.
                summon_detail_window.Open( master_id_, null, this.EndWindow );
            }
        }
    }
	
	//	詳細表示終了時
	public virtual void EndWindow()
	{
		if( detail_window_ == null ) {
			return;
		}

        // Order matters: close_detail_call_back_ runs first, then the weapon window's own despawn
        // for OTHER and MEMORIA, then the pool despawn. detail_window_ is cleared before
        // detail_call_back_, so that callback can open a new popup.
        if (close_detail_call_back_ != null)
        {
            close_detail_call_back_();
        }


		if( IconKind.OTHER == icon_kind_ || IconKind.MEMORIA == icon_kind_ ) {
			detail_window_.GetComponent<WeaponWindowManager>().DeSpawnWindow();
		}
		
		GameSystem.instance.pool_system.Despawn( "Menu", detail_window_, 0 );
		detail_window_ = null;

	    if( detail_call_back_ != null ) {
	    	detail_call_back_( this );
   	    }
	}
	
	[System.Obsolete]
	public void SetIconDepth( int set_depth )
	{
		ui_texture.depth = set_depth;
	}
	
	[System.Obsolete]
	public void SetIconScale( int set_width, int set_height )
	{
		ui_texture.width		= set_width;
		ui_texture.height		= set_height;
	}

    public void SetColor(Color color, bool recursive = false)
	{
		ui_texture.color		= color;
        if( attribute_icon_ != null ) {
            attribute_icon_.color   = color;
        }
	}
	
	//	装備データ未確定用
	private UserEquipParam ResetEquipParam( int master_id, int rare ) {
		// Builds a minimal param that carries only the ID and rarity, for a window that needs
		// equip data.
		UserEquipParam equip_param = new UserEquipParam();
		equip_param.id     = master_id;
		equip_param.rare   = rare;

		return equip_param;
	}

    virtual public void SetButtonState(ButtonState in_state)
    {
        // Updates the state only when a long-press notifier is assigned; without one, the base
        // call has no effect.
        if( long_press_notifier_ != null ) {
            long_press_notifier_.state_ = in_state;
            return;
        }
    }

	//	属性アイコン
	virtual public void SetAttribute( Attribute attribute, Attribute sub_attribute = Attribute.Non )
	{
		if( attribute_icon_ == null ) {
			Debug.Log("AttributeIconNULL!! ["+base.gameObject.name+"]");
			return;
		}
		
		//	属性は１オリジンなので０オリジンに調整
		int attribute_num = ( int )attribute;
        // Attributes start at 1, so attribute 3 selects attribute_icon_name_[2]; attribute 0 gives
        // -1, passes the bounds check and shows the filter sprite instead.
        attribute_num	-= 1;
		// An attribute past the end of the name list leaves the badge as it was, which is hidden
		// if SetIcon just disabled it.
		if( attribute_icon_name_.Count <= attribute_num ) {
			return;
		}
		
		attribute_icon_.enabled = true;
		
		//	指定属性のアイコンに切り替え
        if( ( int )attribute == 0 ) {
            attribute_icon_.spriteName = "common_icon_elements_filter_06";
        } else {
            attribute_icon_.spriteName = attribute_icon_name_[( int )attribute -1 ];
        }
	}

	public UserEquipParam GetEquipData() { return equip_data_; }
	
	//	必要魔法石持ちチェック用アイコン
	protected void SetRequirementIcon( int master_id )
	{
		if( requirement_Icon_ != null ) {
			// Hidden when the flag disables it or the ID is a summons; otherwise shown only if the
			// requirement table reports a requirement for this ID.
			if( disable_req_icon_ || Seven.GetDictionaryKind(master_id) == (int)GameDefine.TYPE.ITEM_TYPE_SUMMONS ) {
				requirement_Icon_.enabled = false;
				return;
			}
			
			RequirementTuple req = GameSystem.instance.data_system.dictionary_data_system.requirement.GetRequirement( master_id );
            requirement_Icon_.enabled = req.HasRequirement;
		}
	}
}
