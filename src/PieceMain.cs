/*
 * Scene controller that holds the state the piece screens share. This is the full recipe list, the
 * recipe and list cell last tapped, the selected category, and the restoration response. It loads
 * menu sound effects on start. When the scene ends it releases them and despawns every object from
 * the "Menu" pool.
 */
using System.Collections.Generic;
using WebClient.Struct;
using UnityEngine;

public class PieceMain : MenuMainBase
{
	public string memoria_name_ = string.Empty;

	public PieceRecipeData recipe_data_;
	public PieceElementEvent target_;

	public int category_id_;
	public int recipe_id_;
	public UICamera ui_camera_;

	public List<PieceRecipeData> recipe_list_ = new List<PieceRecipeData>();
	public List<EquipData> Restoration_res_list = new List<EquipData>();//魔石その後


	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		LoadSe();
		//コールバック
		state_manager_.SetEndSceneCallBack( EndCallBack);
	}



	private void LoadSe()
	{
		GameSystem.instance.sound_ctrl.SoundDataLoadList( "se/", "sound_menu", null );
	}


	private void ReleaseSe()
	{
		GameSystem.instance.sound_ctrl.SoundDataClear( "sound_menu" );
	}


	public void SynthesisSuccess()
	{
		// target_ is set by a tap in the element list; this lowers that cell's stored piece count
		// and refreshes its labels.
		target_.SetItemCount();
	}


	protected override void EndCallBack()
	{
		ReleaseSe();
		GameSystem.instance.pool_system.DespawnAll( "Menu" );
	}
}
