/*
 * One view-mode character slot. It loads a model by id through the resource manager and keeps the
 * active, is_load and model flags that ViewModeCharacterManager checks. It applies motions, facial
 * expressions, look angles and rotations. loadCoroutine loads a new character by id. load reloads
 * the current id and rebuilds through ChangeCostume, which keeps the pose and then invokes
 * call_back_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityChan;
using UnityEngine.UI;

public class ViewModeCostumeManager : CostumeBase
{

	public bool active;
	public int  index;

	public ResourcesViewModeFacialMotion motion_dictionary_;

	public System.Action call_back_;
	public bool is_load;
	Transform cacheed_tranform;
	bool model_active_;
	public ViewMakeCharaParam param_;
	public bool outline_active_ = true;
	public int character_id{
		get{ return manager.CharacterID; }
	}
	public CharacterResourcesManager character_resources_
	{
		get{ return manager; }
	}
	public Transform cacheedTranform{
		get{ return cacheed_tranform; }
	}
	public bool model_avtive{
		get { return model_active_; }
	}
	public int play_motion_id_ = 1;
	public int play_facial_id_ = 1;
	/// <summary>
	/// Rounds the world Y rotation down, so 44.7 degrees becomes 44.
	/// </summary>
	public float GetAngle{
		get { return Mathf.FloorToInt (cacheed_tranform.eulerAngles.y); }
	}
	/// <summary>
	/// Restores the motion and facial ids to their default of 1 when a slot is freed.
	/// </summary>
	public void Reset(){
		play_motion_id_ = 1;
		play_facial_id_ = 1;
	}

	public void PlayMotion(DictionaryViewModeMotion motion_dictionary)
	{
		play_motion_id_ = motion_dictionary.id;
		manager.motion_control.AnimatorCrossFade (motion_dictionary.motion_name,0.5f);

	}
	public void PlayFacialMotion(ResourcesViewModeFacialMotion motion_dictionary)
	{
		play_facial_id_ = motion_dictionary.id;
		// The eye, eyebrow and mouth ids are offset by 100, 200 and 300 to form one face id each.
		// For example, eye_id 3 becomes 103.
		manager.motion_control.FaceCrossFade (100 + motion_dictionary.eye_id, 2f); 
		manager.motion_control.FaceCrossFade (200 + motion_dictionary.eyebrow_id, 2f); 
		manager.motion_control.FaceCrossFade (300 + motion_dictionary.mouth_id, 2f);
	}
	public void SetEyeDelta(int angle_h_, int angle_v_, Vector2 eye_delta, Vector3 target_pos)
	{

		manager.AngleH             = angle_h_;
		manager.AngleV             = angle_v_;
		manager.LookCameraDelta    = eye_delta;

		manager.HeadLook(target_pos);
		manager.EyeLook (target_pos);
	}

	public void RotateLeft(float angle){
		// Turns about the Y axis only and rounds down to a whole degree, so repeated turns stay on
		// integer angles.
		cacheed_tranform.eulerAngles = new Vector3 (0, Mathf.FloorToInt(-angle + cacheed_tranform.eulerAngles.y), 0);
	}

	public void RotateRight(float angle){
		cacheed_tranform.eulerAngles = new Vector3 (0, Mathf.FloorToInt(angle + cacheed_tranform.eulerAngles.y), 0);
	}

	public void CharacterDespawn(){
		model_active_ = false;
		box_collider.enabled        = false;
		manager.CharacterDespawn();
	}

	/// <summary>
	/// is_load stays false and the collider stays off until CharacterCreate finishes, so taps
	/// register only on a loaded model and CreateCharacter keeps waiting until then.
	/// </summary>
	public IEnumerator loadCoroutine(int id){

		is_load = false;
		model_active_ = false;
		yield return manager.loadCoroutine(id, CharacterResourcesManager.ControlType.View);
		CharacterCreate();
		model_active_ = true;
		box_collider.enabled        = true;
		is_load = true;
	}

	public System.Collections.IEnumerator load(){

		yield return manager.loadCoroutine (character_id, CharacterResourcesManager.ControlType.View);
		ChangeCostume ();
	}


	public override void CharacterCreate()
	{
		base.CharacterCreate ();

		manager.SetViewModeAnimatorController ();

		// Turns the body 180 degrees about Y after the base setup.
		manager.body_tf.localEulerAngles = new Vector3(0,180,0);
	}

	public override void ChangeCostume()
	{
		base.ChangeCostume ();
		//ロード待たないとあかんし余分なコルーチン立ちあげたくないので
		//IEnumの方法使わないでデリゲに突っ込む
		if (call_back_ != null) {
			call_back_ ();
		}
	}


	protected override void Awake()
	{
		base.Awake ();
		cacheed_tranform = transform;

	}
}
