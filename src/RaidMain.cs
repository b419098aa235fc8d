/*
 * Controls the raid menu scene. On Awake it spawns the speedrun_top name board into the pooled
 * Menu group and turns the buttons off. Scene changes go through WaitFade, which disables the back
 * key and waits for the fade-out, then for the loading tips to start playing. Only after that does
 * it despawn the Menu pool and switch scenes.
 */
using UnityEngine;
using System.Collections;

public class RaidMain : MenuMainBase
{
	public enum SceneType 
	{
		Top,
		Sortie,
		Resucue,
		Ranking
	}

	public SceneType type;

	protected override void Awake()
	{
		base.Awake();

		GameSystem _game_system_ = GameSystem.instance;
		_game_system_.pool_system.Spawn<CreateNameBoard>(
			"Menu",
			board_,
			prefab_manager_.GetAnchor(Anchor.Centor) 
			).CreateBoard(
			"speedrun_top", 
			true, 
			0
			);
		_game_system_.button_system.state = ButtonState.Off;
	}

	public void BackScene()
	{
		SetNextScene("Home");
	}

	public void SetNextScene( string scene_name )
	{
		StartCoroutine( WaitFade( scene_name ) );
	}

	private IEnumerator WaitFade( string scene_name )
	{
		var system = GameSystem.instance;
		system.button_system.back_key.enabled = false;
		var fade = system.fade;
		{
			fade.fade_out();

			while(fade.is_end == false)
			{
				yield return null;
			}
		}
		var loading_tips_ctrl = system.loading_tips_ctrl;
		{
			loading_tips_ctrl.play(Color.black, 201, true);

			while(loading_tips_ctrl.is_play == false)
			{
				yield return null;
			}
		}

		EndCallBack();
		system.scene_ctrl.setScene(scene_name);
	}

	protected override void EndCallBack()
	{
		base.EndCallBack();
		GameSystem.instance.pool_system.DespawnAll("Menu");
	}
} // public class RaidMain : MenuMainBase
