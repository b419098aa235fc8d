/*
 * Runs one scripted adventure at a time through a chain of states. RunAdv builds the UI once,
 * starts a load on the Lua controller and enters WaitLoadingState. When loading finishes, that
 * state moves to PlayState, or to ReadyToPlayState when auto_play is false, where it waits until
 * PlayLoadedAdv is called. PlayState hands off to CleanupState, which returns to IdlingState. The
 * six controllers are spawned from pooled prefabs under one tag and wired to each other and to the
 * scene anchors; ReleaseUI despawns them all.
 */
using UnityEngine;

namespace InstantAdventure {
	public class InstantAdventureStateCtrl : ArgumentalStateContextBase<InstantAdventureStateCtrl> {
		public BgCtrl bg_ctrl_instance { get; private set; }
		public FigureCtrl figure_ctrl_instance { get; private set; }
		public MessageCtrl message_ctrl_instance { get; private set; }
		public AdventureCtrl adventure_ctrl_instance { get; private set; }
		public AdventureLuaCtrl adventure_lua_ctrl_instance { get; private set; }
		public FlashEffect flash_effect_ctrl_instance { get; private set; }
		
		/// <summary>
		/// Guards ConstructUI and ReleaseUI so that each spawn or despawn happens once per cycle.
		/// </summary>
		private bool are_UIs_constructed_ = false;
		/// <summary>
		/// Used only in the error log when RunAdv is called while busy.
		/// </summary>
		private string last_played_path_;
		private string last_played_file_;
		
		[SerializeField, Header("Other prefabs.")]
		private BgCtrl bg_ctrl_prefab_;
		[SerializeField]
		private FigureCtrl figure_ctrl_prefab_;
		[SerializeField]
		private MessageCtrl message_ctrl_prefab_;
		[SerializeField]
		private AdventureCtrl adventure_ctrl_prefab_;
		[SerializeField]
		private AdventureLuaCtrl adventure_lua_ctrl_prefab_;
		[SerializeField]
		private FlashEffect flash_effect_ctrl_prefab_;
		
		//Sceneにあらかじめ設置しておかなければいけないオブジェクト参照
		[SerializeField, Header("Refer scene object")]
		public CameraViewport viewport_;
		
		//このプレハブにくっついているオブジェクトのインスタンスへのリファレンス
		[SerializeField, Header("Object in itself")]
		private GameObject top_left_;
		[SerializeField]
		private GameObject top_;
		[SerializeField]
		private GameObject top_right_;
		[SerializeField]
		private GameObject center_;
		[SerializeField]
		private GameObject bottom_;
		[SerializeField]
		private GameObject bottom_center_;
		
		/// <summary>
		/// Pool tag shared by every spawned controller, so ReleaseUI can despawn them together.
		/// </summary>
		private string spawn_tag_name_ = "Adventure";
		
		
		// コンストラクタ.
		public InstantAdventureStateCtrl() {
		}
		
		protected override ArgumentalStateContextBase<InstantAdventureStateCtrl>.StateBase CreateFirstState() {
			return new IdlingState();
		}

		// 実行メソッド
		public void RunAdv(string path, string file, bool auto_play) {
			
			// Runs before the busy check below, so a rejected call still builds the UI the first
			// time; later calls return at once.
			ConstructUI();
			
			// 何かのアドベンチャーの実行中
			if(this.current_state.GetType() != typeof(IdlingState)) {
				Debug.LogError("Adv is still running." + last_played_path_ + last_played_file_);
				return;
			}
			
			last_played_path_ = path;
			last_played_file_ = file;
			
			// Only the Lua controller is loaded and played; ConstructUI gives it the adventure and
			// message controllers.
			IAdventureControll adv_ctrl = adventure_lua_ctrl_instance;
			adv_ctrl.load(0, path, file);
			
			// The loading state polls is_load itself and then picks the next state.
			SetState(new WaitLoadingState(adv_ctrl, auto_play));
		}
		public void PlayLoadedAdv() {
			// Valid only after a load with auto_play false has finished; otherwise it logs an
			// error and does nothing.
			if(!(this.current_state is ReadyToPlayState)) {
				Debug.LogError("Not loaded yet or still playing.");
				return;
			}
			
			((this.current_state as ReadyToPlayState)).GoPlayState();
		}
		
		
		protected void ConstructUI() {
			if(are_UIs_constructed_) {
				return;
			}
			
			Transform UI_parent = this.transform;

			// Creates the tag before the six spawns that use it.
			pool_system.CreateTag(spawn_tag_name_);
			bg_ctrl_instance = pool_system.Spawn(spawn_tag_name_, bg_ctrl_prefab_, UI_parent);
			figure_ctrl_instance = pool_system.Spawn(spawn_tag_name_, figure_ctrl_prefab_, UI_parent);
			message_ctrl_instance = pool_system.Spawn(spawn_tag_name_, message_ctrl_prefab_, UI_parent);
			adventure_ctrl_instance = pool_system.Spawn(spawn_tag_name_, adventure_ctrl_prefab_, UI_parent);
			adventure_lua_ctrl_instance = pool_system.Spawn(spawn_tag_name_, adventure_lua_ctrl_prefab_, UI_parent);
			flash_effect_ctrl_instance = pool_system.Spawn(spawn_tag_name_, flash_effect_ctrl_prefab_, UI_parent);
			
			// The background and the figures both use the center anchor as their main and sub
			// roots.
			bg_ctrl_instance.rootMain = center_;
			bg_ctrl_instance.rootSub  = center_;
			
			figure_ctrl_instance.rootMain = center_;
			figure_ctrl_instance.rootSub  = center_;
			
			message_ctrl_instance.UITopLeft     = top_left_;
			message_ctrl_instance.UITop         = top_;
			message_ctrl_instance.UITopRight    = top_right_;
			message_ctrl_instance.UICenter      = center_;
			message_ctrl_instance.UIBottom      = bottom_;
			message_ctrl_instance.UIBottomCenter = bottom_center_;
			// The message controller also gets the spawned figure controller.
			message_ctrl_instance.figure_ctrl = figure_ctrl_instance;
			
			adventure_ctrl_instance.camera_viewport = viewport_;
			adventure_ctrl_instance.bg_ctrl		  = bg_ctrl_instance;
			adventure_ctrl_instance.figure_ctrl   = figure_ctrl_instance;
			adventure_ctrl_instance.message_ctrl  = message_ctrl_instance;
			adventure_ctrl_instance.flash_effect  = flash_effect_ctrl_instance;
			
			// The center anchor is also passed as both camera roots.
			adventure_ctrl_instance.camera_main = center_;
			adventure_ctrl_instance.camera_sub  = center_;
			
			adventure_ctrl_instance.UITopLeft = top_left_;
			adventure_ctrl_instance.UITop	   = top_;
			adventure_ctrl_instance.UITopRight = top_right_;
			
			
			adventure_lua_ctrl_instance.adventure_ctrl = adventure_ctrl_instance;
			adventure_lua_ctrl_instance.message_ctrl  = message_ctrl_instance;
			
			are_UIs_constructed_ = true;
		}
		
		public void ReleaseUI() {
			if(!are_UIs_constructed_) {
				return;
			}
			
			// Despawns everything under the adventure tag and clears the flag, so the next RunAdv
			// spawns and wires the controllers again.
			pool_system.DespawnAll(spawn_tag_name_);

			are_UIs_constructed_ = false;
		}
		
		protected override void OnDestroy() {
			// Returns the pooled controllers before the base teardown runs.
			ReleaseUI();
			
			base.OnDestroy();
		}

		private PoolSystem pool_system { get { return GameSystem.instance.pool_system; } }
		private AdventureDataSystem adv_data_system { 
			get { 
				var gameSys = GameSystem.instance;
				var dtSys = gameSys.data_system;
				return dtSys.adventure_data_system; 
			} 
		}
		
	}
}
