/*
 * Drives the opening sequence as a state machine whose states do their work in coroutines started
 * on the controller. The init state reboots GameSystem and waits for the game-version data, plus a
 * fresh version list when one is needed, before switching to the movie state. The movie state
 * plays the opening movie only on the first launch, then switches to the end state, which asks the
 * scene controller for the Title scene. Each state records its type name through PushState on
 * entry and leaves OnUpdate empty, so progress depends only on the coroutines and their per-frame
 * polling loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpeningStateCtrl : StateContextBase<OpeningStateCtrl,OpeningStateCtrl.OpeningInitState>
{
	[SerializeField]
	private OpeningMain opening_main_ = null;
	public string currentState_;

	public OpeningMain opening_main { get{ return opening_main_; } }

	/// <summary>
	/// ステートを登録する
	/// </summary>
	public void PushState( StateBase<OpeningStateCtrl> type )
	{
		// Stores the state's runtime type name, with any "OpeningStateCtrl." text removed, in the
		// public currentState_ field.
		this.currentState_ = type.GetType().ToString().Replace("OpeningStateCtrl.",string.Empty);
	}

	/// <summary>
	/// オープニング終了状態
	/// </summary>
	public class OpeningEndState : StateBase<OpeningStateCtrl>
	{
		/// <summary>
		/// Cached in OnEnter so the coroutine can use it after its first yield.
		/// </summary>
		private GameSystem game_system_ = null;

		public override void OnEnter( OpeningStateCtrl state_ctrl )
		{
			game_system_ = GameSystem.instance;

			state_ctrl.PushState( this );

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(OpeningStateCtrl state_ctrl)
		{
			
			return;
		}

		// オープニング終了状態コルーチン
		private IEnumerator stateCoroutine(OpeningStateCtrl state_ctrl)
		{
			// One frame passes after entering the state before the scene change is requested.
			yield return null;
			game_system_.scene_ctrl.setScene("Title", false);

			yield return null;
		}
	}

	public class OpeningInitState : StateBase<OpeningStateCtrl>
	{
		/// <summary>
		/// Set true by loadGameVerCoroutine only after all loading and saving has ended;
		/// stateCoroutine polls it to know when to leave the state.
		/// </summary>
		private bool is_load_ = false;

		/// <summary>
		/// Created together with the state, so each init-state instance sends its request through
		/// its own API object.
		/// </summary>
		private resourceVersionAPI resource_version_API_ = new resourceVersionAPI ();

		public resourceVersionAPI resource_version_API {
			get {
				return resource_version_API_;
			}
		}

		public override void OnEnter( OpeningStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(OpeningStateCtrl state_ctrl)
		{
			
			return;
		}

		// オープニング初期化状態コルーチン
		private IEnumerator stateCoroutine(OpeningStateCtrl state_ctrl)
		{
			yield return null;

			GameSystem game_system = GameSystem.instance;
			game_system.Reboot();

			// The loader runs as its own coroutine on the controller, and this loop only polls
			// is_load_ each frame, so the state waits as long as loading takes.
			state_ctrl.StartCoroutine( loadGameVerCoroutine() );

			while(true)
			{
				if(is_load_)
				{
					break;
				}
				yield return null;
			}

			yield return null;

			// The version-loading coroutine sets is_load_ at its end whether or not a reload
			// happened, so this switch follows every completed load.
			state_ctrl.SetState<OpeningMovieState>();
		}

		private IEnumerator loadGameVerCoroutine()
		{
			// Reset first so the init state's loop waits for this run to finish rather than a
			// previous one.
			is_load_ = false;
			GameSystem game_system = GameSystem.instance;

			// ゲームバージョンの読み込み
			VersionDataCtrl version_data_ctrl = game_system.version_data_ctrl;
			// Each step below starts an operation and then polls its is_end flag once per frame,
			// so the steps run strictly one after another.
			version_data_ctrl.LoadData();

			while(true)
			{
				if(version_data_ctrl.is_end)
				{
					break;
				}
				yield return null;
			}

			yield return null;


			// Sent only after the local version data has finished loading.
			resource_version_API_.Request();

			while (true) {
				if (resource_version_API_.is_end) {
					break;
				}
				yield return null;
			}

			yield return null;

			// A reload happens when the version data is still not loaded after LoadData, or when
			// the user flag asks for an update; either condition alone is enough.
			bool is_version_load = false;

			// ゲームバージョンの読み込まれて無い時に読み込む
			is_version_load = !version_data_ctrl.is_load;
			UserParam user_param = game_system.data_system.user_param;

			// ゲームバージョンを更新する場合
			if( user_param.is_game_version ){
				is_version_load = true;
			}

			if( is_version_load ){

				// Loads the file named by getListFileName and waits for it, then saves the result
				// and waits again, before the flag below is cleared.
				string file_name = version_data_ctrl.getListFileName();
				version_data_ctrl.load( file_name );
				while(true)
				{
					if(version_data_ctrl.is_end)
					{
						break;
					}
					yield return null;
				}
				yield return null;
				
				version_data_ctrl.SaveData();
				while(true)
				{
					if(version_data_ctrl.is_end)
					{
						break;
					}
					yield return null;
				}
				yield return null;

				// Flag is cleared and persisted once the save has ended, so an interrupted
				// run reloads next launch.
				user_param.is_game_version = false;
				game_system.data_system.SaveParam();

			}

			yield return null;

			// Reached on both paths, whether or not a reload ran; the init state's polling loop is
			// waiting on this.
			is_load_ = true;

		}

	}

	/// <summary>
	/// オープニング動画状態
	/// </summary>
	public class OpeningMovieState : StateBase<OpeningStateCtrl>
	{
		public override void OnEnter( OpeningStateCtrl state_ctrl )
		{
			state_ctrl.PushState( this );

			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(OpeningStateCtrl state_ctrl)
		{
			
			return;
		}

		// オープニング
		private IEnumerator stateCoroutine(OpeningStateCtrl state_ctrl)
		{

			GameSystem game_system = GameSystem.instance;
			DataSystem data_system = game_system.data_system;
			// first_move is set and saved before the movie starts, so the movie plays on the first
			// entry only, even if playback is cut short. On later entries the state goes straight
			// to the end state.
			if( !data_system.user_param.first_move ){

				data_system.user_param.first_move = true;
				data_system.SaveParam();

				yield return null;

				// 動画の再生
				MovieCtrl movie_ctrl = state_ctrl.opening_main.opening_scene_ctrl.movie_ctrl;
				Fade fade = game_system.fade;
				string movie_name = game_system.data_system.game_param.move_file;
				// The movie object is activated before load. The loop waits for is_load before any
				// loading indicator is stopped.
				movie_ctrl.gameObject.SetActive( true );
				movie_ctrl.load(movie_name);
				while( true ){
					if( movie_ctrl.is_load ){
						break;
					}
					yield return null;
				}

				// Both loading indicators are stopped, and the tips are waited on until they
				// report not playing, so they are gone before the fade-in.
				game_system.now_loading.stop();
				game_system.loading_tips_ctrl.stop();	// ロードチップ停止

				while(true)
				{
					if(!game_system.loading_tips_ctrl.is_play)
					{
						break;
					}
					yield return null;
				}

				// Fades in with 0 as the argument only when no fade is running; otherwise playback
				// starts without waiting on a fade.
				if( !fade.is_fade ){
					fade.fade_in(0);
					while(true)
					{
						if(fade.is_end)
						{
							break;
						}

						yield return null;
					}
				}

				movie_ctrl.play(movie_name);
				while( true ){
					if( movie_ctrl.is_end ){
						break;
					}
					yield return null;
				}
				// After the movie ends, the screen fades out to black and the now-loading
				// indicator is restarted ahead of the scene change made by the end state.
				fade.fade_out( Color.black, 0 );
				while(true)
				{
					if(fade.is_end)
					{
						break;
					}
					yield return null;
				}

				game_system.now_loading.play();
			}

			yield return null;

			// Reached one frame later whether or not the movie played.
			state_ctrl.SetState<OpeningEndState>();
		}
	}

}
