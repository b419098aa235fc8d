/*
 * Drives one character's battle overlay: the HP gauge, the name label, the attribute and condition
 * icons, the target markers and the pooled critical and killer labels. Init must run before
 * anything else. It creates the label pools, binds the character and both cameras, sets depths and
 * colours, seeds the gauge, and subscribes to the character's HP-change event so later HP values
 * reach SetHP through UpdateHpGauge. Each frame, LateUpdate projects the character's gauge anchor
 * from the battle camera onto the UI camera. The pool counters advance with every Display call and
 * only DisableExtraLabel resets them.
 */
using UnityEngine;
using System.Collections.Generic;

public class HPGaugeControl : BattleUIBase {
	public System.Action<CharacterControl> ontap_;
	public Transform Target;
	public void SetHP( float hp ) {
		hpcontrol_.SetHP( hp );
		// At zero HP or below the name is dimmed at once. The gauge is hidden later, after the
		// drain animation ends.
		if ( hp<=0 ) {
			SetHpGaugeCharacterNameAlpha( 0.5f );
			StartCoroutine( DeadWait() );
		}
	}
	System.Collections.IEnumerator DeadWait() {
		// Polled every frame so the gauge stays visible until the drain tween finishes, and then
		// for another half second.
		while ( !hpcontrol_.is_end ) {
			yield return null;
		}
		yield return new WaitForSeconds( 0.5f );
		DisplayHPgauge( false );
	}

	BattleParam.CharacterParam character_param;
	CharacterControl character_control;
	[SerializeField]
	GameObject target_marker_object;
	[SerializeField]
	GameObject screen_point_parent;
	[SerializeField]
	GameObject gaugeObjectParent;

	[SerializeField]
	UISprite main_attribute_sprite;

	#region TARGETMARKER
	[SerializeField]
	Transform buff_parent_;
	[SerializeField]
	BuffIconControl buff_icon_prefab_;
	[SerializeField]
	LocalizeUILabel character_name_label_;

	[SerializeField]
	Battle.UI.HpControl hpcontrol_;

	[SerializeField]
	public ActionMarker target_circle_;
	[SerializeField]
	BoxCollider ui_collider_;

	//for test
	[SerializeField]
	public GameObject debug_param;
	[SerializeField]
	public GameObject actors_cursor;
	[SerializeField]
	public UILabel debug_param_label_;
	#endregion TARGETMARKER

	#region ACTIONLABEL
	/// <summary>
	/// Index of the next slot in extra_label_parent. Each critical or killer label takes one slot.
	/// </summary>
	int extra_label_count_ = 0;//追加で出現するラベルのカット数
	/// <summary>
	/// Index of the next of the four pooled killer labels.
	/// </summary>
	int killer_label_count_ = 0;//追加で出現するラベルのカット数
	[SerializeField]
	List<Transform>		extra_label_parent = new List<Transform>();
	[SerializeField]
	Transform CriticallabelPref;
	Battle.UI.BattlUIActionLabel critical_label;
	List<Battle.UI.BattlUIActionLabel>	killer_label_list = new List<Battle.UI.BattlUIActionLabel>();
	#endregion ACTIONLABEL

	int buff_icon_size_;
	Color name_default_color_ = new Color32 ();

	[SerializeField]
	List<UIWidget>		subtraction_depth_list_ = new List<UIWidget>();
	[System.Serializable]
	class ConditionKindIcon {
		public BuffIconControl icon;
		public bool enable;
		public int power;
	}
	List<ConditionKindIcon> condition_icon_list_ = new List<ConditionKindIcon>();


	Camera mainCamera, uiCamera;
	Transform tf_;

	[SerializeField]
	Common.UI.ButtonObj button_obj_;

	// Use this for initialization
	public void Init ( CharacterControl character ) {
		tf_ = transform;

		//critical label
		Transform critical_label_obj = UnityEngine.Object.Instantiate( CriticallabelPref ) as Transform;
		critical_label = critical_label_obj.GetComponent<Battle.UI.BattlUIActionLabel>();
		// The label pools start under the first slot. The Display methods move each label to its
		// own slot when it is shown.
		critical_label_obj.parent = extra_label_parent[0];
		critical_label_obj.localPosition	= Vector3.zero;
		critical_label_obj.localScale = Vector3.one;
		critical_label.BasePositionReset();
		critical_label.SetScale( 1,1.5f );
		critical_label.setColor( ui_control.color_pallet.GoodDamageColor ,ui_control.color_pallet.GoodDamageColorBottm );

		critical_label.gameObject.SetActive( false );

		//kill label
		for ( int i=0; i<4; ++i ) {
			Transform killlabelobj = UnityEngine.Object.Instantiate( CriticallabelPref ) as Transform;
			Battle.UI.BattlUIActionLabel label = killlabelobj.GetComponent<Battle.UI.BattlUIActionLabel>();
			killlabelobj.parent = extra_label_parent[0];
			killlabelobj.localPosition	= Vector3.zero;
			killlabelobj.localScale = Vector3.one;
			label.BasePositionReset();
			label.SetScale( 1,1.5f );
			label.setColor( ui_control.color_pallet.GoodDamageColor ,ui_control.color_pallet.GoodDamageColorBottm );
			label.gameObject.SetActive( false );
			killer_label_list.Add( label );
		}

		//critical label END	
		character_control = character;
		character_param = character.CharaParam;
		Target = character.tf_HpGauge_;

		uiCamera = ui_control.ui_camera;
		mainCamera = ui_control.battle_main.maya_camera.mayacamera;
		SetAttribute();

		tf_.parent = ui_control.hp_gauge_anchor.transform;

		SetCursorMarker( false );

		target_circle_.gameObject.SetActive( false );
		target_circle_.SetTarget( character );

		// Enemy and boss names also get their level appended, for example "Name A Lv.12".
		string name = character_param.CharacterName+" "+character_param.identifier;

		if ( character.KIND == CharacterKind.kEnemy || character.KIND == CharacterKind.kBoss ) {
			// Enemy widgets get negative depths scaled by player_number, for example player 2
			// starts at -10. Player widgets get positive depths, so each gauge sits on its own
			// depth band.
			SubtractionDepth( -5 * character.player_number );
			name += " Lv." + character_param.level_.ToString();
			hpcontrol_.sprite_HP.gradientTop = ui_control.color_pallet.EnemyGaugeColor;
			hpcontrol_.sprite_HP.gradientBottom = ui_control.color_pallet.EnemyGaugeColorBottm;
			hpcontrol_.damegeColor = ui_control.color_pallet.EnemyGaugeDamageColor;
			hpcontrol_.recoverColor = ui_control.color_pallet.EnemyGaugeDamageColor;
		} else {
			SubtractionDepth( 5 * character.player_number );
			hpcontrol_.sprite_HP.gradientTop = ui_control.color_pallet.PlayerGaugeColor;
			hpcontrol_.sprite_HP.gradientBottom = ui_control.color_pallet.PlayerGaugeColorBottm;
			hpcontrol_.damegeColor = ui_control.color_pallet.PlayerGaugeDamageColor;
			hpcontrol_.recoverColor = ui_control.color_pallet.PlayerGaugeDamageColor;
		}

		// The colours are set before the gauge is initialised, so the first layout already uses
		// the side's palette.
		hpcontrol_.HpInitialization ( character_param.max_hp_, character_param.hp_ );

		character_name_label_.SetText( name );
		name_default_color_ = character_name_label_.color;
		// Dead characters start with a dimmed name, matching what SetHP does when HP reaches zero.
		if ( character_param.dead ) {
			SetHpGaugeCharacterNameAlpha( 0.5f );
		}
		// Removing the handler before adding it means repeated Init calls leave only one
		// subscription.
		character_param.onHPChange -= UpdateHpGauge;
		character_param.onHPChange += UpdateHpGauge;

		ui_collider_.enabled = true;

		//for debug
		actors_cursor.SetActive( false );
		if ( GameSystem.instance.debug_input_system.GetDebugFlag( "[10]SimpleParamRender" ) == true ) {
			debug_param.gameObject.SetActive( true );
		}

	}

	public void SetButtonState( ButtonState state ) {
		button_obj_.state = state;
	}


	public void SetDebugText () {

	}

	/// <summary>
	/// Assigns consecutive depths from start_depth in list order. For example, -10 across three
	/// widgets gives -10, -9, -8.
	/// </summary>
	void SubtractionDepth( int start_depth ) {
		int set_depth = start_depth;
		foreach ( UIWidget wg in subtraction_depth_list_ ) {
			wg.depth = set_depth;
			++set_depth;
		}
	}

	void OnTap() {
		// A tap is forwarded only if a listener is set and the battle camera's view control is
		// enabled.
		if ( ontap_ != null && ui_control.battle_main.maya_camera.view_ctrl.enabled ) {
			ontap_(character_control);
		}
	}




    void OnDestroy() {
        character_param.onHPChange -= UpdateHpGauge;
    }

	public void SetTargetCircleMarker( bool active ) {
		target_circle_.gameObject.SetActive( active );
		target_circle_.SetHeight();
	}




	// 属性を変更する
	void SetAttribute() {
		// The icon name is the attribute's numeric value in two digits, for example 3 becomes
		// "battle_elements_icon_03".
		if ( character_param.attribute_attack_ == Attribute.None ) {
			main_attribute_sprite.gameObject.SetActive( false );
		} else {
			main_attribute_sprite.gameObject.SetActive( true );
			string val_key = "battle_elements_icon_" + ( (int)character_param.attribute_attack_ ).ToString( "D2" );
			main_attribute_sprite.spriteName = val_key;
		}
	}

	public void SetActorsCursor( bool flag ) {
		actors_cursor.SetActive( flag );
	}

	public void SetCursorMarker ( bool cursor_active ) {
		// Kinds ordered at or after kEnemy never show the marker, whatever the caller asks for.
		if ( character_param.kind_ >= CharacterKind.kEnemy ) {
			cursor_active = false;	// 敵側にはターゲットマーカーは出さない
		}
		target_marker_object.SetActive( cursor_active );
	}

	public void SetHpGaugeCharacterNameAlpha( float alpha_value = 0.0f ) {
		// An alpha of 0 means restore the original colour, so full transparency cannot be
		// requested here.
		Color set_col = name_default_color_;
		if ( alpha_value != 0.0f ) {
			set_col = new Color( name_default_color_.r, name_default_color_.g, name_default_color_.b, alpha_value );
		}
		character_name_label_.color = set_col;
	}

	/// <summary>
	/// Rebuilds the condition icons from the character's ConditionList. Every pooled icon is first
	/// marked unused. Each condition then reuses the icon at its index, or creates one when the
	/// pool is short, and sets its sprite, position, depth and text. Icons still unused afterwards
	/// are destroyed.
	/// </summary>
	public void SetBuffIcon() {
		// 使用を停止してるバフアイコンを停止
		foreach ( ConditionKindIcon cond_info in condition_icon_list_ ) {
			cond_info.power = 0;
			cond_info.enable = false;
		}

		int data_count = 0;
		foreach ( BattleParam.BuffParameter param in character_control.ConditionList ) {
			if ( condition_icon_list_.Count <= data_count ) {// 足りなかったら生成
				BuffIconControl create_icon = UnityEngine.Object.Instantiate( buff_icon_prefab_ );
				ConditionKindIcon info = new ConditionKindIcon();
				info.icon = create_icon;
				condition_icon_list_.Add( info );
				create_icon.transform.parent = buff_parent_;
				create_icon.transform.localScale = Vector3.one;
				// The icon width is recorded only when an icon is created. Later layouts keep
				// using the last recorded width.
				buff_icon_size_ = (int)( info.icon.icon_sprite_.width );//画像サイズ
			}
			// The condition mark is padded to five digits, for example 12 becomes
			// "condition_icon_00012".
			string icon_change_val = "condition_icon_" + ((int)param.Condition_Mark).ToString("D5");///状態異常バフアイコンの種類を変える
			condition_icon_list_[data_count].icon.icon_sprite_.spriteName = icon_change_val;

			condition_icon_list_[data_count].enable = true;
			condition_icon_list_[data_count].icon.SetIconPosition( GetIconPosition( data_count ) );
			
			// This uses the same per-player depth band as SubtractionDepth, negated for enemy-side
			// kinds.
			int subtraction_depth = 5 * character_control.player_number;
			if ( character_param.kind_ >= CharacterKind.kEnemy ) {
				subtraction_depth *= -1;
			}
			condition_icon_list_[data_count].icon.SetDepth = subtraction_depth;
			condition_icon_list_[data_count].icon.gameObject.SetActive( true );

			//アイコンに表示する文字を変える
			string set_string = UpdateIconText( param );
			condition_icon_list_[data_count].icon.turn_number_label = set_string;

			++data_count;
		}
		// totalで足りてたものは削除
		for ( int i = condition_icon_list_.Count - 1; i >= 0 ; i-- ){
			if( condition_icon_list_[i].enable == false ){
				Destroy( condition_icon_list_[i].icon.gameObject );
				condition_icon_list_.RemoveAt( i );
			}
		}
	}

	private string UpdateIconText( BattleParam.BuffParameter buff_parameter ){
		string display_text;
		IconRenderType type = ui_control.battle_main.battle_system_control.condition_manager_.CheckIconTypeBuffDebuff( buff_parameter.Condition_Mark );
		// POWER shows the power with a percent sign, for example "25%". COUNT shows the hits
		// remaining, for example power 3 minus 1 hit gives "2". TURN and any other type show the
		// remaining turns.
		switch( type ){
		case IconRenderType.POWER:
			display_text = buff_parameter.Condition_Power.ToString();
			display_text += "%";
			break;
		case IconRenderType.POWER_SIMPLE:
			display_text = buff_parameter.Condition_Power.ToString();
			break;
		case IconRenderType.COUNT:
			display_text = ( buff_parameter.Condition_Power - buff_parameter.counter_hit_count ).ToString();
			break;
		case IconRenderType.TURN:
		default:
			display_text = buff_parameter.BuffTurn.ToString();
			break;
		}
		return display_text;
	}

	//位置を更新
	Vector3	GetIconPosition( int icon_number ) {
		// Icons line up left to right with a 2 px gap. With 30 px icons, icon 2 sits at x = 18 + 2
		// * 32 = 82.
		float start_x = buff_icon_size_;

		return new Vector3( 
			18f + icon_number * ( start_x + 2 ), //中身の文字y軸-10
			-10, 
			0 );
	}


	#region ACTIONLABEL
	/// <summary>
	/// Resetting both counters lets the next action reuse the pools from the first slot. The labels
	/// themselves stay visible for another half second.
	/// </summary>
	public void DisableExtraLabel () {
		extra_label_count_ = 0;	// どんどんプールを使っていく。
		killer_label_count_ = 0;	// どんどんプールを使っていく。
		StartCoroutine( wait_col() );
	}
	System.Collections.IEnumerator wait_col() {
		yield return new WaitForSeconds( 0.5f );
		critical_label.gameObject.SetActive( false );
		foreach ( Battle.UI.BattlUIActionLabel killer_label in killer_label_list ) {
			killer_label.gameObject.SetActive( false );
		}
	}

	public void DisplayCriticalLabel() {
		// Each shown label moves to the next slot parent, so labels in the same action do not
		// overlap.
		critical_label.cachedTransform.parent = extra_label_parent[extra_label_count_++];
		critical_label.reset();
		critical_label.gameObject.SetActive( true );
		critical_label.play();
	}

	public void DisplayConditionKillerLabel( int type_index ) {
		Battle.UI.BattlUIActionLabel killer_label = killer_label_list[killer_label_count_++];
		killer_label.setColor( ui_control.color_pallet.ConditionKillerCollorTop ,ui_control.color_pallet.ConditionKillerCollorBottom );
		// The text is the localised condition name, keyed by a five-digit index, followed by the
		// localised "killer" text.
		killer_label.Text = GameSystem.instance.text_manager.GetTextData( "condition_" + type_index.ToString( "D5" ) ).text + GameSystem.instance.text_manager.GetTextData( "killer" ).text;
		killer_label.cachedTransform.parent = extra_label_parent[extra_label_count_++];
		killer_label.reset();
		killer_label.gameObject.SetActive( true );
		killer_label.play();
	}

	public void DisplayKillerLabel( int type_index ) {
		Battle.UI.BattlUIActionLabel killer_label = killer_label_list[killer_label_count_++];
		killer_label.setColor( ui_control.color_pallet.KillerCollorTop ,ui_control.color_pallet.KillerCollorBottom );
		// This looks up a three-digit key, for example 7 becomes "killer_kind_name_007".
		killer_label.Text = GameSystem.instance.text_manager.GetTextData( "killer_kind_name_" + type_index.ToString( "D3" ) ).text + GameSystem.instance.text_manager.GetTextData( "killer" ).text;
		killer_label.cachedTransform.parent = extra_label_parent[extra_label_count_++];
		killer_label.reset();
		killer_label.gameObject.SetActive( true );
		killer_label.play();
	}

	#endregion ACTIONLABEL



	/// <summary>
	/// This runs in LateUpdate so the gauge follows the anchor after it has moved during Update.
	/// </summary>
	void LateUpdate () {
		if ( Target != null ) {
			SetHpGaugePosition();
			target_circle_.SetHeight();
		}
	}
	public void DisplayHPgauge ( bool flag ) {
		gaugeObjectParent.SetActive( flag );
	}

	void UpdateHpGauge( int var ) {
		// Max HP is refreshed first so a changed maximum is reflected in the width calculation.
		hpcontrol_.m_HPMax = character_param.max_hp_;
		SetHP( var );
	}


	void SetHpGaugePosition() {
		// The anchor's screen position under the battle camera is turned back into a world
		// position under the UI camera, then fixed at depth 2.5.
		Vector3 camera_position = mainCamera.WorldToScreenPoint( Target.position ); // ワールド座標→カメラ座標変換
		camera_position = uiCamera.ScreenToWorldPoint( camera_position ); // カメラ座標→ワールド座標
		camera_position.z = 2.5f;//本当はui_cameraのnearにしたい
		tf_.position = camera_position ;

		// A negative z in camera space means the anchor is behind the battle camera, so the gauge
		// contents are hidden instead of showing a mirrored projection.
		if ( mainCamera.transform.InverseTransformPoint( Target.position ).z < 0 ) {
			screen_point_parent.SetActive( false );
		} else {
			screen_point_parent.SetActive( true );
		}
	}
}
