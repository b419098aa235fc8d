/*
 * Drives whole-scene transitions through coroutines run on GameSystem.instance. setScene records
 * the scene being left as previous and pushes it onto a history stack. sceneCoroutine then either
 * reloads the same scene, or clears loading state, passes through the "Empty" scene, frees assets
 * and memory, and loads the target. coroutine_ stays non-null for the whole transition, so callers
 * must wait until isScene is true before asking for another change. setSceneFade first plays out
 * any running loading and fade effects and then calls setScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//--------------------------------------
/// <summary>
/// シーンコントロール.
/// </summary>
//--------------------------------------
[System.Serializable]
public class SceneCtrl
{
	/// <summary>
	/// シーン情報
	/// </summary>
	[System.Serializable]
	public struct SceneInformation
	{
		public string	name_;	//!< シーン名
	}

	/// <summary>
	/// Handle of the running sceneCoroutine. setScene sets it, and only the last step of
	/// sceneCoroutine resets it to null, so while it is non-null every new setScene call is
	/// refused.
	/// </summary>
	Coroutine		coroutine_;						//!< コルーチン

	[SerializeField]
	SceneInformation	next_scene_;				//!< 次のシーン
	[SerializeField]
	SceneInformation	current_scene_;				//!< 現在のシーン
	[SerializeField]
	SceneInformation	previous_scene_;			//!< 前のシーン
	/// <summary>
	/// Destination scene names for which ClearData also resets the home resources; a change into
	/// any other scene keeps them.
	/// </summary>
	List<string>		home_resources_unload_name_ = new List<string>() { "Quest", "Battle", "Adventure", "Menu_Party", "Menu_ViewCharacter", "Title" };

	/// <summary>
	/// History of scenes left through setScene, newest on top, read back one entry at a time
	/// through the stack_scene property.
	/// </summary>
	[SerializeField]
	Stack<SceneInformation>		stack_scene_ = new Stack<SceneInformation>();		//!< スタックシーン

	//--------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	//--------------------------------------
	public void initialize(Fade in_fade)
	{
		next_scene_.name_		= string.Empty;
		// The scene already loaded at start-up becomes the current one, so the first setScene
		// records it as previous and pushes it.
		current_scene_.name_	= SceneManager.GetActiveScene().name;
		previous_scene_.name_	= string.Empty;

		stack_scene_.Clear();
	}

	public void ClearStack()
	{
		stack_scene_.Clear();
	}

	//--------------------------------------
	/// <summary>
	/// シーン中.
	/// </summary>
	//--------------------------------------
	public bool isScene()
	{
		// True when no transition is running, that is, before the first setScene or after
		// sceneCoroutine has finished its final frame.
		return (coroutine_ == null);
	}

	//--------------------------------------
	/// <summary>
	/// シーン設定.
	/// </summary>
	//--------------------------------------
	public virtual bool setScene( string in_name, bool is_fade = false )
	{
		// Only one transition runs at a time: a request made while one runs is logged and dropped,
		// and previous_scene_ and the stack are left unchanged.
		if( coroutine_ != null )
		{
			Debug.LogError( "SceneCtrl.setScene coroutine Error!!:" + in_name );
			return false;
		}

		// The scene being left becomes previous before loading starts; sceneCoroutine updates
		// current_scene_ only after the new scene has loaded.
		previous_scene_ = current_scene_;

		// Menu_Shop is never pushed, so the history skips over it.
		if ( current_scene.name_ != "Menu_Shop" )
		{
			stack_scene_.Push(current_scene);
		}

		coroutine_ = GameSystem.instance.StartCoroutine( sceneCoroutine( in_name, is_fade ) );

		// The result is false whether or not the transition started; isScene tells whether one is
		// running.
		return false;
	}

	//--------------------------------------
	/// <summary>
	/// 次のシーンをクリア.
	/// </summary>
	//--------------------------------------
	public void clearNextScene()
	{
		next_scene_.name_ = string.Empty;
	}

	//--------------------------------------
	/// <summary>
	/// 次のシーンに設定.
	/// </summary>
	//--------------------------------------
	public void nextScene()
	{
		// next_scene_ is cleared right after this, even if setScene refused the request because a
		// transition was running.
		setScene( next_scene_.name_ );

		clearNextScene();
	}

	//--------------------------------------
	/// <summary>
	/// 前のシーンに設定.
	/// </summary>
	//--------------------------------------
	public void setPreviousScene()
	{
		// The name is read before setScene overwrites previous_scene_. With current A and previous
		// B, this loads B and leaves A as previous, so once each transition ends, repeated calls
		// alternate between the two.
		setScene( previous_scene_.name_ );
	}

	//--------------------------------------
	/// <summary>
	/// フェードを指定してシーンを作る.
	/// </summary>
	//--------------------------------------
	public void setSceneFade( string in_name, object in_parameter = null, bool is_fade = false )
	{
		// This coroutine is not stored in coroutine_, so isScene stays true during the fade stage
		// and turns false only when setScene is reached at its end.
		GameSystem.instance.StartCoroutine( sceneFadeCoroutine( in_name, in_parameter, is_fade ) );
	}

	//--------------------------------------
	/// <summary>
	/// フェードを指定してシーンを作る.
	/// </summary>
	//--------------------------------------
	IEnumerator sceneFadeCoroutine( string in_name, object in_parameter, bool is_fade )
	{		
		GameSystem			game_system			= GameSystem.instance;

		LoadingMemberCtrl	loading_member_ctrl	= game_system.loading_member_ctrl;
		
		// Each stage below asks a running effect to finish and polls it once per frame until it
		// reports done, so the scene changes only after every overlay has played out.
		if(loading_member_ctrl.is_play== true)
		{
			loading_member_ctrl.is_stop= true;
			while(true)
			{
				if(loading_member_ctrl.is_end)	break;
				yield return null;
			}
		}

		// ロード中演出停止
		if ( game_system.loading_tips_ctrl.is_play == true )
		{
			game_system.loading_tips_ctrl.stop();
			while ( true )
			{
				if ( !game_system.loading_tips_ctrl.is_play )	break;
				yield return null;
			}
		}

		// フロアフェード演出
		if( game_system.fade_effect_ctrl.floor_effect.is_fade == false )
		{
			// Reached only when the effect is not already faded: its out animation is requested
			// and waited for through is_end.
			game_system.fade_effect_ctrl.floor_effect.is_out= true;
			while(true)
			{
				if(game_system.fade_effect_ctrl.floor_effect.is_end == true )	break;
				yield return null;
			}
		}

		// フェード演出
		if( game_system.fade_effect_ctrl.fade_effect.is_fade == false )
		{
			game_system.fade_effect_ctrl.fade_effect.is_out= true;
			while(true)
			{
				if(game_system.fade_effect_ctrl.fade_effect.is_end == true )	break;
				yield return null;
			}
		}
		
		// 失敗演出
		if( game_system.fade_effect_ctrl.failure_effect.is_fade == false )
		{
			game_system.fade_effect_ctrl.failure_effect.is_out= true;
			while(true)
			{
				if(game_system.fade_effect_ctrl.failure_effect.is_end == true )	break;
				yield return null;
			}
		}

		// シーンを閉じる
		Fade.instance.fade_out( Color.black, 0 );
		// The transition starts only after the black fade-out reports is_end.
		while(true)
		{
			if( Fade.instance.is_end == true )	break;
			yield return null;
		}

		// 新しいシーンへ
		setScene( in_name, true );
	}

	//--------------------------------------
	/// <summary>
	/// シーンコルーチン.
	/// </summary>
	//--------------------------------------
	IEnumerator sceneCoroutine( string in_name, bool is_fade )
	{
		// Reloading the current scene skips the resource clearing and the Empty scene;
		// current_scene_ already holds this name, so it is left as it is.
		if ( current_scene_.name_.Equals( in_name ) )
		{
			// With a Pro license the load is asynchronous and polled each frame; otherwise
			// LoadScene is used, which completes on the next frame.
			if ( Application.HasProLicense() )
			{
				AsyncOperation async = SceneManager.LoadSceneAsync( in_name );

				while ( !async.isDone )
					yield return null;
			}
			else
			{
				SceneManager.LoadScene( in_name );
			}
		}
		else
		{
			// とりあえずクリア
			ClearData(in_name);

			yield return null;

			if ( Application.HasProLicense() )
			{
				// 空シーンを作ってクリア実行
				{
					// Loading the Empty scene first unloads the old scene's objects, so
					// clearCoroutine can release their assets before the target scene loads.
					AsyncOperation async = SceneManager.LoadSceneAsync( "Empty" );

					while ( !async.isDone )
						yield return null;
				}

				yield return null;

				// Waits for clearCoroutine to finish, including its UnloadUnusedAssets and GC
				// pass.
				yield return GameSystem.instance.StartCoroutine( clearCoroutine() );

				yield return null;

				{
					AsyncOperation async = SceneManager.LoadSceneAsync( in_name );

					while ( !async.isDone )
						yield return null;
				}
			}
			else
			{
				SceneManager.LoadScene( "Empty" );

				// LoadScene completes on the next frame, hence the yield before clearing.
				yield return null;

				yield return GameSystem.instance.StartCoroutine( clearCoroutine() );

				yield return null;
			
				SceneManager.LoadScene( in_name );
			}

			// current_scene_ changes only once the target scene has loaded.
			current_scene_.name_ = in_name;

			yield return null;
		}

		yield return null;
		// Reset one frame after loading, which lets isScene and the next setScene go through.
		coroutine_ = null;
	}

	void ClearData(string in_name)
	{
		// Home resources are reset only when the destination is listed. The common and battle
		// resource loads are stopped and pending image data is cleared on every scene change that
		// reaches here.
		if ( home_resources_unload_name_.Contains(in_name) )
		{
			GameSystem.instance.home_resources_manager.HomeResourcesReset();
		}

		GameSystem.instance.common_resources.StopLoad();
		// バトルのロードストップ
		GameSystem.instance.data_system.battle_data_system.resources_manager_.StopLoad();

		// 画像のデータを消去
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		assets_data_load.LoadingDataClear();
	}

	//--------------------------------------
	/// <summary>
	/// シーンクリアコルーチン.
	/// </summary>
	//--------------------------------------
	IEnumerator clearCoroutine()
	{
		// ボタンクリア
		GameSystem.instance.button_manager.AllRemoveButton();
		// コルーチンクリア
		GameSystem.instance.coroutine_manager.StopAllCoroutines();
		// テクスチャロードクリア
		GameSystem.instance.texture_load_manager.Clear();

		// アセットバンドルの静的変数を破棄
		AssetBundleOpen.ClearStatics();

		yield return null;

		// テクスチャ、アセットをすべて破棄する（終了はシーン切り替わりまで待つ）
		AsyncOperation	async= Resources.UnloadUnusedAssets();
		while(true)
		{
			if(async.isDone)	break;
			yield return null;
		}

		// 使用されていないオブジェクトをすべて破棄する（GCが回るまで待つ）
		yield return null;

		// Runs last, after unused assets are released and a further frame has passed.
		System.GC.Collect();
	}

	public SceneInformation next_scene
	{
		get { return next_scene_; }
	}

	public SceneInformation current_scene
	{
		get { return current_scene_; }
	}

	public SceneInformation previous_scene
	{
		get { return previous_scene_; }
	}

	public SceneInformation stack_scene
	{
		// Reading this property pops the stack, so each read consumes one history entry. With an
		// empty stack it returns a new entry named Home and changes nothing.
		get
		{
			if ( stack_scene_.Count != 0 )
			{
				return	stack_scene_.Pop();
			}

			SceneInformation _home;
			_home.name_ = "Home";
			return _home;
		}
	}
}
