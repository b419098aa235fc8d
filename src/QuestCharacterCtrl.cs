/*
 * Spawns quest character models from the pool under one root and drives them by index. Each loaded
 * ModelControl is appended to model_list_, and every per-character setter takes in_chara_id as a
 * position in that list, so index 0 is the first model loaded. Loading runs in coroutines that
 * report through is_load and is_end, which callers poll. The Wait variants delay a setter with
 * WaitForSeconds and are remembered so end() can stop them. modelDestroy returns all models to the
 * pool and empties the list, so indexes start again at 0 on the next load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestCharacterCtrl : MonoBehaviour
{
	public bool			is_end			{get{return is_end_;}}
	public bool			is_load			{get{return is_load_;}}
	public bool			is_move			{get{return is_move_;}set{is_move_=value;}}

	/// <summary>
	/// is_end_ tracks a whole load() batch, is_load_ tracks the most recent single model load, and
	/// is_move_ keeps moveCoroutine running while it is true.
	/// </summary>
	private bool is_end_ = false;
	private bool is_load_ = false;
	private bool is_move_ = false;

	/// <summary>
	/// Holds only the delayed-setter coroutines so end() can stop them; load and move coroutines
	/// are not added.
	/// </summary>
	private List<IEnumerator> enumerator_list_ = new List<IEnumerator>();		// 永続処理リスト

	[SerializeField]private GameObject	character_root_		= null;		// キャラクタのルート
	[SerializeField]private GameObject 	character_prefab_	= null;		// キャラクタのプレハブ
	[SerializeField]private Camera 		model_camera_		= null;		// キャラクタのカメラ
	[SerializeField]private Transform	light_anchor_		= null;		// ライトのアンカー

	// キャラモデルコントロール
	private List<ModelControl> model_list_ = new List<ModelControl> ();		// キャラモデルリスト

	// モデルをロードする
	private IEnumerator loadModelCoroutine(Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id,bool is_download)
	{
		is_load_ = false;
		is_move_ = false;

		// プールから生成
		GameObject obj = GameSystem.instance.pool_system.Spawn("Quest", character_prefab_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
		obj.transform.parent = character_root_.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.eulerAngles = in_rot;

		// キャラのコントローラ
		ModelControl model_ctrl = obj.GetComponent<ModelControl>();
		// model_list_.Count is read before the Add below, so the value passed equals the index
		// this model will get in the list.
		model_ctrl.load( model_camera_.gameObject.transform, light_anchor_, character_root_, in_pos, in_scl, model_list_.Count, in_chara_id ,is_download);
		while(true)
		{
			if( model_ctrl.is_load ){
				break;
			}
			yield return null;
		}

		// Added only after the model reports is_load, so GetModel cannot reach a model that is
		// still loading.
		model_list_.Add( model_ctrl );

		yield return null;

		// is_load_ turns true one frame after the Add.
		is_load_ = true;
	}

	// データテーブルの読み込みを行う
	private IEnumerator loadCoroutine(QuestData.Param in_param)
	{
		is_end_ = false;
		is_move_ = false;

		// Models load one at a time, and list order matches chara_param_ order. StartCoroutine
		// runs loadModelCoroutine up to its first yield at once, which clears is_load_ before the
		// loop checks it, so the loop cannot see the previous model's flag. member_[i] supplies
		// the character id, so member_ needs at least as many entries as chara_param_. If
		// chara_param_ is empty, the coroutine just ends after one frame.
		for( int i = 0; i < in_param.chara_param_.Count; i++ ){
			StartCoroutine( loadModelCoroutine( in_param.chara_param_[i].chara_pos_, in_param.chara_param_[i].chara_rot_, in_param.chara_param_[i].chara_scl_, in_param.member_[i],false) );
			while(true)
			{
				if( is_load_ ){
					break;
				}
				yield return null;
			}
		}

		yield return null;

		is_end_ = true;
	}

	// 移動中コルーチン
	private IEnumerator moveCoroutine(float in_time)
	{
		// Every model steps -0.2 on local z each frame, a fixed amount that ignores frame time.
		// The step happens before the checks, so at least one step is always taken. For example,
		// in_time 0.05 with 0.02-second frames gives three steps (0.03, 0.01, -0.01), 0.6 units in
		// total. Setting is_move to false stops it after that frame's step.
		is_move_ = true;
		while(true){
			foreach (ModelControl model in model_list_){
				model.gameObject.transform.localPosition += new Vector3(0, 0, -0.2f);
			}
			if( !is_move_ ){
				break;
			}
			in_time -= Time.deltaTime;
			if( in_time < 0.0f) {
				break;
			}
			yield return null;
		}
	}

	

	/// <summary>
	/// キャラモデルをロードする
	/// </summary>
	public void loadModel(Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id,bool is_download)
	{
		StartCoroutine( loadModelCoroutine( in_pos, in_rot, in_scl, in_chara_id ,is_download) );
	}

	/// <summary>
	/// 読み込む
	/// </summary>
	public void load(QuestData.Param in_param)
	{
		StartCoroutine( loadCoroutine( in_param ) );
	}

	/// <summary>
	/// 動作
	/// </summary>
	public void run()
	{
		foreach (ModelControl model in model_list_){
			model.Run();
		}
	}

	/// <summary>
	/// モデルを移動する
	/// </summary>
	public void move(float in_time)
	{
		StartCoroutine(moveCoroutine(in_time));
	}	

	//キャラモデルを削除する
	public void modelDestroy(){
		// Each model is returned to the "Quest" pool, has ModelControl.Destroy called and is
		// deactivated. Clearing the list afterwards means later indexes refer only to newly loaded
		// models.
		foreach (ModelControl model in model_list_) {
			GameSystem.instance.pool_system.Despawn ("Quest", model.transform, 0.0f);
			model.Destroy ();
			model.gameObject.SetActive (false);
		}
		model_list_.Clear ();
	}

	// キャラ座標
	public void SetCharaPos(Vector3 in_pos, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.transform.localPosition = in_pos;
	}

	// キャラ角度
	public void SetCharaRot(Vector3 in_rot, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.transform.eulerAngles = in_rot;
	}

	// キャラスケール
	public void SetCharaScl(Vector3 in_scl, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.transform.localScale = in_scl;
	}

	/// <summary>
	/// キャラモデルを移動する
	/// </summary>
	public void SetCharaMove(Vector3 in_speed, float in_time, float in_swing, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetCharaMove( in_speed, in_time, in_swing );
	}

	// キャラモデルの回転
	public void SetCharaMoveRot(Vector3 in_speed, float in_time, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetCharaMoveRot( in_speed, in_time );
	}

	/// <summary>
	/// 移動を指定する
	/// </summary>
	public void SetCharaPosTarget(Vector3 in_pos, float in_time, float in_swing, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetCharaPosTarget( in_pos, in_time, in_swing );
	}

	/// <summary>
	/// 回転を指定する
	/// </summary>
	public void SetCharaRotTarget(Vector3 in_rot, float in_time, int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetCharaRotTarget( in_rot, in_time );
	}

	/// <summary>
	/// モーションをセットする
	/// </summary>
	public void SetMoiton(string in_motion_name, int in_chara_id, int in_fade, float in_speed, int in_rand)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetMoiton( in_motion_name, in_fade, in_speed, in_rand );
	}

	/// <summary>
	/// モーションをセットする
	/// </summary>
	public void SetFaceMoiton(string in_motion_name, int in_chara_id, int in_fade, float in_speed)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetFaceMoiton( in_motion_name, in_fade, in_speed );
	}

	public void SetFaceCheekPower(int in_chara_id, float in_power)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetFaceCheekPower( in_power );
	}

	public void SetCharaEyeLook(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
	{
		ModelControl model = GetModel( in_chara_id );

		// A target id of -1 selects a point instead of a character, and in_chara_pos is an offset
		// from this object's world position: position (0,0,10) with offset (1,1.5,0) gives
		// (1,1.5,10). Otherwise the target model's face_tf is used; if it is null, only a log line
		// is written and the eye look is left as it was.
		if( in_target_id != -1 ){
			Transform target_tf = null;
			target_tf = GetModel( in_target_id ).face_tf;
			if( target_tf != null ){
				// キャラ指定
				model.SetCharaEyeLook( target_tf );
			}else{
				Debug.Log( "SetCharaEyeLook Not Target!!" );
			}

		}else{
			// 場所指定
			Vector3 pos = in_chara_pos + transform.position;
			model.SetCharaEyeLook( pos );
		}
	}

	public void SetCharaEyeLookRot(int in_chara_id, float in_angle)
	{
		ModelControl model = GetModel( in_chara_id );

		model.SetCharaEyeLookAngle(in_angle);
	}

	public void SetCharaEyeLookOff(int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		// The cast picks the Transform overload; passing null is how the eye look is switched off.
		model.SetCharaEyeLook( (Transform)null );
	}

	/// <summary>
	/// 体の向き
	/// </summary>
	public void SetCharaLook(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
	{
		ModelControl model = GetModel( in_chara_id );

		// Follows the same rules as SetCharaEyeLook: -1 means a point offset from this object's
		// position, otherwise the target's face_tf is used, and a null face_tf only logs.
		if( in_target_id != -1 ){
			Transform target_tf = null;
			ModelControl target_model = GetModel( in_target_id );
			target_tf = target_model.face_tf;
			if( target_tf != null ){
				// キャラ指定
				model.SetCharaLook( target_tf );
			}else{
				Debug.Log( "SetCharaLook Not Target!!" );
			}

		}else{
			// 場所指定
			Vector3 pos = in_chara_pos + transform.position;
			model.SetCharaLook( pos );
		}
	}

	/// <summary>
	/// 体の向き
	/// </summary>
	public void SetCharaLookRot(int in_chara_id, float in_angle)
	{
		ModelControl model = GetModel( in_chara_id );

		model.SetCharaLookAngle( in_angle );
	}

	/// <summary>
	/// 体の向きおわり
	/// </summary>
	public void SetCharaLookOff(int in_chara_id)
	{
		ModelControl model = GetModel( in_chara_id );
		model.SetCharaLook( (Transform)null );
	}

	/// <summary>
	/// キャラ表示位置のセットの遅延
	/// </summary>
	public void SetCharaPosWait(Vector3 in_pos, float in_wait, int in_chara_id)
	{
		IEnumerator routine = SetCharaPosWaitCoroutine( in_pos, in_wait, in_chara_id );
		// Registered before starting so end() can stop it; the list keeps every routine added,
		// including finished ones.
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラ表示位置のセットの遅延
	/// </summary>
	public IEnumerator SetCharaPosWaitCoroutine(Vector3 in_pos, float in_wait, int in_chara_id)
	{
		// WaitForSeconds uses scaled time, so the delay stretches when Time.timeScale is below 1
		// and does not elapse while it is 0.
		yield return new WaitForSeconds (in_wait);
		SetCharaPos( in_pos, in_chara_id );
	}

	/// <summary>
	/// キャラ角度
	/// </summary>
	public void SetCharaRotWait(Vector3 in_rot, float in_wait, int in_chara_id)
	{
		IEnumerator routine = SetCharaRotWaitCoroutine( in_rot, in_wait, in_chara_id );
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラ角度の遅延
	/// </summary>
	public IEnumerator SetCharaRotWaitCoroutine(Vector3 in_rot, float in_wait, int in_chara_id)
	{
		yield return new WaitForSeconds (in_wait);
		SetCharaRot( in_rot, in_chara_id );
	}

	/// <summary>
	/// キャラスケール
	/// </summary>
	public void SetCharaSclWait(Vector3 in_scl, float in_wait, int in_chara_id)
	{
		IEnumerator routine = SetCharaSclWaitCoroutine( in_scl, in_wait, in_chara_id );
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラスケールの遅延
	/// </summary>
	public IEnumerator SetCharaSclWaitCoroutine(Vector3 in_scl, float in_wait, int in_chara_id)
	{
		yield return new WaitForSeconds (in_wait);
		SetCharaScl( in_scl, in_chara_id );
	}

	/// <summary>
	/// キャラ移動の遅延
	/// </summary>
	public void SetCharaMoveWait(Vector3 in_speed, float in_time, float in_wait, float in_swing, int in_chara_id)
	{
		IEnumerator routine = SetCharaMoveWaitCoroutine( in_speed, in_time, in_wait, in_swing, in_chara_id);
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラ移動の遅延
	/// </summary>
	public IEnumerator SetCharaMoveWaitCoroutine(Vector3 in_speed, float in_time, float in_wait, float in_swing, int in_chara_id)
	{
		yield return new WaitForSeconds (in_wait);
		SetCharaMove( in_speed, in_time, in_swing, in_chara_id );
	}

	/// <summary>
	/// キャラ移動の回転
	/// </summary>
	public void SetCharaMoveRotWait(Vector3 in_speed, float in_time, float in_wait, int in_chara_id)
	{
		IEnumerator routine = SetCharaMoveRotWaitCoroutine( in_speed, in_time, in_wait, in_chara_id );
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラ移動の回転遅延
	/// </summary>
	public IEnumerator SetCharaMoveRotWaitCoroutine(Vector3 in_speed, float in_time, float in_wait, int in_chara_id)
	{
		yield return new WaitForSeconds (in_wait);
		SetCharaMoveRot( in_speed, in_time, in_chara_id );
	}

	/// <summary>
	/// キャラ回転の遅延
	/// </summary>
	public void SetCharaRotTargetWait(Vector3 in_rot, float in_time, float in_wait, int in_chara_id)
	{
		IEnumerator routine = SetCharaRotTargetWaitCoroutine( in_rot, in_time, in_wait, in_chara_id);
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラ回転の遅延
	/// </summary>
	public IEnumerator SetCharaRotTargetWaitCoroutine(Vector3 in_rot, float in_time, float in_wait, int in_chara_id)
	{
		yield return new WaitForSeconds (in_wait);
		SetCharaRotTarget( in_rot, in_time, in_chara_id );
	}

	/// <summary>
	/// キャラモーションの遅延
	/// </summary>
	public void SetMoitonWait(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait, int in_rand)
	{
		IEnumerator routine = SetMoitonWaitCoroutine( in_motion_name, in_chara_id, in_fade, in_speed, in_wait, in_rand);
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラモーションの遅延
	/// </summary>
	public IEnumerator SetMoitonWaitCoroutine(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait, int in_rand)
	{
		yield return new WaitForSeconds (in_wait);
		SetMoiton( in_motion_name, in_chara_id, in_fade, in_speed, in_rand );
	}

	/// <summary>
	/// キャラモーションの遅延
	/// </summary>
	public void SetFaceMoitonWait(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait)
	{
		IEnumerator routine = SetFaceMoitonWaitCoroutine( in_motion_name, in_chara_id, in_fade, in_speed, in_wait );
		enumerator_list_.Add( routine );
		StartCoroutine(routine);
	}

	/// <summary>
	/// キャラモーションの遅延
	/// </summary>
	public IEnumerator SetFaceMoitonWaitCoroutine(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait)
	{
		yield return new WaitForSeconds (in_wait);
		SetFaceMoiton( in_motion_name, in_chara_id, in_fade, in_speed );
	}

	/// <summary>
	/// キャラアイコン表示
	/// </summary>
	public void SetCharaIconOn( int in_chara_id, int in_icon_type )
	{
		ModelControl model = GetModel( in_chara_id );

		model.SetCharaIconOn( in_icon_type );
	}

	/// <summary>
	/// キャラアイコン非表示
	/// </summary>
	public void SetCharaIconOff( int in_chara_id, int in_icon_type )
	{
		ModelControl model = GetModel( in_chara_id );

		model.SetCharaIconOff( in_icon_type );
	}

	/// <summary>
	/// キャラアイコン表示
	/// </summary>
	public void SetCharaIconTime( int in_chara_id, int in_icon_type, float in_time )
	{
		ModelControl model = GetModel( in_chara_id );

		model.SetCharaIconTime( in_icon_type, in_time);
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void end()
	{
		// Stops only the delayed setters started through the Wait methods; load and move routines
		// keep running, and the list itself is not cleared.
		foreach( IEnumerator routine in enumerator_list_){
			StopCoroutine (routine);
		}
	}

	/// <summary>
	/// モデルを取得する
	/// </summary>
	private ModelControl GetModel( int in_chara_id )
	{
		// in_chara_id is a position in model_list_, not the id given to loadModel. An index
		// outside 0..Count-1 throws ArgumentOutOfRangeException.
		return( model_list_[in_chara_id] );
	}

}
