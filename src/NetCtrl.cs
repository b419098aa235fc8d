/*
 * Tracks two separate timeout countdowns, one for resource loading and one for API calls, and
 * shows a single retry popup when communication stalls. Each TimeOut in time_out_list_ is indexed
 * by its Type value. Each is ticked from this component's Update every frame, armed with
 * countStart and polled with isTimeOut. OpenRetirePopup opens an error popup whose OK button sets
 * is_retry for the caller to poll. The popup's end animation then clears is_pop_up so another
 * popup can open.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetCtrl : MonoBehaviour {
	[System.Serializable]
	public class TimeOut {
		public bool								is_time_out_;				//!< タイムアウト
		public bool								is_count_;					//!< 計測フラグ
		public float							time_;						//!< 面倒くさいので使い回し
		public float							time_out_				= 30.0f;	//!< タイムアウトする時間
	
		/// <summary>
		/// Counts down by the frame time only while armed. Once the remaining time drops below
		/// zero, it raises the timeout flag and stops counting, and the flag stays set until the
		/// next countStart. With time_out_ at 60, the flag is raised on the first frame after just
		/// over 60 seconds of ticks.
		/// </summary>
		public void	Update() {
			if( is_count_ ) {
				time_ -= Time.deltaTime;
				if( time_ < 0.0f ) {
					is_time_out_	= true;
					is_count_		= false;
				}
			}
		}
		public void countStart() {
			is_count_		= true;
			is_time_out_	= false;
			time_			= time_out_;
		}
	};
	public enum Type {
		RESOURCE,		//!< リソース使用の為、かかる時間が計測出来無い
		API,
	};
	
	private const float			TIME_OUT_RESOURCE		= 60.0f;
	private const float			TIME_OUT_API			= 60.0f;
	/// <summary>
	/// Order matters here: slot 0 is read as Type.RESOURCE and slot 1 as Type.API, through the int
	/// value of the enum.
	/// </summary>
	private	List<TimeOut>				time_out_list_			= new List<TimeOut>(){
		new TimeOut(),//!< リソースタイム
		new TimeOut(),//!< APIタイム
	};
	
	private	bool							is_pop_up_;
	public bool								is_pop_up {
		get{ return is_pop_up_; }}
	private	bool							is_retry_;		//!<ポップアップのボタンでコールバックの関数に飛ばしたい…
	public bool								is_retry {
		get{ return is_retry_; }}
	
	[SerializeField]
	private PopupSystem						popup_system_;	//!< ポップアップシステム
	
	void Awake () { }
	// Use this for initialization
	void Start () {
		// Replaces the field default of 30 seconds with the 60-second constants before any
		// countdown can start.
		time_out_list_[(int)Type.RESOURCE].time_out_ = TIME_OUT_RESOURCE;
		time_out_list_[(int)Type.API].time_out_ = TIME_OUT_API;
	}
	void Update () {
		foreach( var item in time_out_list_ ) {
			item.Update();
		}
	}
	
	public bool isTimeOut( Type in_type = Type.RESOURCE ) {
		bool is_check = false;
		
		if( (int)in_type < time_out_list_.Count ) {
			is_check = time_out_list_[(int)in_type].is_time_out_;
		} else {
			Debug.Log( GetType().ToString() + ".countStart Type Error!! " + in_type );
		}
		return is_check;
	}
	public void countStart( Type in_type = Type.RESOURCE ) {
		if( (int)in_type < time_out_list_.Count ) {
			time_out_list_[(int)in_type].countStart();
		} else {
			Debug.Log( GetType().ToString() + ".countStart Type Error!! " + in_type );
		}
	}
	
	/// <summary>
	/// Only restores the countdown length. It does not rearm, stop or clear a running or expired
	/// countdown, so the new length takes effect at the next countStart.
	/// </summary>
	public void countReset( Type in_type = Type.RESOURCE ) {
		switch( in_type ) {
		case Type.RESOURCE:		time_out_list_[(int)Type.RESOURCE].time_out_ = TIME_OUT_RESOURCE;	break;
		case Type.API:			time_out_list_[(int)Type.API].time_out_ = TIME_OUT_API;			break;
		default:
			Debug.Log( GetType().ToString() + ".countReset Type Error!! " + in_type );
			break;
		}
	}

	//! ポップアップを開く
	public void OpenRetirePopup( string in_error_text ) {
		// The guard stops a second call from replacing an open popup. is_retry is cleared so that
		// an OK from an earlier popup is not read as a new retry request.
		if( !is_pop_up_ ) {
			is_pop_up_ = true;
			is_retry_ = false;
			
			var popup_param = new PopupParam();
			popup_param.popup_mode_			= PopupMode.Error;
			
			var game_system = GameSystem.instance;
			var popup_header = game_system.text_manager.GetTextData( "common_timeout" );
			var popup = game_system.text_manager.GetTextData( "common_retry" );
			// Falls back to built-in text when the text manager has no entry for the key.
			popup_param.header_fixed_text_	= ( popup_header == null ) ? "タイムアウト" : popup_header.text;
			popup_param.popup_fixed_text_	= ( popup == null ) ? "通信状況が悪いようです\nリトライをしますか？" : popup.text;
			popup_param.ok_button_text_key_ = "common_retry_button";
			popup_param.ok_call_back_		= this.OKPopup;
			popup_param.end_animation_call_back_ = this.ClosePopup;
			
			popup_system_.param_	= popup_param;
			popup_system_.OpenWindow();
		}
	}
	public void OKPopup() {
		popup_system_.Close();
		is_retry_ = true;
	}
	public void ClosePopup() {
		is_pop_up_ = false;
	}
}
