/*
 * Fills the character window with the player's own equipped weapon and costume. Update polls the
 * ArenaMain prefab manager each frame until the CharacterWindow prefab exists. It then looks up
 * both pieces of equipment by the player's instance ids and passes them to the window once;
 * set_param_end_ stops further passes.
 */
using UnityEngine;

/*
    個人詳細
*/
public class ArenaPlayerDetail : MonoBehaviour
{
    //--------------------------------------------------------------------------------
    // プライベート変数
    //--------------------------------------------------------------------------------
	ArenaMain				main_				= null;
	/// <summary>
	/// Found by object name on first use and cached; an ArenaMain object must exist in the scene by
	/// then.
	/// </summary>
	private ArenaMain main
	{	// メインルートオブジェクト
		get
		{
			if( this.main_ == null )
			{
				this.main_ = GameObject.Find("ArenaMain").GetComponent<ArenaMain>();
			}
			return this.main_;
		}
	}
	
	// アリーナシステムのデータ
	ArenaSystem		arena_system_	= null;
	private ArenaSystem arena_system
	{	// アリーナ
		get
		{
			if( this.arena_system_ == null )
			{
				this.arena_system_ = GameSystem.instance.data_system.arena_system;
			}
			
			return this.arena_system_;
		}
	}


	// 装備変更
	private bool set_param_end_ = false;
	public void Start()
	{
		// Cleared on start so the window data is filled once after this component starts.
		this.set_param_end_ = false;
	}

	void OnEnable()
	{
	}

	void Update()
	{
		if (!this.set_param_end_)
		{
			// Returns null until the window prefab has been made, so the lookup is retried on
			// every frame until then.
			GameObject prefab_history = this.main.prefab_manager_.GetPrefab("CharacterWindow");
			if (prefab_history != null)
			{
				UserParam up = GameSystem.instance.data_system.user_param;
				
				UserEquipParam equip_weapon = up.get_weapon_instance_data(this.arena_system.player_data.instance_weapon_id);
				UserEquipParam equip_costume = up.get_costume_instance_data(this.arena_system.player_data.instance_costume_id);

				// CloseWindow is the window's close callback and does nothing here.
				prefab_history.GetComponent<CharacterWindowManager>().SetWindowData(equip_weapon, equip_costume, this.CloseWindow);
				this.set_param_end_ = true;
			}
		}
	}



	private void CloseWindow()
	{
	}
}
