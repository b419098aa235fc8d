/*
 * Shows one character's slot in the battle turn-order strip: the portrait texture, a wait-time
 * label with a fill gauge, an identifier label, a boss background, and charge and friendship
 * effects that are only created when first switched on. The manager binds a character with
 * IconSpriteSet, sets wait_time, and then positions the icon through the base class. The
 * overridden positioning methods refresh the label and gauge, and they enlarge the icon while it
 * holds slot 0. Dead plays the fade and scale animations, and is_end reports when both have
 * finished so the icon can go back to its pool.
 */
using UnityEngine;

namespace Battle.UI
{
	public class BattleOrderIcon : BattleOrderIconBase
	{
		public Transform icon_centor_anchor_;
		
		public CharacterControl target_;

		/// <summary>
		/// True while the icon is enlarged for slot 0; it stops the scale animation from being
		/// played or reversed twice in a row.
		/// </summary>
		bool scale_up;

		/// <summary>
		/// Wait value at which the gauge is empty; see SetWaitProgless.
		/// </summary>
		const int MAX_PROGRESS = 450;

		int wait_time_;

		public bool is_end
		{
			// Both the fade and the scale animation must be finished; the manager polls this
			// before it despawns a dead icon.
			get { return alpha_anime_.isEnd() && icon_scale_anime_.isEnd() == true; }
		}
		
		public int wait_time 
		{
			get{ return wait_time_; }
			set{ wait_time_ = value; }
		}
		
		[SerializeField]
		public Common.UI.ButtonObj button_;
		
		//光彩用のアニメーション.
		[SerializeField]
		AlphaAnimation halation_anime_;
		
		//アイコン.
		[SerializeField]
		GameObject chara_icon_;
		public bool character_icon
		{
			set{ chara_icon_.SetActive(value); }
		}
		
		//幽霊アイコン.
		[SerializeField]
		GameObject ghost_icon_;
		public bool ghost_icon
		{
			get { return ghost_icon_.activeSelf; }
			set 
			{ 
				ghost_icon_.SetActive(value);
				// Turning the ghost image on also starts the glow animation; turning it off leaves
				// the glow animation alone.
				if( value )
				{
					halation_anime_.play();
				}
			}
		}
		
		public void SetCharaIconScale( float scale )
		{
			chara_icon_.transform.localScale = Vector3.one * scale;
		}
		
		
		//テクスチャ
		[SerializeField]
		UITexture texture_;
		
		
		//識別子.
		[SerializeField]
		UILabel indentify_text_;
		
		public bool indentify_text
		{
			get { return indentify_text_.gameObject.activeSelf; }
			set{ indentify_text_.gameObject.SetActive(value); }
		}

		//待ち時間.
		[SerializeField]
		UILabel wait_time_text_;
		
		//ゲージ.
		[SerializeField]
		UISprite wait_time_progress_;
		[SerializeField]
		UISprite wait_time_progress_frame_;

		[SerializeField]
		AlphaAnimation alpha_anime_;
		[SerializeField]
		ScaleAnimation icon_scale_anime_;
		
		//溜め予告演出.
		[SerializeField]
		GameObject charge_effect_prefab;
		GameObject charge_effect;
		[SerializeField]
		Transform charge_effect_adjustTransform;

		//フレンドシップ演出.
		[SerializeField]
		Transform friendship_effect_prefab;
		Transform friendship_effect_;

		[SerializeField]
		Collider button_collider_;
		[SerializeField]
		GameObject background_sprite;

		public bool ButtonColliderEnable
		{
			set{ button_collider_.enabled = value; }
		}

		/// <summary>
		/// Maps a wait value onto the gauge as 1 - value/450, so 0 fills it, 90 gives 0.8 and 450
		/// empties it.
		/// </summary>
		private int SetWaitProgless
		{
			set
			{
				wait_time_progress_.fillAmount =  1.0f - ( ( (float)value ) / ((float)MAX_PROGRESS));
			}
		}

		public void reset()
		{
			alpha_anime_.reset();
			icon_scale_anime_.reset();
			scale_up = false;
		}
		
		/// <summary>
		/// Also hides the charge effect; is_end turns true once both animations have ended.
		/// </summary>
		public void Dead()
		{
			ChargeEffectActive( false );
			alpha_anime_.play();
			icon_scale_anime_.play();
			scale_up = false;
		}

		public void IconSpriteSet( CharacterControl target )
		{
			target_ = target;

			// Each byte channel is divided by 0xff to give Unity's 0–1 range, so 0xb5 becomes
			// about 0.71; the player's own side gets one frame colour and every other side gets
			// the other.
			if( target.SimpleKind() == CharacterSimpleKind.kMe )
			{
				wait_time_progress_frame_.color = new Color( ( (float)0xb5)/((float)0xff),
				                                             ( (float)0xed)/((float)0xff),
				                                             ( (float)0xff)/((float)0xff),1.0f);
			}else
			{
				wait_time_progress_frame_.color = new Color( ( (float)0xff)/((float)0xff),
				                                             ( (float)0xb2)/((float)0xff),
				                                             ( (float)0xb2)/((float)0xff),1.0f);
			}
			
			//対象がフレンドかエネミーの場合に識別子を表示.
			if( target.KIND == CharacterKind.kFriend )
			{
				SetFriendIconIdentify();
			}else
			if( target.SimpleKind() == CharacterSimpleKind.kEnemy )
			{
				SetEnemyIconIdentify();
			}else
			{
				indentify_text = false;
			}
			
			//ボスの背景表示.
			if( target.KIND == CharacterKind.kBoss )
			{
				BackGroundSprite( true );
			}else
			{
				BackGroundSprite( false );
			}
			
			
			ChargeEffectActive( false );
			
			// Follows the user's menu setting; the manager's WaitTimeCallBack applies it again
			// when the setting changes.
			if( GameSystem.instance.data_system.user_param.show_battle_wait_time )
			{
				WaitTimeRender( true );
			}else
			{
				WaitTimeRender( false );
			}
		}

		public void SetEnemyIconIdentify()
		{
			// target_ is set by IconSpriteSet, so this does nothing before a character is bound.
			if( target_ == null )
			{
				return;
			}

			// PvP enemies always show "E"; other enemies show their own identifier when it is not
			// empty.
			if( target_.KIND == CharacterKind.kPvpEnemy )
			{
				indentify_text = true; 
				indentify_text_.text = "E";
			}else
			if( target_.CharaParam.identifier != string.Empty )
			{
				indentify_text = true; 

				string indentifier =  target_.CharaParam.identifier;

				indentify_text_.text = indentifier;

			//添え字を持たない場合.
			}else
			{
				indentify_text = false;
			}
		}
		
		public void SetFriendIconIdentify()
		{
			indentify_text = true; 
			// The label text comes from the text manager entry keyed menu_support.
			indentify_text_.text = GameSystem.instance.text_manager.GetTextData("menu_support").text;
		}
		public void BackGroundSprite( bool flag )
		{
			background_sprite.SetActive( flag );
		}
		public override void MoveToIndexPosition( int index,bool ghost_flag )
		{
			UpdateWaitTime();

			// current_pos_index still holds the old slot here because the base call runs last; a
			// move to a later slot shows the full wait on the gauge at once, and MoveEnd refreshes
			// the gauge on arrival.
			if( current_pos_index < index )
			{
				SetWaitProgless =  wait_time_;
			}
			//拡縮のアニメーション管理.
			if( scale_up && index != 0 )
			{
				icon_scale_anime_.reverse();
				scale_up = false;
			}
			if( index == 0 && scale_up == false )
			{
				icon_scale_anime_.play();
				scale_up = true;
			}


			base.MoveToIndexPosition( index, ghost_flag );
		}
		public void UpdateWaitTime()
		{
			wait_time_text_.text = wait_time_.ToString();
		}
		
		public void UpdateWaitProgless()
		{

			// The acting icon at slot 0 shows a full gauge; ghosts and every other slot show their
			// wait.
			if( current_pos_index_ == 0 &&  ghost_icon_.activeSelf == false ) 
			{
				SetWaitProgless = 0;
			}else
			{
				SetWaitProgless =  wait_time_;
			}
		}
		
		/// <summary>
		/// Called by the base coroutine once the icon reaches its slot.
		/// </summary>
		protected override void MoveEnd()
		{
			UpdateWaitProgless();
		}

		public void SetIcon( Texture2D texture )
		{
			texture_.enabled = true;
			texture_.mainTexture = texture;
		}
		
		public override void SetIndexPosition( int index, bool ghost_flag, int y_index = 0 )
		{
			// A real icon placed straight into slot 0 jumps to the enlarged end state with no
			// animation, and the unit scale here replaces the 0.7 that the manager set.
			if( index == 0 && ghost_icon == false  )
			{
				scale_up = true;
				icon_scale_anime_.resetEnd();
				chara_icon_.transform.localScale = Vector3.one;
			}
			// wait_time must already be set, because the label and the gauge both read it.
			UpdateWaitTime();
			UpdateWaitProgless();
			base.SetIndexPosition( index, ghost_flag, y_index );
		}
		
		public void WaitTimeRender( bool render_flag )
		{
			wait_time_text_.gameObject.SetActive( render_flag );
		}
		
		public void SkillInformationWindowOpen()
		{
			// Opens the skill information window for the bound character; target_ must be set.
			target_.GetManager.battle_main.ui_control.skill_information_controller.Open( target_ );
		}
		
		public void FriendshipEffectActive( bool active )
		{

			//生成されていない場合
			if( active && friendship_effect_ == null )
			{
				friendship_effect_ = (Transform)Instantiate( friendship_effect_prefab );
				friendship_effect_.parent = icon_centor_anchor_;
				friendship_effect_.localPosition = Vector3.zero;
				friendship_effect_.localScale = Vector3.one;
			}
			if( friendship_effect_ != null )
			{
				friendship_effect_.gameObject.SetActive( active );
			}
		}

		public void ChargeEffectActive( bool active )
		{
			//生成されていない場合.
			if( active && charge_effect == null )
			{
				charge_effect = (GameObject)GameObject.Instantiate( charge_effect_prefab );

				//親の拡縮分大きくしてから子供化.
				charge_effect.transform.parent = charge_effect_adjustTransform;

				charge_effect.transform.localScale = Vector3.one * 570;
				charge_effect.transform.localPosition = new Vector3( -30, 70, 0 );
			}
			if( charge_effect != null )
			{
				charge_effect.SetActive( active );
			}
		}
	}
}
