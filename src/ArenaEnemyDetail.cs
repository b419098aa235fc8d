/*
 * Waits frame by frame until the arena prefab manager can return a "CharacterWindow" prefab, then
 * stops checking. ArenaMain is looked up by GameObject name on first use and cached.
 */
using UnityEngine;

public class ArenaEnemyDetail : MonoBehaviour
{
	private ArenaMain main_;

	//===========================================
	// 初期化
	//===========================================
	public void Start ()
	{
		set_param_end_ = false;
	}

	void OnEnable()
	{
	}

	private bool set_param_end_;

	//===========================================
	// アリーナメイン取得
	//===========================================
	ArenaMain main
	{
		get{
			if(main_ == null){
				// Found by the GameObject name "ArenaMain" only when main_ is still null, so the
				// search runs once.
				main_ = GameObject.Find("ArenaMain").GetComponent<ArenaMain>(); 
			}
			return main_;
		}
	}

	//===========================================
	// 更新
	//===========================================
	void Update()
	{
		//アイコン情報が出来ていなかったら出来るまで回す
		if( !set_param_end_ )
		{
			//プレハブマネージャーがちゃんと取得できているかチェック
			//出来ていなかったらリターン
			GameObject CharacterWindow = main.prefab_manager_.GetPrefab("CharacterWindow");
			if( CharacterWindow != null )
			{
				CharacterWindowManager window = CharacterWindow.GetComponent<CharacterWindowManager>();

				if(window != null) 
				{
				}

				// Set only once the window prefab exists, so Update keeps polling each frame until
				// then.
				set_param_end_ = true;
			}
		}
	}
};
