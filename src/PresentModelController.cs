/*
 * Loads the selected character's model and drives its body and face for the present events.
 * LoadCostume raises isLoading and starts CreateCostume. CreateCostume loads resources, adds a
 * ModelControl component, sets the shader, shadow and outline, then runs AdvInit. AdvInit sets up
 * the message window and steps the home event controller through its phases, waiting on each one's
 * flag. The talk, rank-up and reset helpers all need CreateCostume to have finished, because
 * motion_ctrl and model_ctrl are assigned there. They also read PresentMain.Instance's AdvMain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PresentModelController : MonoBehaviour {		
	[SerializeField] GameObject model_object;
	[SerializeField] CharacterResourcesManager resources_manager;
	[SerializeField] MotionControl motion_ctrl;
	[SerializeField] ModelControl model_ctrl;
	/// <summary>
	/// Filled in CreateCostume with every Renderer under the loaded character.
	/// </summary>
	public List<Renderer> renderes = new List<Renderer>();
	/// <summary>
	/// True from LoadCostume until CreateCostume finishes, just before the callback.
	/// </summary>
	public bool isLoading;

	Color shadow_color_ = new Color(0.6f, 0.5f, 0.4f, 0.7f);

	public Transform ModelFaceTrans {
		get{
				return resources_manager.face_tf;
		}
	}

	/// <summary>
	/// WaitEndAdv calls this every frame. The is_talk check makes the face motion change only on
	/// the switch from silent to talking.
	/// </summary>
	public void AdvCharacterMouthTalk(){
		if (!model_ctrl.is_talk) {
			UnityEngine.Debug.Log ("CharacterMouthTalk = On");
			model_ctrl.SetFaceMoiton ("399", 0, 0f);
		}
	}
	
	/// <summary>
	/// Puts the mouth back to the PlayMouthId held by ModelControl, and only while talking, so
	/// repeated calls each frame do nothing.
	/// </summary>
	public void AdvCharacterMouthTalkOff(){
		if (model_ctrl.is_talk) {
			UnityEngine.Debug.Log ("CharacterMouthTalk = Off");
			model_ctrl.SetFaceMoiton (model_ctrl.PlayMouthId.ToString(), 0, 0f);
		}
	}

	public void LoadCostume( int character_id, Action<bool> cb) {
		isLoading = true;
		StartCoroutine (CreateCostume(character_id, cb));
	}
		
	/// <summary>
	/// The callback is only called here, always with true, after every setup step has finished.
	/// </summary>
	IEnumerator CreateCostume ( int character_id, Action<bool> cb) {
		yield return StartCoroutine( resources_manager.loadCoroutine(character_id, CharacterResourcesManager.ControlType.Normal) );

		resources_manager.CharacterInitialize (
            CharacterResourcesManager.ControlType.Normal, true, false);

        // Both this controller and the new ModelControl use the motion control owned by the
        // resources manager.
        motion_ctrl = resources_manager.motion_control as MotionControl;
		motion_ctrl.animator = resources_manager.animator;

		model_ctrl = model_object.AddComponent<ModelControl>();
		model_ctrl.motion_ctrl = resources_manager.motion_control as MotionControl;
		model_ctrl.resources_manager = resources_manager;

		// Waits one frame between adding ModelControl and applying the shader, shadow and outline
		// settings.
		yield return null;

		resources_manager.SetShadarQuality(CharacterResourcesManager.ShadarQuality.kTalk);
		resources_manager.ShadowCtrl.shadow_color = shadow_color_;

		renderes = new List<Renderer>(resources_manager.gameObject.GetComponentsInChildren<Renderer>());
		// Sets the outline to 0.5 on each renderer's material.
		foreach (Renderer renderer in renderes) {								
				renderer.material.SetFloat("_BaseOutline", 0.5f);
		}
        yield return StartCoroutine (AdvInit());
		isLoading = false;
		cb (true);
	}
		
	/// <summary>
	/// EndRankUpMotion undoes this: "idle" instead of "happy", the "100"/"200"/"300" face ids and
	/// cheek power 0.
	/// </summary>
	public void StartRankUpMotion() {
		motion_ctrl.AnimatorCrossFade("happy", 0.1f);
		model_ctrl.SetFaceMoiton ("103", 0, 0f);
		model_ctrl.SetFaceMoiton ("203", 0, 0f);
		model_ctrl.SetFaceMoiton ("303", 0, 0f);
		model_ctrl.SetFaceCheekPower (0.2f);
	}

	public void EndRankUpMotion() {
		motion_ctrl.AnimatorCrossFade("idle", 0.1f);
		model_ctrl.SetFaceMoiton ("100", 0, 0f);
		model_ctrl.SetFaceMoiton ("200", 0, 0f);
		model_ctrl.SetFaceMoiton ("300", 0, 0f);
		model_ctrl.SetFaceCheekPower (0);
	}

	/// <summary>
	/// Called after each event's message ends. Returns to the loop-end animation with no cheek
	/// blush, turns head and eyes to the home camera, and sets the same three face ids that
	/// EndRankUpMotion uses.
	/// </summary>
	public void AdvCharacterReset() {
		motion_ctrl.PlayEndLoopAnimation();
		resources_manager.SetFaceCheekPower(0);

		resources_manager.HeadLook(PresentMain.Instance.AdvMain.home_scene_ctrl.home_camera_.transform);
		resources_manager.EyeLook(PresentMain.Instance.AdvMain.home_scene_ctrl.home_camera_.transform);

		model_ctrl.SetFaceMoiton ("100", 0, 5f);
		model_ctrl.SetFaceMoiton ("200", 0, 5f);
		model_ctrl.SetFaceMoiton ("300", 0, 5f);
	}

	/// <summary>
	/// Each home event phase is started and then polled once per frame until its flag is set, so
	/// the phases run strictly in order: reset, lua_load, make, download, end, load.
	/// </summary>
	IEnumerator AdvInit()
	{
		AdventureCtrl adventure_ctrl = PresentMain.Instance.AdvMain.adv_ctrl;

		adventure_ctrl.message_ctrl.init(0, "UIMain",1, true);
		// The message window runs in Popup button state, with its menu, skip and log buttons
		// hidden.
		adventure_ctrl.message_ctrl.message_obj.button_obj.state = ButtonState.Popup;

        adventure_ctrl.message_ctrl.menu_button.gameObject.SetActive(false);
        adventure_ctrl.message_ctrl.message_button_skip.gameObject.SetActive(false);
        adventure_ctrl.message_ctrl.message_button_log.gameObject.SetActive(false);

		// Gives the home scene the ModelControl made in CreateCostume, so events move this model.
		PresentMain.Instance.AdvMain.home_scene_ctrl.model_ctrl_ = model_ctrl;

		HomeEventCtrl home_event_ctrl = PresentMain.Instance.AdvMain.home_event_ctrl;
		
		home_event_ctrl.reset ();
		while (true) {
			if (home_event_ctrl.is_reset) {
				break;
			}
			yield return null;
		}
        int id = GameSystem.instance.data_system.menu_system.SelectedMemberData.master_id;
        // The script name uses the member's master_id modulo 10000000 in three digits. For
        // example, 10000012 gives "present_event_012".
        string load_lua_file = "present_event_" + (id % 10000000).ToString("D3") ;
		home_event_ctrl.lua_load (load_lua_file);
		while (true) {
			if (home_event_ctrl.is_lua_load) {
				break;
			}
			yield return null;
		}
		//キャラを表示する構造を作成。
		//レイアウト設定、カメラ設定、キャラクター構造
		home_event_ctrl.make ();
		while (true) {
			if (home_event_ctrl.is_make) {
				break;
			}
			yield return null;
		}
		home_event_ctrl.download ();
		while (true) {
			if (home_event_ctrl.is_download) {
				break;
			}
			yield return null;
		}


		//初期設定
		home_event_ctrl.end ();
		while (true) {
			if (home_event_ctrl.is_end) {
				break;
			}
			yield return null;
		}
		//実行
		home_event_ctrl.load ();
		while (true) {
			if (home_event_ctrl.is_load) {
				break;
			}
			yield return null;
		}
		// Points the model at the camera once the event content has loaded.
		resources_manager.HeadLook(PresentMain.Instance.AdvMain.home_scene_ctrl.home_camera_.transform);
		resources_manager.EyeLook(PresentMain.Instance.AdvMain.home_scene_ctrl.home_camera_.transform);
	}
}
