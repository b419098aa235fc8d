/*
 * Makes sure an MP4 movie exists in the local movie folder and plays it through MediaPlayerCtrl,
 * letting a tap stop it. load downloads the file when it is missing locally or when version data
 * says it needs loading, and a threaded writer then stores the bytes. play waits for the player to
 * open the file, plays it and reports completion through is_end. Screen sleep is turned off while
 * a movie plays.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;


public class MovieCtrl : MonoBehaviour {

	private bool is_load_ = false;
	private bool is_end_ = false;
	private bool is_move_ = false;


	private ThreadFileCtrl thread_file_ctrl_ = null;

	[SerializeField]
	private MediaPlayerCtrl media_player_ctrl_;
	[SerializeField]
	private Opening.TouchButton touch_button_;

	public string file_name { get { return file_name_; } }
	/// <summary>
	/// Set only by load; MoiveDelete uses it to find the file to remove.
	/// </summary>
	private string file_name_ = string.Empty;


	private string local_path_ = string.Empty;

	public bool is_load
	{
		get{
			return is_load_;
		}
	}


	public bool is_end
	{
		get{
			return is_end_;
		}
	}

	public bool is_move
	{
		get{
			return is_move_;
		}
	}


	public MediaPlayerCtrl media_player_ctrl {
		get {
			return media_player_ctrl_;
		}
	}

	void Awake() {

	}

	// Use this for initialization
	void Start () {

		if (thread_file_ctrl_ == null) {
			thread_file_ctrl_ = GameSystem.instance.thread_file_ctrl;
		}
		local_path_ = UtilityIO.getMoviePath();
	}
	
	IEnumerator MoiveCopy(string in_write_path ,string in_file_name ,byte[] in_bytes ) {

		is_move_ = false;

		// The write runs on ThreadFileCtrl; this coroutine polls its is_end once per frame and
		// only then sets is_move_.
		ThreadFile thread_file = thread_file_ctrl_.FileWriteBytes(in_write_path , in_file_name , in_bytes);
		while (true) {

			if (thread_file.is_end) {
				break;
			}

			yield return null;
		}

		yield return null;
		is_move_ = true;
	}

	private void loadMove(AssetsDataLoad.AssetsData data){
		
		if (data.bytes != null) {
			
			StartCoroutine(MoiveCopy(local_path_ ,data.name , data.bytes ) );
		}
	}

	IEnumerator loadCoroutine(string in_file_name) {
		
		is_load_ = false;

		GameSystem game_system = GameSystem.instance;

		string move_path = "movie/";
		string move_name = in_file_name + ".mp4";


		bool is_assets_load= false;

		// A download is needed if the file is missing locally or if VersionDataCtrl reports this
		// path and name as not loaded.
		if (!System.IO.File.Exists(local_path_ + move_name)) {
			is_assets_load = true;
		}

		VersionDataCtrl version_data_ctrl = game_system.version_data_ctrl;

		if (!version_data_ctrl.isLoad(move_path , move_name)) {

			is_assets_load = true;
		}


		if (is_assets_load) {

			List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>() {
				
				new AssetsDataLoad.AssetsData {path = move_path , name = move_name , is_file = false , is_platform = false , is_write = false ,
					callback = loadMove} 
				};

			foreach (AssetsDataLoad.AssetsData data in data_list) {

				StartCoroutine( game_system.assets_data_load.loadBinary(data) );
			}

			yield return null;

			// This waits for the download entries only, so is_load_ can become true while
			// loadMove's file write is still running; is_move reports that write.
			while(true) {

				bool is_end = true;

				foreach (AssetsDataLoad.AssetsData data in data_list) {
					if (!data.is_end) {
						is_end = false;
					}
				}

				if (is_end) {
					break;
				}

				yield return null;
			}
		}


		is_load_ = true;

		yield return null;
	}
	
	IEnumerator playCoroutine(string in_file_name) {

		is_end_ = false;

		GameSystem game_system = GameSystem.instance;
		game_system.SleepEnable(false);

		string file_path = local_path_ + in_file_name + ".mp4";

		media_player_ctrl_.m_strFileName = "file://" + file_path;;


		while (true) {

			// Waits for READY with no timeout. A file that fails to open ends playback; one that stays unopened blocks here forever.
			if (media_player_ctrl_.CurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR) {

				game_system.SleepEnable(true);
				is_end_ = true;
				yield break;
			}
			if (media_player_ctrl_.CurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY) {

				break;
			}
			yield return null;
		}

		media_player_ctrl_.Play();

		// The flag is cleared before the loop so that a tap from before playback started does not
		// stop the movie at once.
		touch_button_.is_push = false;
		while (true) {

			if (media_player_ctrl_.CurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED ||
			media_player_ctrl_.CurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.END  ||
			media_player_ctrl_.CurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR ) {

				break;
			}

			if( touch_button_.is_push ){
				media_player_ctrl_.Stop();
				break;
			}

			yield return null;
		}

		// Sleep is re-enabled on both exit paths, here and in the error branch above.
		game_system.SleepEnable(true);
		is_end_ = true;
		yield return null;
	}

	public void MoiveDelete() {
		
		if (file_name_ != string.Empty) {
			string file_path = local_path_ + file_name_ + ".mp4";
			// Removes the file from the most recent load call, then forgets the name, so a second
			// call deletes nothing.
			UtilityIO.Delete.File (file_path);
		}
		
		file_name_ = string.Empty;
	}
	
	public void load(string in_file_name) {
	
		file_name_ = in_file_name;
		StartCoroutine(loadCoroutine(in_file_name));
	}

	public void play(string in_file_name) {


		StartCoroutine(playCoroutine(in_file_name));
	}
}
