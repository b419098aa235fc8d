using System.Collections;
using UnityEngine;

//--------------------------------------
/// <summary>
/// メニューシーンのメイン.
/// The root of a menu scene: holds the scene's menu managers (prefabs, Lua states, resources,
/// animations) and is the scene's current main until the scene ends. The back key goes to the
/// main state's "BackButton" while the scene runs. A scene whose root is no menu main (the album's)
/// holds one of this class itself.
/// </summary>
//--------------------------------------
public class MenuMainBase : MonoBehaviour
{
	static MenuMainBase	current_scene_main_ = null;

	public MenuPrefabManager		prefab_manager_;		//!< プレハブ
	public MenuStateCtrlManager		state_manager_;			//!< ステート
	public MenuResourceManager		resource_manager_;		//!< リソース
	public MenuAnimationManager		animation_manager_;		//!< アニメーション
	public MenuLuaScriptLoader		lua_loader_;			//!< Luaスクリプトのロード
	public LuaCallScriptController	lua_controller_;		//!< Luaスクリプト
	[SerializeField]
	protected CreateNameBoard		board_;					//!< 名前板のプレハブ

	public static MenuMainBase current_scene_main { get { return current_scene_main_; } }

	protected virtual void Awake()
	{
		current_scene_main_ = this;
		// the menus' pool, which leaving a menu (DespawnAll) may have taken away, as BattleMain makes it again
		GameSystem.instance.pool_system.CreateTag("Menu");
	}

	protected virtual void Start()
	{
		InitializeBackKey();
	}

	protected virtual void OnDestroy()
	{
		if( current_scene_main_ == this )
		{
			current_scene_main_ = null;
		}
	}

	//--------------------------------------
	/// <summary>
	/// バックキーの設定.
	/// </summary>
	//--------------------------------------
	protected virtual void InitializeBackKey()
	{
		GameSystem.instance.button_system.back_key.Push( () => {
			GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003", false );
			state_manager_.main_state_controller.NextCallback( "BackButton" );
		} );
	}

	//--------------------------------------
	/// <summary>
	/// シーンの終了. Called before the next scene is set.
	/// </summary>
	//--------------------------------------
	public void SceneEnd()
	{
		EndCallBack();
	}

	//--------------------------------------
	/// <summary>
	/// シーン終了時の処理. The back key set for this scene is taken off.
	/// </summary>
	//--------------------------------------
	protected virtual void EndCallBack()
	{
		GameSystem.instance.button_system.back_key.Pop();
	}
}
