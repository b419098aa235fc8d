/*
 * Drives an adventure-style text scene in Unity. init spawns the message window, log view, menu,
 * skip and log buttons, choice panel and two speech balloons from the "Adventure" pool, and end
 * returns them to it. Script data for each scene is kept in message_data_ and filled by a loading
 * coroutine; the play, balloon and choice methods then look entries up by scene number and message
 * id. Each public operation starts its coroutine through a stored enumerator, so a repeated call
 * stops the previous run of the same kind. Progress is reported through shared flags, is_load_ for
 * loading and is_end_ for display operations, so they describe only the most recent operation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Most members dereference objects that init creates, so init must run first. is_skip, the
/// log-button paths and the choice methods check for null instead.
/// </summary>
public class MessageCtrl : MonoBehaviour {
	// メッセージデータ
	[SerializeField] List<MessageData>  message_data_      = new List<MessageData>();

	// バルーンプレハブ
	[SerializeField] GameObject    		prefab_balloon_l_ 	= null;
	[SerializeField] GameObject    		prefab_balloon_s_ 	= null;
	[SerializeField] GameObject    		prefab_menu_button_ = null;
	[SerializeField] GameObject    		prefab_message_		= null;
	[SerializeField] GameObject    		prefab_message_button_log_ 		= null;
	[SerializeField] GameObject    		prefab_message_button_skip_ 	= null;
	[SerializeField] GameObject    		prefab_message_log_	= null;
	[SerializeField] GameObject    		prefab_select_    	= null;

	// UI
	[SerializeField] GameObject			UITop_       		= null;
	[SerializeField] GameObject			UITopRight_       	= null;
	[SerializeField] GameObject			UITopLeft_       	= null;
	[SerializeField] GameObject			UICenter_       	= null;
	[SerializeField] GameObject			UIBottom_       	= null;
	[SerializeField] GameObject			UIBottomCenter_     = null;


	// キャラ
	[SerializeField] FigureCtrl			figure_ctrl_      	= null;

	// メッセージ
	MessageObj 					message_obj_ 	    = null;
	/// <summary>
	/// These component references are filled by init and set back to null by end.
	/// </summary>
	MessageButton				message_button_skip_= null;
	MessageButton				message_button_log_ = null;
	MessageLog					message_log_ 	    = null;
	QuestMenu   				menu_button_ 		= null;

	// バルーン
	BalloonObj	    			balloon_obj_ 		= null;
	/// <summary>
	/// Both balloon instances are created by init. balloon_obj_ points at whichever one balloonType
	/// last chose.
	/// </summary>
	BalloonObj	    			balloon_l_obj_ 		= null;
	BalloonObj	    			balloon_s_obj_ 		= null;

	// 選択肢
	MessageSelect	    		message_select_		= null;

	// コルーチン
	private IEnumerator			downloadEnumerator_ = null;
	private IEnumerator			loadEnumerator_ 	= null;

	/// <summary>
	/// The CSV loaders keep their own handles, so a CSV load can run alongside a plain load. Both
	/// still write the same is_load_ flag.
	/// </summary>
	private IEnumerator			downloadCsvEnumerator_ 	= null;
	private IEnumerator			loadCsvEnumerator_ 	= null;

	/// <summary>
	/// Each handle holds the running coroutine of one kind of operation. Its public starter stops
	/// the stored coroutine before replacing it.
	/// </summary>
	private IEnumerator			playEnumerator_ 	= null;
	private IEnumerator			closeEnumerator_ 	= null;
	private IEnumerator			openEnumerator_ 	= null;
	
	/// <summary>
	/// Balloon coroutines act on the BalloonObj that balloon_obj_ held when they were started. A
	/// later balloonType call does not redirect them.
	/// </summary>
	private IEnumerator			balloonPlayEnumerator_ 	= null;
	private IEnumerator			balloonCloseEnumerator_ 	= null;
	private IEnumerator			balloonOpenEnumerator_ 	= null;

	// 管理
	bool 						is_load_			= false;
	/// <summary>
	/// Every display coroutine and end write is_end_. resetMessage, resetBalloon, endMessage and
	/// endBalloon set it false and then true within one call, so it reads true as soon as they
	/// return.
	/// </summary>
	bool 						is_end_				= false;
	/// <summary>
	/// is_init_ turns true only after init has assigned every spawned object.
	/// </summary>
	bool 						is_init_			= false;


	//---------------------------------------------------------------
	// メニューボタン
	//---------------------------------------------------------------
	public QuestMenu menu_button
	{
		get {
			return menu_button_;
		}
	}


	//---------------------------------------------------------------
	// スキップボタン
	//---------------------------------------------------------------
	public MessageButton message_button_skip
	{
		get {
			return message_button_skip_;
		}
	}


	//---------------------------------------------------------------
	// ログボタン
	//---------------------------------------------------------------
	public MessageButton message_button_log
	{
		get {
			return message_button_log_;
		}
	}


	//---------------------------------------------------------------
	// 事前読み込みチェック
	//---------------------------------------------------------------
	public bool is_load
	{
		get {
			return is_load_;
		}
	}


	//---------------------------------------------------------------
	// 終了チェック
	//---------------------------------------------------------------
	public bool is_end
	{
		get {
			return is_end_;
		}
	}


	//---------------------------------------------------------------
	// 初期化チェック
	//---------------------------------------------------------------
	public bool is_init
	{
		get {
			return is_init_;
		}
	}


	//---------------------------------------------------------------
	// スキップチェック
	//---------------------------------------------------------------
	public bool is_skip
	{
		// Reads through to the skip button. With no button (before init or after end) it reports
		// false, and the setter drops writes.
		get {
			bool res = false;

			if(message_button_skip_ != null){
				res = message_button_skip_.is_skip;
			}

			return res;
		}
		set {
			if(message_button_skip_ != null){
				message_button_skip_.is_skip = value;
			}
		}
	}


	//---------------------------------------------------------------
	// オートチェック
	//---------------------------------------------------------------
	public bool is_auto
	{
		// Unlike is_skip there is no null check here, so this needs message_obj_ from init.
		get {
			bool res = false;

			res = message_obj_.is_auto;

			return res;
		}
		set {
			message_obj_.is_auto = value;
		}
	}

	
	//---------------------------------------------------------------
	// UI上
	//---------------------------------------------------------------
	public GameObject UITop
	{
		get {
			return UITop_;
		}
		set {
			UITop_ = value;
		}
	}


	//---------------------------------------------------------------
	// UI右上
	//---------------------------------------------------------------
	public GameObject UITopRight
	{
		get {
			return UITopRight_;
		}
		set {
			UITopRight_ = value;
		}
	}


	//---------------------------------------------------------------
	// UI左上
	//---------------------------------------------------------------
	public GameObject UITopLeft
	{
		get {
			return UITopLeft_;
		}
		set {
			UITopLeft_ = value;
		}
	}


	//---------------------------------------------------------------
	// UI中央
	//---------------------------------------------------------------
	public GameObject UICenter
	{
		get {
			return UICenter_;
		}
		set {
			UICenter_ = value;
		}
	}


	//---------------------------------------------------------------
	// UI下
	//---------------------------------------------------------------
	public GameObject UIBottom
	{
		get {
			return UIBottom_;
		}
		set {
			UIBottom_ = value;
		}
	}


	//---------------------------------------------------------------
	// UI下中央
	//---------------------------------------------------------------
	public GameObject UIBottomCenter
	{
		get {
			return UIBottomCenter_;
		}
		set {
			UIBottomCenter_ = value;
		}
	}


	//---------------------------------------------------------------
	// キャラ
	//---------------------------------------------------------------
	public FigureCtrl figure_ctrl
	{
		get {
			return figure_ctrl_;
		}
		set {
			figure_ctrl_ = value;
		}
	}


	//---------------------------------------------------------------
	// メッセージ
	//---------------------------------------------------------------
	public MessageObj message_obj
	{
		get {
			return message_obj_;
		}
	}

	

	// Use this for initialization
	void Start () {
	    
	}

	

	//---------------------------------------------------------------
	// ダウンロード
	//---------------------------------------------------------------
	private IEnumerator downloadCoroutine(int in_scene_no, string in_file_path, string in_file_name){
		// The flag is cleared before the request so that a poller cannot see the previous load's
		// true while this one is pending.
		is_load_ = false;
		message_data_[in_scene_no].download(in_file_path, in_file_name);
		// Polls once per frame until this scene's MessageData reports that it has loaded, then
		// raises is_load_.
		while(true){
			if(message_data_[in_scene_no].is_load == true){
				break;
			}
			yield return null;
		}
		is_load_ = true;
		yield return null;
	}


	//---------------------------------------------------------------
	// ロード
	//---------------------------------------------------------------
	private IEnumerator loadCoroutine(int in_scene_no, string in_file_path, string in_file_name){
		// Same flow as downloadCoroutine, but asks MessageData to load instead of download.
		is_load_ = false;
		message_data_[in_scene_no].load(in_file_path, in_file_name);
		while(true){
			if(message_data_[in_scene_no].is_load == true){
				break;
			}
			yield return null;
		}
		is_load_ = true;
		yield return null;
	}


	//---------------------------------------------------------------
	// CSVダウンロード
	//---------------------------------------------------------------
	private IEnumerator downloadCsvCoroutine(int in_scene_no, string in_file_path, string in_file_name){
		// Same flow as downloadCoroutine, using the CSV download path.
		is_load_ = false;
		message_data_[in_scene_no].downloadCsv(in_file_path, in_file_name);
		while(true){
			if(message_data_[in_scene_no].is_load == true){
				break;
			}
			yield return null;
		}
		is_load_ = true;
		yield return null;
	}


	//---------------------------------------------------------------
	// CSVロード
	//---------------------------------------------------------------
	private IEnumerator loadCsvCoroutine(int in_scene_no, string in_file_path, string in_file_name){
		// Same flow as downloadCoroutine, using the CSV load path.
		is_load_ = false;
		message_data_[in_scene_no].loadCsv(in_file_path, in_file_name);
		while(true){
			if(message_data_[in_scene_no].is_load == true){
				break;
			}
			yield return null;
		}
		is_load_ = true;
		yield return null;
	}


	//---------------------------------------------------------------
	// 再生
	//---------------------------------------------------------------
	private IEnumerator playCoroutine(int in_scene_no, int in_message_id, bool is_mouth){
		// Cleared so that is_end reports false while the line is shown and while the voice fades
		// afterwards.
		is_end_ = false;

		// One Param feeds the name plate, the text, the log entry and the voice, so all four come
		// from the same script line.
		MessageData.Param param = message_data_[in_scene_no].param[in_message_id];
		message_obj_.setNamePlate(param.name_, param.plate_);
		message_obj_.setMessage(param.message_);
		message_obj_.play(message_button_skip_);
		message_log_.addMessage(param);

		// The earlier voice is stopped before this line's voice starts, so two lines never play
		// voices over each other.
		SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
		sound_ctrl.StopVoice(); //前ぼいすをストップ
		sound_ctrl.PlayVoice(param.voice_,false);
		
		while(true){
			
			// Once the text has fully appeared but before the message is dismissed, every figure's
			// mouth is stopped. This repeats each frame until is_end, and only when is_mouth is
			// true.
			if(is_mouth == true && message_obj_.is_message_end == true){
				if(figure_ctrl_ != null){
					foreach (FigureModel figure_model in figure_ctrl_.figure_model_list){
						figure_model.endMouth();
					}
				}
			}
			// The end check comes before the log check, so on the frame where message_obj_ reports
			// is_end the loop exits without reading the log flag.
			if(message_obj_.is_end == true){
				break;
			}
			
			// A log press consumes the flag, pauses the text and opens the log. MessageCallLogEnd
			// is passed as the callback that unpauses the text afterwards.
			if(message_button_log_ != null && message_button_log_.is_log == true){
				message_button_log_.is_log = false;
				message_obj_.is_pause = true;
				message_log_.play(MessageCallLogEnd);
			}
			
			yield return null;
		}

		{		
			// After the message finishes, the voice is faded with the value 10.0. The coroutine
			// waits until the sound control reports the fade done before it sets is_end_.
			sound_ctrl = GameSystem.instance.sound_ctrl;
			sound_ctrl.FadeVoice(10.0f);
			while(true){
				if(sound_ctrl.is_fade_voice == true){
					break;
				}
				yield return null;
			}
		}
		is_end_ = true;
		yield return null;
	}


	//---------------------------------------------------------------
	// 開く
	//---------------------------------------------------------------
	private IEnumerator openCoroutine(){
		// open, close and play share is_end_, so when they overlap, is_end shows whichever
		// coroutine wrote the flag last.
		is_end_ = false;

		message_obj_.open();
		while(true){
			if(message_obj_.is_end == true){
				break;
			}
			yield return null;
		}

		is_end_ = true;
	}


	//---------------------------------------------------------------
	// 閉じる
	//---------------------------------------------------------------
	private IEnumerator closeCoroutine(){
		// Mirrors openCoroutine: it closes the window and waits for message_obj_ to report is_end.
		is_end_ = false;

		message_obj_.close();
		while(true){
			if(message_obj_.is_end == true){
				break;
			}
			yield return null;
		}

		is_end_ = true;
	}


	//---------------------------------------------------------------
	// メッセージ取得
	//---------------------------------------------------------------
	private string getMessage (int in_scene_no, int in_balloon_id, int in_message_id) {
		string message = string.Empty;
		return message;
	}


	//---------------------------------------------------------------
	// バルーン再生
	//---------------------------------------------------------------
	private IEnumerator balloonPlayCoroutine(BalloonObj in_balloon_obj, int in_scene_no, int in_balloon_id, int in_message_id, int in_auto, float in_wait){
		// Plays one line in the balloon captured at start, in place of the message window.
		is_end_ = false;

		string message = string.Empty;
		message = getMessage (in_scene_no, in_balloon_id, in_message_id);
		
		in_balloon_obj.setMessage(message);
		// Only the value 1 turns auto mode on. Values such as 0, 2 or -1 all leave it off.
		in_balloon_obj.is_auto = in_auto == 1 ? true : false;
		in_balloon_obj.wait = in_wait;
		in_balloon_obj.play(message_button_skip_);
		// The log entry is taken from message_data_ for this scene and message id.
		message_log_.addMessage(message_data_[in_scene_no].param[in_message_id]);
		while(true){
			if(in_balloon_obj.is_end == true){
				break;
			}
			
			// Log handling mirrors playCoroutine but resumes through BalloonCallLogEnd. That
			// callback unpauses balloon_obj_, which is the same balloon passed here when the
			// coroutine is started by balloonPlay.
			if(message_button_log_ != null && message_button_log_.is_log == true){
				message_button_log_.is_log = false;
				in_balloon_obj.is_pause = true;
				message_log_.play(BalloonCallLogEnd);
			}
			
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}


	//---------------------------------------------------------------
	// バルーン開く
	//---------------------------------------------------------------
	private IEnumerator balloonOpenCoroutine(BalloonObj in_balloon_obj, int in_scene_no, int in_balloon_id, int in_type, int in_flip, int in_message_id){
		is_end_ = false;

		// A negative message id skips the sizing step, so in_type reaches open unchanged.
		if (in_message_id >= 0) {
			string message = string.Empty;
			message = getMessage (in_scene_no, in_balloon_id, in_message_id);
		
			string message_text = string.Empty;
			message_text = in_balloon_obj.FillText (message_text, message, 0, true);

			// Width is the longest line, in characters, of the string that FillText returns, split
			// on newlines.
			string[] line_text = message_text.Split ('\n');
			int magic_length = 0;
			foreach (string text in line_text) {
				if (text.Length > magic_length) {
					magic_length = text.Length;
				}
			}
		
			// in_type picks a band (10 or less, 11 to 20, above 20) and the longest line picks a
			// size. Up to 7 characters gives 3, 13 or 23; up to 10 gives 2, 12 or 22; anything
			// longer gives 1, 11 or 21. Example: a longest line of 9 with in_type 15 becomes 12.
			if (magic_length <= 7) {
				in_type = in_type <= 20 ? (in_type <= 10 ? 3 : 13) : 23;
			} else if (magic_length <= 10) {
				in_type = in_type <= 20 ? (in_type <= 10 ? 2 : 12) : 22;
			} else if (magic_length <= 14) {
				in_type = in_type <= 20 ? (in_type <= 10 ? 1 : 11) : 21;
			} else {
				in_type = in_type <= 20 ? (in_type <= 10 ? 1 : 11) : 21;
			}
		}
		
		// The balloon opens with the adjusted type and the flip value, and the coroutine waits
		// until it reports is_end.
		in_balloon_obj.open(in_type, in_flip);
		while(true){
			if(in_balloon_obj.is_end == true){
				break;
			}
			yield return null;
		}

		is_end_ = true;
	}


	//---------------------------------------------------------------
	// バルーン閉じる
	//---------------------------------------------------------------
	private IEnumerator balloonCloseCoroutine(BalloonObj in_balloon_obj){
		// Closes the balloon captured when balloonClose was called. is_end_ turns true once that
		// balloon reports is_end.
		is_end_ = false;

		in_balloon_obj.close();
		while(true){
			if(in_balloon_obj.is_end == true){
				break;
			}
			yield return null;
		}

		is_end_ = true;
	}


	//---------------------------------------------------------------
	// ログ終了チェック
	//---------------------------------------------------------------
	public void MessageCallLogEnd()
	{
		// Callback for the log view opened during playCoroutine. It resumes the text that was
		// paused when the log opened.
		message_obj_.is_pause = false;
	}


	//---------------------------------------------------------------
	// ログ終了チェック
	//---------------------------------------------------------------
	public void BalloonCallLogEnd()
	{
		// Callback for the log view opened during a balloon line. It resumes the current balloon.
		balloon_obj_.is_pause = false;
	}


	//---------------------------------------------------------------
	// ダウンロード
	//---------------------------------------------------------------
	public void download(int in_scene_no, string in_file_path, string in_file_name){
		// Stops only the waiting coroutine of an earlier download call. After that, is_load_
		// follows the latest request.
		if(downloadEnumerator_ != null){
			StopCoroutine(downloadEnumerator_);
			downloadEnumerator_ = null;
		}
		
		downloadEnumerator_ = downloadCoroutine(in_scene_no, in_file_path, in_file_name);
		StartCoroutine(downloadEnumerator_);
	}


	//---------------------------------------------------------------
	// ロード
	//---------------------------------------------------------------
	public void load(int in_scene_no, string in_file_path, string in_file_name){
		// Same restart pattern as download, applied to the load coroutine.
		if(loadEnumerator_ != null){
			StopCoroutine(loadEnumerator_);
			loadEnumerator_ = null;
		}
		
		loadEnumerator_ = loadCoroutine(in_scene_no, in_file_path, in_file_name);
		StartCoroutine(loadEnumerator_);
	}


	//---------------------------------------------------------------
	// CSVダウンロード
	//---------------------------------------------------------------
	public void downloadCsv(int in_scene_no, string in_file_path, string in_file_name){
		// Same restart pattern, with its own handle for CSV downloads.
		if(downloadCsvEnumerator_ != null){
			StopCoroutine(downloadCsvEnumerator_);
			downloadCsvEnumerator_ = null;
		}
		
		downloadCsvEnumerator_ = downloadCsvCoroutine(in_scene_no, in_file_path, in_file_name);
		StartCoroutine(downloadCsvEnumerator_);
	}


	//---------------------------------------------------------------
	// CSVロード
	//---------------------------------------------------------------
	public void loadCsv(int in_scene_no, string in_file_path, string in_file_name){
		// Same restart pattern, with its own handle for CSV loads.
		if(loadCsvEnumerator_ != null){
			StopCoroutine(loadCsvEnumerator_);
			loadCsvEnumerator_ = null;
		}
		
		loadCsvEnumerator_ = loadCsvCoroutine(in_scene_no, in_file_path, in_file_name);
		StartCoroutine(loadCsvEnumerator_);
	}


	//---------------------------------------------------------------
	// 再生
	//---------------------------------------------------------------
	public void play(int in_scene_no, int in_message_id, bool is_mouth){
		// A play coroutine that is already running is stopped before the new one starts.
		if(playEnumerator_ != null){
			StopCoroutine(playEnumerator_);
			playEnumerator_ = null;
		}
		
		playEnumerator_ = playCoroutine(in_scene_no, in_message_id, is_mouth);
		StartCoroutine(playEnumerator_);
		
	}
	
	
	//---------------------------------------------------------------
	// 閉じる
	//---------------------------------------------------------------
	public void close(int in_scene_no){
		// Restarts the close coroutine. is_end follows it until message_obj_ reports is_end.
		if(closeEnumerator_ != null){
			StopCoroutine(closeEnumerator_);
			closeEnumerator_ = null;
		}
		
		closeEnumerator_ = closeCoroutine();
		StartCoroutine(closeEnumerator_);
	}

	
	//---------------------------------------------------------------
	// 開く
	//---------------------------------------------------------------
	public void open(int in_scene_no){
		// Restarts the open coroutine, which is tracked through the same is_end_ flag as close and
		// play.
		if(openEnumerator_ != null){
			StopCoroutine(openEnumerator_);
			openEnumerator_ = null;
		}
		
		openEnumerator_ = openCoroutine();
		StartCoroutine(openEnumerator_);
	}


	//---------------------------------------------------------------
	// バルーンタイプを変更
	//---------------------------------------------------------------
	public void balloonType(int in_scene_no, int in_type){
		// 0 selects the large balloon and any other value the small one. Later balloon calls act
		// on this choice.
		if(in_type == 0){
			balloon_obj_ = balloon_l_obj_;
		}else{
			balloon_obj_ = balloon_s_obj_;
		}
	}


	//---------------------------------------------------------------
	// バルーン再生
	//---------------------------------------------------------------
	public void balloonPlay(int in_scene_no, int in_balloon_id, int in_message_id, int in_auto, float in_wait){
		if(balloonPlayEnumerator_ != null){
			StopCoroutine(balloonPlayEnumerator_);
			balloonPlayEnumerator_ = null;
		}
		
		// balloon_obj_ is captured now, so balloonType or resetBalloon must have set it before
		// this call.
		balloonPlayEnumerator_ = balloonPlayCoroutine(balloon_obj_ , in_scene_no, in_balloon_id, in_message_id, in_auto, in_wait);
		StartCoroutine(balloonPlayEnumerator_);
	}
	
	
	//---------------------------------------------------------------
	// バルーン閉じる
	//---------------------------------------------------------------
	public void balloonClose(int in_scene_no){
		if(balloonCloseEnumerator_ != null){
			StopCoroutine(balloonCloseEnumerator_);
			balloonCloseEnumerator_ = null;
		}
		
		balloonCloseEnumerator_ = balloonCloseCoroutine(balloon_obj_);
		StartCoroutine(balloonCloseEnumerator_);
	}

	
	//---------------------------------------------------------------
	// バルーン開く
	//---------------------------------------------------------------
	public void balloonOpen(int in_scene_no, int in_balloon_id, int in_type, int in_flip, int in_message_id){
		if(balloonOpenEnumerator_ != null){
			StopCoroutine(balloonOpenEnumerator_);
			balloonOpenEnumerator_ = null;
		}
		
		balloonOpenEnumerator_ = balloonOpenCoroutine(balloon_obj_, in_scene_no, in_balloon_id, in_type, in_flip, in_message_id);
		StartCoroutine(balloonOpenEnumerator_);
	}
	
	
	//---------------------------------------------------------------
	// バルーン位置を変更
	//---------------------------------------------------------------
	public void balloonPos(int in_scene_no, int in_balloon_id, Vector3 in_pos){
		// Position and rotation apply at once to the current balloon, without a coroutine, and do
		// not touch is_end_.
		balloon_obj_.setPos(in_pos);
	}
	
	
	//---------------------------------------------------------------
	// バルーン角度を変更
	//---------------------------------------------------------------
	public void balloonRot(int in_scene_no, int in_balloon_id, Vector3 in_rot){
		balloon_obj_.setRot(in_rot);
	}


	//---------------------------------------------------------------
	// バルーン再生終了
	//---------------------------------------------------------------
	public void balloonEnd(int in_scene_no){
		// The null check makes this do nothing before a balloon type is chosen or after reset or
		// end.
		if(balloon_obj_ != null){
			balloon_obj_.end();
		}
	}


	//---------------------------------------------------------------
	// メッセージリセット
	//---------------------------------------------------------------
	public void resetMessage(int in_scene_no){
		is_end_ = false;

		// Rewinds the window and re-arms the buttons for a new block: skip is turned off but left
		// clickable, and the log button is enabled if present.
		message_obj_.reset();
		message_button_skip_.is_skip   = false;
		message_button_skip_.is_active = true;
		if (message_button_log_ != null) {
			message_button_log_.is_active = true;
 		}
		is_end_ = true;
	}


	//---------------------------------------------------------------
	// バルーンリセット
	//---------------------------------------------------------------
	public void resetBalloon(int in_scene_no, int in_type){
		is_end_ = false;

		// The type is chosen before reset, so resetBalloon also serves to set balloon_obj_ for the
		// other balloon calls.
		balloonType(in_scene_no, in_type);
		balloon_obj_.reset();
		message_button_skip_.is_skip   = false;
		message_button_skip_.is_active = true;
		if (message_button_log_ != null) {
			message_button_log_.is_active = true;
 		}
		is_end_ = true;
	}


	//---------------------------------------------------------------
	// メッセージ再生終了
	//---------------------------------------------------------------
	public void endMessage(int in_scene_no){
		is_end_ = false;

		// Disables the buttons at the end of a block without hiding their objects. UIclose is what
		// hides them.
		message_button_skip_.is_active = false;
		if (message_button_log_ != null) {
			message_button_log_.is_active = false;
 		}
		is_end_ = true;
	}


	//---------------------------------------------------------------
	// バルーン再生終了
	//---------------------------------------------------------------
	public void endBalloon(int in_scene_no){
		is_end_ = false;
		
		// Unlike endMessage, this also ends the current balloon, so a balloon type must be
		// selected.
		balloon_obj_.end();
		message_button_skip_.is_active = false;
		if (message_button_log_ != null) {
			message_button_log_.is_active = false;
 		}
		is_end_ = true;
	}


	//---------------------------------------------------------------
	// リセット初期状態に戻す
	//---------------------------------------------------------------
	public void reset(int in_scene_no){
		// Clears the balloon selection, so balloonType or resetBalloon must run again before
		// balloon calls. Skip is turned off, both buttons are disabled, and is_end_ is left
		// unchanged.
		if(balloon_obj_ != null){
			balloon_obj_.end();
			balloon_obj_ = null;
		}
		message_button_skip_.is_skip   = false;
		message_button_skip_.is_active = false;
		if (message_button_log_ != null) {
			message_button_log_.is_active = false;
 		}
	}


	//---------------------------------------------------------------
	// 選択肢実行
	//---------------------------------------------------------------
	public void select_init(int in_scene_no, int in_select_num){
		// Each choice method checks message_select_ and only writes a debug log when it is
		// missing, so calls before init or after end have no other effect.
		if(message_select_ != null){
			message_select_.init(in_scene_no, in_select_num);
		}else{
			Debug.Log("++++ message_select_ NULL ERROR!! ++++");
		}
	}


	//---------------------------------------------------------------
	// 選択肢実行
	//---------------------------------------------------------------
	public void set_select(int in_scene_no, int in_select_id, int in_message_id){
		if(message_select_ != null){
			// The option text is looked up in the scene data by message id, and that id is passed
			// along with the text.
			MessageData.Param param = message_data_[in_scene_no].param[in_message_id];
			message_select_.setMessage(in_select_id, param.message_, in_message_id);
		}else{
			Debug.Log("++++ message_select_ NULL ERROR!! ++++");
		}
	}


	//---------------------------------------------------------------
	// 選択肢実行
	//---------------------------------------------------------------
	public void show_select(int in_scene_no){
		if(message_select_ != null){
			message_select_.open(in_scene_no);
		}else{
			Debug.Log("++++ message_select_ NULL ERROR!! ++++");
		}
	}


	//---------------------------------------------------------------
	// 選択肢実行
	//---------------------------------------------------------------
	public bool wait_select(int in_scene_no){
		bool res = false;
		if(message_select_ != null){
			// false until the selector reports a choice, and always false when there is no
			// selector.
			res = message_select_.is_select(in_scene_no);
		}else{
			Debug.Log("++++ message_select_ NULL ERROR!! ++++");
		}
		return res;
	}


	//---------------------------------------------------------------
	// 選択肢実行
	//---------------------------------------------------------------
	public int get_select(int in_scene_no){
		// -1 means there is no selector. Otherwise the chosen option is also written to the log
		// through addSelect, so each call adds another log entry.
		int res = -1;
		if(message_select_ != null){
			res = message_select_.select_id;
			message_log_.addSelect(message_data_[in_scene_no].param[message_select_.select_message_id]);
		}else{
			Debug.Log("++++ message_select_ NULL ERROR!! ++++");
		}
		return res;
	}


	//---------------------------------------------------------------
	// 選択肢実行
	//---------------------------------------------------------------
	public void select_end(int in_scene_no){
		if(message_select_ != null){
			message_select_.end(in_scene_no);
		}else{
			Debug.Log("++++ message_select_ NULL ERROR!! ++++");
		}
	}


	//---------------------------------------------------------------
	// メッセージパラメータ取得
	//---------------------------------------------------------------
	public MessageData.Param get_message_param(int in_scene_no, int in_message_id){
		// Direct lookup into the scene data, so loading for that scene should already have
		// finished.
		return message_data_[in_scene_no].param[in_message_id];
	}


	//---------------------------------------------------------------
	// 初期化
	//---------------------------------------------------------------
	public void init(int in_scene_no, string in_layer, int in_type, bool in_log){
		// Every piece is spawned from the "Adventure" pool with no parent and then reparented
		// under an anchor object. The anchors must be assigned before this runs.
		is_init_ = false;

		// プレハブから生成
		GameSystem game_system = GameSystem.instance;
		
		// メッセージ選択肢
		{
			// Local scale is reset to one after reparenting, so the piece takes the anchor's
			// scale.
			GameObject go = game_system.pool_system.Spawn("Adventure", prefab_select_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
	    	go.transform.parent = UITop_.transform;
	    	go.transform.localPosition = new Vector3(0.0f, -400.0f, 0.0f);
	    	go.transform.localScale = Vector3.one;
			message_select_ = go.GetComponent<MessageSelect>();
		}
		
		
		// メニュー
		{
			GameObject go = game_system.pool_system.Spawn("Adventure", prefab_menu_button_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
	    	go.transform.parent = UITopRight_.transform;
	    	go.transform.localPosition = new Vector3(-80.0f, -50.0f, 0.0f);
	    	go.transform.localScale = Vector3.one;
			menu_button_ = go.GetComponent<QuestMenu>();
	    	// The menu's popups are anchored to the centre panel at depth 100.
	    	menu_button_.popup_anchor = UICenter_.transform;
	    	menu_button_.popup_depth = 100;
			// Applies the layer named by in_layer to the whole spawned hierarchy.
			Utility.SetLayerAll(go.transform, LayerMask.NameToLayer(in_layer));
		}
		
		
		// ログボタン
		GameObject go_message_button_log;
		// The log button exists only when in_log is true. Otherwise message_button_log_ is not
		// assigned here, and the null checks elsewhere cover its absence.
		if(in_log == true){
			go_message_button_log = game_system.pool_system.Spawn("Adventure", prefab_message_button_log_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
			go_message_button_log.transform.parent = UITopRight_.transform;
			go_message_button_log.transform.localPosition = new Vector3(-200.0f, -50.0f, 0.0f);
	    	go_message_button_log.transform.localScale = Vector3.one;
			Utility.SetLayerAll(go_message_button_log.transform, LayerMask.NameToLayer(in_layer));
			message_button_log_ = go_message_button_log.GetComponent<MessageButton>();
			go_message_button_log.SetActive(false);

		}
		
		
		// スキップボタン
		GameObject go_message_button_skip = game_system.pool_system.Spawn("Adventure", prefab_message_button_skip_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
		// Skip button placement by in_type: 0 puts it below the menu at (-80,-120); 1 uses
		// (-200,-50), the slot the log button takes; any other value moves it to the top-left at
		// (80,-50).
		if(in_type == 0){
			go_message_button_skip.transform.parent = UITopRight_.transform;
			go_message_button_skip.transform.localPosition = new Vector3(-80.0f, -120.0f, 0.0f);
	   	}else if(in_type == 1){
			go_message_button_skip.transform.parent = UITopRight_.transform;
			go_message_button_skip.transform.localPosition = new Vector3(-200.0f, -50.0f, 0.0f);
		}else{
			go_message_button_skip.transform.parent = UITopLeft_.transform;
			go_message_button_skip.transform.localPosition = new Vector3(80.0f, -50.0f, 0.0f);
		}
    	go_message_button_skip.transform.localScale = Vector3.one;
		Utility.SetLayerAll(go_message_button_skip.transform, LayerMask.NameToLayer(in_layer));
		message_button_skip_ = go_message_button_skip.GetComponent<MessageButton>();
		// The buttons start hidden, and UIopen shows them.
		go_message_button_skip.SetActive(false);
		
		
		// テキスト表示
		GameObject go_message = game_system.pool_system.Spawn("Adventure", prefab_message_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
    	go_message.transform.parent = UIBottomCenter_.transform;
    	go_message.transform.localPosition = Vector3.zero;
    	go_message.transform.localScale = Vector3.one;
		// The message window goes at the bottom-centre anchor. play and open drive it later.
		message_obj_ = go_message.GetComponent<MessageObj>();
		
		
		// ログ表示
		GameObject go_log = game_system.pool_system.Spawn("Adventure", prefab_message_log_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
    	go_log.transform.parent = UICenter_.transform;
    	go_log.transform.localPosition = Vector3.zero;
    	go_log.transform.localScale = Vector3.one;
		message_log_ = go_log.GetComponent<MessageLog>();
		
		
		// バルーン大表示
		GameObject go_balloon_l = game_system.pool_system.Spawn("Adventure", prefab_balloon_l_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
    	go_balloon_l.transform.parent = UICenter_.transform;
    	go_balloon_l.transform.localPosition = Vector3.zero;
    	go_balloon_l.transform.localScale = Vector3.one;
		// Both balloons are spawned here and stay spawned; balloonType only switches which one is
		// used.
		balloon_l_obj_ = go_balloon_l.GetComponent<BalloonObj>();
		
		
		// バルーン小表示
		GameObject go_balloon_s = game_system.pool_system.Spawn("Adventure", prefab_balloon_s_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
    	go_balloon_s.transform.parent = UICenter_.transform;
    	go_balloon_s.transform.localPosition = Vector3.zero;
    	go_balloon_s.transform.localScale = Vector3.one;
		balloon_s_obj_ = go_balloon_s.GetComponent<BalloonObj>();
		
		is_init_ = true;
		// Set through the property, which depends on message_button_skip_ having been assigned
		// above.
		is_skip = false;
	}


	//---------------------------------------------------------------
	// 終了
	//---------------------------------------------------------------
	public void end(int in_scene_no){
		// Stops the stored coroutines, then ends, despawns and deactivates each spawned object and
		// sets its field to null, so a later init starts from empty references.
		is_end_ = false;

		if(downloadEnumerator_ != null){
			StopCoroutine(downloadEnumerator_);
			downloadEnumerator_ = null;
		}
		if(loadEnumerator_ != null){
			StopCoroutine(loadEnumerator_);
			loadEnumerator_ = null;
		}
		
		if(playEnumerator_ != null){
			StopCoroutine(playEnumerator_);
			playEnumerator_ = null;
		}
		if(closeEnumerator_ != null){
			StopCoroutine(closeEnumerator_);
			closeEnumerator_ = null;
		}
		if(openEnumerator_ != null){
			StopCoroutine(openEnumerator_);
			openEnumerator_ = null;
		}
		
		if(balloonPlayEnumerator_ != null){
			StopCoroutine(balloonPlayEnumerator_);
			balloonPlayEnumerator_ = null;
		}
		if(balloonCloseEnumerator_ != null){
			StopCoroutine(balloonCloseEnumerator_);
			balloonCloseEnumerator_ = null;
		}
		if(balloonOpenEnumerator_ != null){
			StopCoroutine(balloonOpenEnumerator_);
			balloonOpenEnumerator_ = null;
		}
		
		if(message_select_ != null){
			GameSystem.instance.pool_system.Despawn("Adventure", message_select_.transform, 0.0f);
			message_select_.gameObject.SetActive(false);
			message_select_ = null;
		}
		
		if(menu_button_ != null){
			GameSystem.instance.pool_system.Despawn("Adventure", menu_button_.transform, 0.0f);
			menu_button_.gameObject.SetActive(false);
			menu_button_ = null;
		}
		
		if(message_obj_ != null){
			message_obj_.end();
			GameSystem.instance.pool_system.Despawn("Adventure", message_obj_.transform, 0.0f);
			message_obj_.gameObject.SetActive(false);
			message_obj_ = null;
		}
		
		if(message_button_log_ != null){
			message_button_log_.end();
			GameSystem.instance.pool_system.Despawn("Adventure", message_button_log_.transform, 0.0f);
			message_button_log_.is_active = false;
			message_button_log_.gameObject.SetActive(false);
			message_button_log_ = null;
		}
		
		if(message_button_skip_ != null){
			message_button_skip_.end();
			GameSystem.instance.pool_system.Despawn("Adventure", message_button_skip_.transform, 0.0f);
			message_button_skip_.is_active = false;
			message_button_skip_.gameObject.SetActive(false);
			message_button_skip_ = null;
		}
		
		if(message_log_ != null){
			message_log_.end();
			GameSystem.instance.pool_system.Despawn("Adventure", message_log_.transform, 0.0f);
			message_log_.gameObject.SetActive(false);
			message_log_ = null;
		}
		
		// balloon_obj_ only points at one of the two pooled balloons, so here it is ended and
		// cleared but not despawned. The balloons are returned to the pool just below.
		if(balloon_obj_ != null){
			balloon_obj_.end();
			balloon_obj_ = null;
		}
		
		if(balloon_l_obj_ != null){
			balloon_l_obj_.end();
			GameSystem.instance.pool_system.Despawn("Adventure", balloon_l_obj_.transform, 0.0f);
			balloon_l_obj_.gameObject.SetActive(false);
			balloon_l_obj_ = null;
		}
		
		if(balloon_s_obj_ != null){
			balloon_s_obj_.end();
			GameSystem.instance.pool_system.Despawn("Adventure", balloon_s_obj_.transform, 0.0f);
			balloon_s_obj_.gameObject.SetActive(false);
			balloon_s_obj_ = null;
		}
		
		is_end_ = true;
	}
	
	
	//---------------------------------------------------------------
	// UI表示
	//---------------------------------------------------------------
	public void UIopen(QuestMenu.ScenType in_type){
		// Shows the menu for the given scene type and reveals the buttons that init left hidden.
		// This needs init to have run.
		menu_button_.Open(in_type);
		if(message_button_log_ != null){
			message_button_log_.gameObject.SetActive(true);
		}
		message_button_skip_.gameObject.SetActive(true);
	}
	
	
	//---------------------------------------------------------------
	// UI非表示
	//---------------------------------------------------------------
	public void UIclose(){
		// Reverses UIopen: closes the menu and hides the skip button and, if present, the log
		// button.
		menu_button_.Close();
		if(message_button_log_ != null){
			message_button_log_.gameObject.SetActive(false);
		}
		message_button_skip_.gameObject.SetActive(false);
	}
}
