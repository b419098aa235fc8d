/*
 * Keeps the turn-order strip in step with the battle: icon_dic_ holds one pooled BattleOrderIcon
 * per character, and ghost icons preview where a character would land after a chosen skill. Order
 * lists from the battle become slot moves, and after moves or deaths IconChange sets the attribute
 * sprite from whichever icon holds slot 0. Portrait textures load once into a shared cache keyed
 * by sprite name and are pushed to every icon that uses that name once ready. The class also runs
 * the friendship effects and follows the wait-time display setting through the menu close
 * callback, which Start adds and OnSceneChange removes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Battle.UI;
using Battle;

namespace Battle.UI
{
	public class BattleOrderIconManager : BattleUIBase
	{
		Dictionary<CharacterControl,BattleOrderIcon> icon_dic_ = new Dictionary<CharacterControl, BattleOrderIcon>();
		List<BattleOrderIcon> ghost_icon_list_ = new List<BattleOrderIcon>();

		//対決演出で行動にボタンを隠す必要があるのでインスペクタから.
		[SerializeField]
		Transform window_anchor_;
		public Transform window_anchor
		{ 
			get{ return window_anchor_; }
		}

		//アイコンプール.
		[SerializeField]
		SpawnPool pool_;
		
		//アイコンの親.
		[SerializeField]
		Transform body_;
		public GameObject body_object
		{ 
			get{ return body_.gameObject; }
		}
		//ゴースト描写用.
		[SerializeField]
		Transform ghost_body_;

		//プレハブ.
		[SerializeField]
		Transform icon_prefab;

		//ライン描写用.
		[SerializeField]
		UIPanel line_panel_;
		
		[SerializeField]
		UISprite attribute_icon_sprite_;
		[SerializeField]
		UISprite ghost_line_;
		
		//フレンドシップ演出.
		Transform friendship_fire_effect_;
		
		[SerializeField]
		Transform friendship_fire_effect_pref;

		bool friendship_is_move_;
		public bool friendship_is_move
		{ 
			get{ return friendship_is_move_; }
		}
		
		//trueの時はボタンタップを受け付ける
		bool button_active_;
		/// <summary>
		/// The flag is kept so that icons created later start with the same collider state.
		/// </summary>
		public void ButtonEnable( bool active  )
		{
			button_active_ = active;
			foreach( var icon in icon_dic_ )
			{
				icon.Value.ButtonColliderEnable = active;
			}
		}
		
		bool init_;
		public void Initialize( List<OrderControl> list )
		{
			// Only the first call builds icons; later calls return without changing anything.
			if( init_ )
			{
				return;
			}
			init_ = true;

			// Icons start at slot 1, one place behind the front.
			int count = 1;
			foreach( OrderControl ctrl in list )
			{
				IconCreate( count++, ctrl.character_control );
			}
		
			LoadTexture( "ch_action_icon_010001005" );
			
			//描画エリア更新.
			UpdatePanel( icon_dic_.Count );
		}
		
		public void SetFriendshipEffect( bool active )
		{
			// Switches the effect for the passive main character and for every character in the
			// chain action list.
			icon_dic_[ui_control.battle_main.battle_state.passive_main_chara_].FriendshipEffectActive( active );
			
			foreach( var chara_ctrl in ui_control.battle_main.battle_state.chain_action_list_ )
			{
				icon_dic_[chara_ctrl].FriendshipEffectActive( active );
			}
		}

		//連携エモーション演出時用.
		public void SetFriendshipFireEffect( CharacterControl target )
		{
			// friendship_is_move stays true until the fire effect has finished travelling and been
			// despawned.
			friendship_is_move_ = true;
			friendship_fire_effect_ = pool_.Spawn( friendship_fire_effect_pref );
			friendship_fire_effect_.parent = icon_dic_[target].icon_centor_anchor_;
			friendship_fire_effect_.localPosition = Vector3.up * 100;
			
			StartCoroutine( friendship_fire_col() );
		}
		
		IEnumerator friendship_fire_col()
		{
			// Plays sound effects at 0.15 s and at 1.0 s, then flies the effect to the chain bonus
			// display and returns it to the pool once it arrives.
			yield return new WaitForSeconds( 0.15f );
			GameSystem.instance.sound_ctrl.PlaySE( "se_qu_00_000_56" );

			yield return new WaitForSeconds( 0.85f );
			GameSystem.instance.sound_ctrl.PlaySE( "se_qu_00_000_57" );
			
			
			MoveToTransform move = friendship_fire_effect_.GetComponent<MoveToTransform>();
			move.SetTarget( ui_control.chain_bonus_controller.body.transform );
			while( move.is_moving )
			{
				yield return null;
			}
			friendship_is_move_ = false;

			pool_.Despawn( friendship_fire_effect_ );

		}
		
		
		//速度で次に行く位置を決めるゴーストアイコンを設定.
		public void SetGhostIcon( CharacterControl chara, MotionParamClass skill )
		{
			// Only one ghost is shown at a time.
			DeleteGhostIcon();
			
			//ソート用リスト.
			List<BattleOrderIcon> icon_list = new List<BattleOrderIcon>( icon_dic_.Values );
			icon_list.Sort( ( BattleOrderIcon a, BattleOrderIcon b ) =>
			               {
				return a.wait_time - b.wait_time;
			}
			);
			
			//今回作成するゴーストアイコン.
			BattleOrderIcon ghost_icon = GhostIconCreate( chara,skill );
			
			//既存アイコンの速度より小さい速度の場合何順目になるか記録.
			int index = 0;
			// Scans from the longest wait down to index 1 and takes the first icon whose wait does
			// not exceed the ghost's. With waits 0, 30, 60 and 90 and a ghost wait of 70, the scan
			// stops at index 2. If no icon matches, the ghost goes to slot 0, and the guide line
			// gets 100 units per slot.
			for( int i = icon_list.Count - 1; i > 0; --i )
			{
				if( icon_list[i].wait_time <= ghost_icon.wait_time )
				{
					index = i;
					break;
				}
			}
			
			ghost_line_.width = index * 100;
			ghost_icon.SetIndexPosition( index, true );
		}
		
		//ゴーストアイコンの削除.
		public void DeleteGhostIcon()
		{
			// Ghosts are despawned at once, without waiting for their Dead animations to finish.
			foreach( BattleOrderIcon icon in ghost_icon_list_ )
			{
				icon.Dead();
				pool_.Despawn( icon.cached_transform );
			}
			
			ghost_icon_list_.Clear();

			ghost_line_.width = 0;
		}
		
		//指定したキャラの情報を更新.
		public void UpdateIcon( CharacterControl chara )
		{
			//既存.
			if( icon_dic_.ContainsKey( chara ) )
			{
				icon_dic_[chara].wait_time = chara.order_control.wait_time;
				icon_dic_[chara].UpdateWaitTime();
				icon_dic_[chara].UpdateWaitProgless();

				// A charge turn of 1 or more shows the charge warning effect.
				if( chara.order_control.charge_turn >= 1 )
				{
					icon_dic_[chara].ChargeEffectActive( true );
				}else
				{
					icon_dic_[chara].ChargeEffectActive( false );
				}

				// A change to the acting character refreshes the attribute sprite.
				if( icon_dic_[chara].current_pos_index == 0  )
				{
					IconChange();
				}
			}

			UpdatePanel( icon_dic_.Count-1 );
		}
		
		//指定したリストエントリー順にアイコンを更新.
		public void UpdateOrderTurn( List<OrderControl> list )
		{
			for( int i = 0; i < list.Count; ++i )
			{
				//控え.
				if( icon_dic_.ContainsKey( list[i].character_control ) )
				{
					icon_dic_[list[i].character_control].wait_time = list[i].wait_time;

					icon_dic_[list[i].character_control].MoveToIndexPosition( i + 1, false );
				}
				//新規.
				else
				{
					IconCreate( i + 1, list[i].character_control );
				}
			}
			
			UpdatePanel( icon_dic_.Count-1 );
			StartCoroutine( UpdateCoroutine( new List< OrderControl >( list ), true ) );
		}

		/// <summary>
		/// Moves or creates icons directly at their list positions, with no slide and no attribute
		/// refresh.
		/// </summary>
		public void UpdateOrder( List<OrderControl> list )
		{
			for( int i = 0; i < list.Count; ++i )
			{
				//控え.
				if( icon_dic_.ContainsKey( list[i].character_control ) )
				{
					icon_dic_[list[i].character_control].wait_time = list[i].wait_time;
					icon_dic_[list[i].character_control].MoveToIndexPosition( i, false );
				}
				//新規.
				else
				{
					IconCreate( i, list[i].character_control );
				}
			}
		}
		
		public void DeadOrderIcon( CharacterControl chara )
		{
			if( icon_dic_.ContainsKey( chara ) )
			{
				StartCoroutine( deadCoroutine( chara ) );
			}
		}

		/// <summary>
		/// The steps run in a set order. IconSpriteSet binds target_, wait_time is set before
		/// SetIndexPosition reads it, and the icon joins icon_dic_ before LoadTexture so that a
		/// cached texture reaches it. Dictionary.Add throws if the character already has an icon.
		/// </summary>
		BattleOrderIcon IconCreate( int index, CharacterControl chara )
		{
			BattleOrderIcon icon = ((Transform)pool_.Spawn( icon_prefab )).GetComponent< BattleOrderIcon >();
			
			//アクティブ状態を反映.
			icon.ButtonColliderEnable = button_active_;
			
			icon.cached_transform.parent       = body_;
			icon.cached_transform.localScale = Vector3.one;
			icon.character_icon                = true;
			icon.ghost_icon                    = false;
			icon.IconSpriteSet( chara );
			// Waiting slots use a smaller scale; SetIndexPosition resets it to 1 at slot 0.
			icon.SetCharaIconScale( 0.7f );
			icon.reset();
			icon.wait_time                    = chara.order_control.wait_time;

			icon.SetIndexPosition( index, false );
			
			icon_dic_.Add( chara, icon );
			LoadTexture( chara.CharaParam.icon_sprite );

			if( chara.order_control.charge_turn >= 1 )
			{
				icon_dic_[chara].ChargeEffectActive( true );
			}else
			{
				icon_dic_[chara].ChargeEffectActive( false );
			}

			return icon;
		}
		
		/// <summary>
		/// Ghosts have no collider, live under ghost_body_ and take their wait from the time line
		/// controller for the chosen skill; the caller positions them.
		/// </summary>
		BattleOrderIcon GhostIconCreate( CharacterControl chara, MotionParamClass param )
		{
			BattleOrderIcon icon = ((Transform)pool_.Spawn( icon_prefab )).GetComponent< BattleOrderIcon >();
			
			icon.ButtonColliderEnable          = false;
			icon.cached_transform.parent       = ghost_body_;
			icon.cached_transform.localScale = Vector3.one;
			icon.ghost_icon                    = true;
			icon.character_icon                = true;
			icon.IconSpriteSet( chara );
			icon.wait_time                     = chara.GetManager.battle_main.battle_system_control.time_line_controller.GetSkillWaitTime( chara, param.SkillWaitTime );
			
			ghost_icon_list_.Add( icon );

			LoadTexture( chara.CharaParam.icon_sprite );

			icon.reset();
			icon.SetCharaIconScale( 0.6f );
			
			return icon;
		}
		
		void LoadTexture( string target ) 
		{
			// A null entry marks a load in progress. A repeat request then passes null to
			// SetTexture, which ignores it, and the finished load later sets the texture on every
			// icon with that name, including icons created in the meantime.
			if( GameSystem.instance.data_system.battle_data_system.resources_manager_.texture_dic.ContainsKey( target ) )
			{
				SetTexture( target, GameSystem.instance.data_system.battle_data_system.resources_manager_.texture_dic[target] );
			}else
			{
				GameSystem.instance.data_system.battle_data_system.resources_manager_.texture_dic.Add( target, null );
				StartCoroutine( load_tex( target ) );
			}
		}
		
		IEnumerator load_tex( string target )
		{
			ThreadFileCtrl thread_file_ctrl = GameSystem.instance.thread_file_ctrl;
			
			// Reads the bytes through the thread file controller and polls each frame until the
			// read is done; if no bytes come back, the coroutine stops and the null entry stays in
			// the cache.
			ThreadFile thread_file = thread_file_ctrl.FileReadBytes( UtilityIO.getLocalPath() + "data/battleordericon/", target );
			
			while( true )
			{
				if( thread_file.is_end )
				{
					break;
				}
				yield return null;
			}
			
			if( thread_file.bytes == null )
			{
				yield break;
			}
			
			byte[] tex_bytes = new byte[ thread_file.bytes.Length ];
			System.Buffer.BlockCopy( thread_file.bytes, 0, tex_bytes, 0, thread_file.bytes.Length );
			// LoadImage replaces the initial 110 by 110 size with the image's own size.
			Texture2D tex2d = new Texture2D(110,110,TextureFormat.ARGB32, false);
			tex2d.LoadImage( tex_bytes );
			
			GameSystem.instance.data_system.battle_data_system.resources_manager_.texture_dic[target] = tex2d;
			SetTexture( target, tex2d );
		}
		
		void UpdatePanel( int count )
		{
			// Clip region for count slots: centre x = -count·50 - 50, centre y = 50, width =
			// count·100, height = 50; for count 3 that gives (-200, 50, 300, 50).
			line_panel_.baseClipRegion = new Vector4(count * BattleOrderIcon.MOVE_LENGHT  / -2.0f - BattleOrderIcon.MOVE_LENGHT / 2 ,BattleOrderIcon.MOVE_LENGHT / 2, count * BattleOrderIcon.MOVE_LENGHT, BattleOrderIcon.MOVE_LENGHT / 2 );
		}

		void SetTexture( string tex_name , Texture2D tex )
		{
			// A null texture means it is still loading.
			if( tex == null )
			{
				return;
			}
			foreach( BattleOrderIcon icon in ghost_icon_list_ )
			{
				if( icon.target_.CharaParam.icon_sprite == tex_name )
				{
					icon.SetIcon( tex );
				}
			}
			foreach( var icon in icon_dic_ )
			{
				if( icon.Value.target_.CharaParam.icon_sprite == tex_name )
				{
					icon.Value.SetIcon( tex );
				}
			}
		}
		
		IEnumerator UpdateCoroutine( List< OrderControl > list , bool slide_right )
		{
			// The attribute sprite stays hidden until IconChange shows it again at the end.
			attribute_icon_sprite_.gameObject.SetActive( false );
			//移動終了を待つ.
			while( true )
			{
				// Waits until no tracked icon is moving; ghost icons are not checked.
				bool end = true;
				foreach( BattleOrderIcon icon in icon_dic_.Values )
				{
					if( icon.is_move )
					{
						end = false;
					}
				}
				
				if( end )
				{
					break;
				}
				
				yield return null;
			}
			
			if( slide_right )
			{
				yield return new WaitForSeconds( 0.15f );
				for( int i = 0; i < list.Count; ++i )
				{
					if( icon_dic_.ContainsKey( list[i].character_control ) )
					{
						// Each listed icon moves one slot left from where it is now.
						icon_dic_[list[i].character_control].MoveToIndexPosition( icon_dic_[list[i].character_control].current_pos_index - 1, false );
					}
				}
			}
			
			IconChange();
		}

		IEnumerator deadCoroutine( CharacterControl target_ctrl )
		{
			// Removed from the dictionary at once, so other calls no longer find it while it
			// fades.
			BattleOrderIcon dead_icon = icon_dic_[target_ctrl];
			icon_dic_.Remove( target_ctrl );
			int dead_pos = dead_icon.current_pos_index;
			
			dead_icon.Dead();

			// Icons behind the dead one take the lower index now; with slot 1 dead, slots 2 and 3
			// become 1 and 2. They only move on screen after the fade.
			foreach( BattleOrderIcon icon in icon_dic_.Values )
			{
				if( icon.current_pos_index > dead_pos )
				{
					icon.current_pos_index -= 1;
				}
			}

			// Waits for the fade and scale animations to finish before returning the icon to the
			// pool.
			while( dead_icon.is_end == false )
			{
				yield return null;
			}
			
			pool_.Despawn( dead_icon.cached_transform );
			dead_icon.target_ = null;

			
			UpdatePanel( icon_dic_.Count-1 );
			
			foreach( BattleOrderIcon icon in icon_dic_.Values )
			{
				icon.MoveToIndexPosition( icon.current_pos_index, false );
			}
			
			
			IconChange();
		}

		protected override void Start()
		{
			ui_control.menu_control.callBack_close += WaitTimeCallBack;
			base.Start();
		}

		//シーン移行前処理.
		public override void OnSceneChange()
		{
			ButtonManager bm = GameSystem.instance.button_manager;

			// Each tracked icon's button is unregistered from the button manager before the icon
			// is despawned.
			foreach( var icon in icon_dic_ )
			{
				//登録削除.
				bm.RemoveButton( icon.Value.button_ );
				
				//アイコン削除.
				pool_.Despawn( icon.Value.cached_transform );
			}
			icon_dic_.Clear();

			//描画エリア更新.
			UpdatePanel( 0 );
			
			ui_control.menu_control.callBack_close -= WaitTimeCallBack;
		}
		
		//待ち時間メニュー設定変更コールバック.
		void WaitTimeCallBack()
		{
			// Applies the current setting to every tracked icon and to the battle menu.
			bool show_wait_time = false;
			if( GameSystem.instance.data_system.user_param.show_battle_wait_time )
			{
				show_wait_time = true;
			}else
			{
				show_wait_time = false;
			}

			//全部のアイコン.
			foreach( BattleOrderIcon icon in icon_dic_.Values )
			{
				icon.WaitTimeRender( show_wait_time );
			}
			
			//バトルメニュー.
			if( ui_control != null )
			{
				ui_control.command_battle_menu_manager.WaitTimeRender( show_wait_time );
			}
		}
		
		void IconChange()
		{
			// Finds the icon at slot 0. Its attack attribute, formatted to two digits, picks the
			// sprite, so attribute 3 gives battle_elements_icon_03.
			CharacterControl active_ctrl = new List< BattleOrderIcon >( icon_dic_.Values ).Find( ( BattleOrderIcon item ) =>
			                                                                                    {
				return item.current_pos_index == 0;
			} ).target_;
			
			attribute_icon_sprite_.gameObject.SetActive( true );
			
			string sprite_name = "battle_elements_icon_" + ((int)active_ctrl.CharaParam.attribute_attack_).ToString( "D2" );
			
			attribute_icon_sprite_.spriteName = sprite_name;
		}
	}
}
