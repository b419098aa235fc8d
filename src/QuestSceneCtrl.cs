/*
 * Drives the two quest scene objects in scene_list_, which take turns as the shown scene through
 * the index (n + 1) % 2. Long operations such as loading, opening an item or bringing a scene in
 * run as coroutines. Each one clears is_end_, hands the work to the chosen QuestSceneObj, polls
 * that scene's is_end or is_load once per frame, then sets is_end_ again, so callers wait by
 * polling is_end. The many Set* methods forward straight to the chosen scene and return at once
 * without touching is_end_. Every coroutine shares the one is_end_ flag, so it reflects whichever
 * one wrote it last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestSceneCtrl : MonoBehaviour
{
	/// <summary>
	/// Cleared when each coroutine below starts and set when that coroutine's scene reports done;
	/// read through is_end and never written by the direct Set* forwarders.
	/// </summary>
	private bool						is_end_;
	private bool						is_lua_;        // 現在動作がLuaであるか

	[ SerializeField ]
	private int							scene_no_;
	/// <summary>
	/// Needs at least two entries, because the front-swap code indexes the partner scene with
	/// (in_scene_no + 1) % 2, which is always 0 or 1 for a non-negative in_scene_no.
	/// </summary>
	[ SerializeField ]
	private List< QuestSceneObj >		scene_list_ = new List< QuestSceneObj >();

	public bool is_end {
		get {
			return is_end_;
		}
	}

	public bool is_lua {
		get {
			return is_lua_;
		}
		set {
			is_lua_ = value;
		}
	}

	public int scene_no {
		get {
			return scene_no_;
		}
		set {
			scene_no_ = value;
		}
	}

	/// <summary>
	/// Always destroys the scene first, loads it from the wave's entry in the QuestData passed in,
	/// and waits on the scene's is_end rather than is_load.
	/// </summary>
	private IEnumerator loadCoroutine( int in_scene_no, QuestData in_quest_data, int in_wave_id,bool is_download )
	{
		is_end_ = false;		

		scene_list_[ in_scene_no ].sceneDestroy();
		scene_list_[ in_scene_no ].load( in_quest_data.param[ in_wave_id ],is_download );
		
		while( true ) {
			if( scene_list_[ in_scene_no ].is_end == true ) {
				break;
			}
			yield return null;
		}

		is_end_ = true;
		// The yield after setting is_end_ keeps the coroutine running for one more frame after
		// completion becomes visible.
		yield return null;
	}

	private IEnumerator loadBGModelCoroutine( int in_scene_no,int in_wave_id, string in_file_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field,bool is_download  )
	{
		is_end_ = false;
		
        // A download pass keeps the existing scene; only a real load destroys it first.
        if (!is_download)
        {
            scene_list_[in_scene_no].sceneDestroy();
        }
		
        // Takes the map name from the quest data held by GameSystem, indexed by in_wave_id, rather
        // than from a QuestData argument.
        QuestDataSystem quest_data_system = GameSystem.instance.data_system.quest_data_system;
        string map_name = quest_data_system.quest_data.param[in_wave_id].map_name_;

        // A non-empty map name for the wave replaces in_file_name. For example, a wave whose
        // map_name_ is "town" loads "town" whatever file name was passed.
        if ( map_name != string.Empty)
        {
             in_file_name = map_name;
        }
		
        scene_list_[ in_scene_no ].loadBGModel( in_file_name, in_camera_pos, in_camera_rot, in_camera_field,is_download);
		
		while( true ) {
			// Model loads finish on the scene's is_load, not its is_end.
			if( scene_list_[ in_scene_no ].is_load == true ) {
				break;
			}
			yield return null;
		}

       
		is_end_ = true;
		yield return null;
	}


	private IEnumerator loadCharaModelCoroutine( int in_scene_no,int in_wave_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl,int in_chara_id ,bool is_download )
	{
		is_end_ = false;

        // in_chara_id is a slot in the wave's member_ table, and the id actually loaded is the
        // value stored there; in_chara_id 1 loads member_[1]. The first assignment is always
        // overwritten.
        int member = in_chara_id;
		QuestDataSystem quest_data_system = GameSystem.instance.data_system.quest_data_system;
        member = quest_data_system.quest_data.param[ in_wave_id ].member_[ in_chara_id ];


        scene_list_[ in_scene_no ].loadCharaModel(in_pos,in_rot,in_scl,member,is_download);
		
		while( true ) {
			if( scene_list_[ in_scene_no ].is_load == true ) {
				break;
			}
			yield return null;
		}

         
		is_end_ = true;
		yield return null;
	}

	private IEnumerator loadItemModelCoroutine( int in_scene_no, int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl,bool is_download  )
	{
		// Item models are loaded straight by in_item_id, with no lookup in the wave data.
		is_end_ = false;		
		scene_list_[ in_scene_no ].loadItemModel( in_item_id, in_pos, in_rot, in_scl,is_download);

		while( true ) {
			if( scene_list_[ in_scene_no ].is_load == true ) {
				break;
			}
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}

	private IEnumerator SetItemOpenCoroutine( int in_scene_no, int in_item_id )
	{
		is_end_ = false;		
		// Opening an item is waited on through the scene's is_end, like scene loads and
		// transitions.
		scene_list_[ in_scene_no ].SetItemOpen( in_item_id );

		while( true ) {
			if( scene_list_[ in_scene_no ].is_end == true ) {
				break;
			}
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}

	private IEnumerator PopupOpenCoroutine( int in_scene_no, int in_popup_id )
	{
		// Clears and sets is_end_ in the same frame without touching any scene, so a poller sees
		// completion on its next check.
		is_end_ = false;		

		is_end_ = true;
		yield return null;
	}

	private IEnumerator PopupWaitCoroutine( int in_scene_no, int in_popup_id )
	{
		is_end_ = false;		

		is_end_ = true;
		yield return null;
	}

	private IEnumerator inSceneCoroutine( int in_scene_no )
	{
		is_end_ = false;		

		// Puts this scene in front: depth 20 against 0 for the partner scene, and only this
		// scene's camera stays active. For example, in_scene_no 1 lowers scene (1 + 1) % 2 = 0.
		scene_list_[ in_scene_no ].depth = 20;
		scene_list_[ ( in_scene_no + 1 ) % 2 ].depth = 0;
		scene_list_[ in_scene_no ].camera_.gameObject.SetActive( true );
		scene_list_[ ( in_scene_no + 1 ) % 2 ].camera_.gameObject.SetActive( false );


		scene_list_[ in_scene_no ].inScene();

		while( true ) {
			if( scene_list_[ in_scene_no ].is_end == true ) {
				break;
			}
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}

	private IEnumerator wipeInSceneCoroutine( int in_scene_no )
	{
		is_end_ = false;		

		// Same front swap as inSceneCoroutine; only the transition started on the scene differs.
		scene_list_[ in_scene_no ].depth = 20;
		scene_list_[ ( in_scene_no + 1 ) % 2 ].depth = 0;
		scene_list_[ in_scene_no ].camera_.gameObject.SetActive( true );
		scene_list_[ ( in_scene_no + 1 ) % 2 ].camera_.gameObject.SetActive( false );


		scene_list_[ in_scene_no ].wipeInScene();

		while( true ) {
			if( scene_list_[ in_scene_no ].is_end == true ) {
				break;
			}
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}


	/// <summary>
	/// The public starters return at once and progress is read from is_end; starting another before
	/// one finishes leaves two coroutines writing is_end_.
	/// </summary>
	public virtual void load( int in_scene_no, QuestData in_quest_data, int in_wave_id, bool is_download )
	{
		StartCoroutine( loadCoroutine( in_scene_no, in_quest_data, in_wave_id,is_download ) );
	}

	public virtual void loadBGModel( int in_scene_no,int in_wave_id, string in_file_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field,bool is_download )
	{
		StartCoroutine( loadBGModelCoroutine( in_scene_no, in_wave_id,in_file_name, in_camera_pos, in_camera_rot, in_camera_field ,is_download) );
	}

	public virtual void loadCharaModel( int in_scene_no,int in_wave_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl,int in_chara_id,bool is_download )
	{
		StartCoroutine( loadCharaModelCoroutine( in_scene_no, in_wave_id,in_pos, in_rot, in_scl,in_chara_id ,is_download ) );
	}

	public void loadItemModel( int in_scene_no, int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl ,bool is_download)
	{
		StartCoroutine( loadItemModelCoroutine( in_scene_no, in_item_id, in_pos, in_rot, in_scl,is_download ) );
	}




	/// <summary>
	/// This setter and the plain ones below call the chosen scene synchronously and leave is_end_
	/// as the last coroutine set it.
	/// </summary>
	public virtual void SetCharaPos( int in_scene_no, Vector3 in_pos ,int in_chara_id)
	{
		scene_list_[ in_scene_no ].SetCharaPos( in_pos,in_chara_id );

	}
	public virtual void SetCharaRot( int in_scene_no, Vector3 in_rot,int in_chara_id)
	{
		scene_list_[ in_scene_no ].SetCharaRot( in_rot,in_chara_id );
	}
	public virtual void SetCharaScl( int in_scene_no, Vector3 in_scl,int in_chara_id)
	{
		scene_list_[ in_scene_no ].SetCharaScl( in_scl,in_chara_id );
	}

	public virtual void SetCharaMove( int in_scene_no, Vector3 in_speed,float in_time, float in_swing, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaMove( in_speed,in_time,in_swing, in_chara_id );
	}

	public virtual void SetCharaMoveRot( int in_scene_no, Vector3 in_speed,float in_time, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaMoveRot( in_speed,in_time, in_chara_id );
	}
	public virtual void SetCharaPosTarget( int in_scene_no, Vector3 in_pos,float in_time, float in_swing, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaPosTarget( in_pos,in_time,in_swing, in_chara_id );
	}
	public virtual void SetCharaRotTarget( int in_scene_no, Vector3 in_rot,float in_time, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaRotTarget( in_rot,in_time, in_chara_id );
	}

	public virtual void SetMoiton( int in_scene_no, string in_motion_name,int in_chara_id, int in_fade, float in_speed, int in_rand ) 
	{
		scene_list_[ in_scene_no ].SetMoiton( in_motion_name, in_chara_id, in_fade, in_speed, in_rand );
	}

	public virtual void SetFaceMoiton ( int in_scene_no, string in_motion_name,int in_chara_id, int in_fade, float in_speed )
	{
		scene_list_[ in_scene_no ].SetFaceMoiton( in_motion_name, in_chara_id, in_fade, in_speed );
	}

	public virtual void SetFaceCheekPower ( int in_scene_no, int in_chara_id , float in_power)
	{
		scene_list_[ in_scene_no ].SetFaceCheekPower( in_chara_id,  in_power);
	}

	public virtual void SetCharaEyeLook( int in_scene_no,int in_chara_id, int in_target_id,Vector3 in_chara_pos) 
	{
		scene_list_[ in_scene_no ].SetCharaEyeLook( in_chara_id,  in_target_id, in_chara_pos ) ;
	}

	public virtual void SetCharaEyeLookRot( int in_scene_no, int in_chara_id,float in_angle) 
	{
		scene_list_[ in_scene_no ].SetCharaEyeLookRot( in_chara_id, in_angle ) ;
	}

	public virtual void SetCharaEyeLookOff( int in_scene_no, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaEyeLookOff( in_chara_id ) ;
	}

	public virtual void SetCharaLook( int in_scene_no, int in_chara_id, int in_target_id, Vector3 in_chara_pos ) 
	{
		scene_list_[ in_scene_no ].SetCharaLook( in_chara_id, in_target_id, in_chara_pos ) ;
	}

	public virtual void SetCharaLookRot( int in_scene_no, int in_chara_id, float in_angle ) 
	{
		scene_list_[ in_scene_no ].SetCharaLookRot( in_chara_id, in_angle ) ;
	}

	public virtual void SetCharaLookOff( int in_scene_no, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaLookOff( in_chara_id ) ;
	}

	public virtual void SetCharaLookEye( int in_scene_no, int in_chara_id, int in_target_id, Vector3 in_chara_pos ) 
	{
	}

	public virtual void SetCharaLookRotEye( int in_scene_no, int in_chara_id, float in_angle ) 
	{
	}

	public virtual void SetCharaLookEyeOff( int in_scene_no, int in_chara_id ) 
	{
	}


	/// <summary>
	/// For the *Wait variants this class only forwards the wait value; it neither waits nor changes
	/// is_end_.
	/// </summary>
	public virtual void SetCharaPosWait( int in_scene_no, Vector3 in_pos,float in_wait ,int in_chara_id)
	{
		scene_list_[ in_scene_no ].SetCharaPosWait( in_pos,in_wait,in_chara_id );
	}

	public virtual void SetCharaRotWait( int in_scene_no, Vector3 in_rot,float in_wait,int in_chara_id)
	{
		scene_list_[ in_scene_no ].SetCharaRotWait( in_rot,in_wait,in_chara_id );
	}

	public virtual void SetCharaSclWait( int in_scene_no, Vector3 in_scl,float in_wait,int in_chara_id)
	{
		scene_list_[ in_scene_no ].SetCharaSclWait( in_scl,in_wait,in_chara_id );
	}

	public virtual void SetCharaMoveWait( int in_scene_no, Vector3 in_speed,float in_time, float in_wait, float in_swing, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaMoveWait( in_speed,in_time, in_wait,in_swing, in_chara_id );
	}

	public virtual void SetCharaMoveRotWait( int in_scene_no, Vector3 in_speed, float in_time, float in_wait,int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaMoveRotWait( in_speed,in_time, in_wait, in_chara_id );
	}

	public virtual void SetCharaRotTargetWait( int in_scene_no, Vector3 in_rot,float in_time, float in_wait, int in_chara_id ) 
	{
		scene_list_[ in_scene_no ].SetCharaRotTargetWait( in_rot,in_time, in_wait, in_chara_id );
	}

	public virtual void SetCharaIconOn( int in_scene_no, int in_chara_id, int in_icon_type) 
	{
		scene_list_[ in_scene_no ].SetCharaIconOn( in_chara_id, in_icon_type);
	}

	public virtual void SetCharaIconOff( int in_scene_no, int in_chara_id, int in_icon_type) 
	{
		scene_list_[ in_scene_no ].SetCharaIconOff(  in_chara_id, in_icon_type );
	}

	public virtual void SetCharaIconTime( int in_scene_no, int in_chara_id, int in_icon_type, float in_time) 
	{
		scene_list_[ in_scene_no ].SetCharaIconTime(  in_chara_id, in_icon_type,  in_time );
	}

	public virtual void SetMoitonWait( int in_scene_no, string in_motion_name,int in_chara_id, int in_fade, float in_speed, float in_wait,int in_rand )
	{
		scene_list_[ in_scene_no ].SetMoitonWait( in_motion_name, in_chara_id, in_fade, in_speed, in_wait, in_rand);
	}

	public virtual void SetFaceMoitonWait ( int in_scene_no, string in_motion_name,int in_chara_id, int in_fade, float in_speed, float in_wait)
	{
		scene_list_[ in_scene_no ].SetFaceMoitonWait( in_motion_name,in_chara_id,in_fade,in_speed,in_wait );
	}


	public virtual void BGScroll( int in_scene_no, float in_speed) 
	{
		scene_list_[ in_scene_no ].BGScroll( in_speed);
	}
	
	/// <summary>
	/// Unlike SetItemPos and SetItemRot, opening an item runs through a coroutine, so it can be
	/// waited on through is_end.
	/// </summary>
	public void SetItemOpen( int in_scene_no, int in_item_id )
	{
		StartCoroutine( SetItemOpenCoroutine( in_scene_no, in_item_id ) );
	}

	public void SetItemPos( int in_scene_no, int in_item_id, Vector3 in_pos )
	{
		scene_list_[ in_scene_no ].SetItemPos( in_item_id, in_pos );
	}

	public void SetItemRot( int in_scene_no, int in_item_id, Vector3 in_rot )
	{
		// Returns without changing is_end_, so a caller that polls is_end afterwards sees whatever
		// value the last coroutine left.
		scene_list_[ in_scene_no ].SetItemRot( in_item_id, in_rot );
	}

	public void PopupOpen( int in_scene_no, int in_popup_id )
	{
		StartCoroutine( PopupOpenCoroutine( in_scene_no, in_popup_id ) );
	}

	public void PopupWait( int in_scene_no, int in_popup_id )
	{
		StartCoroutine( PopupWaitCoroutine( in_scene_no, in_popup_id ) );
	}

	public virtual void inScene( int in_scene_no )
	{		
		StartCoroutine( inSceneCoroutine( in_scene_no ) );
	}

	public virtual void wipeInScene( int in_scene_no )
	{		
		StartCoroutine( wipeInSceneCoroutine( in_scene_no ) );
	}

	/// <summary>
	/// Does the same front swap as inScene at once, without a coroutine, then resets the chosen
	/// scene with in_enable.
	/// </summary>
	public virtual void reset( int in_scene_no ,bool in_enable)
	{
		scene_list_[ in_scene_no ].depth = 20;
		scene_list_[ ( in_scene_no + 1 ) % 2 ].depth = 0;
		scene_list_[ in_scene_no ].camera_.gameObject.SetActive( true );
		scene_list_[ ( in_scene_no + 1 ) % 2 ].camera_.gameObject.SetActive( false );
		scene_list_[ in_scene_no ].reset(in_enable);
	}

	//本来綺麗じゃないので、区別出来るように仕込みだけ（linq参照でも良かったけど)
	public void changeScene()
	{
		// Cycles 0 to 1 and 1 to 2, which the modulo turns back to 0.
		scene_no_ ++;
		scene_no_ = scene_no_ % 2;
	}

	public virtual void end()
	{
		// Ends character and item control on every scene in the list, not only the current one.
		foreach ( QuestSceneObj data in scene_list_ ) {
			data.character_ctrl.end();
			data.item_ctrl.end();
		}
	}

	public void sceneDestroy( int in_scene_no )
	{
		// Destroys the chosen scene at once, with no wait and no change to is_end_.
		scene_list_[ in_scene_no ].sceneDestroy();
	}

}
