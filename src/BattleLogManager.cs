/*
 * Shows battle dialogue as a horizontally scrolling log line with the speaker's icon. SetLog and
 * SetRouletteLog load the icon asynchronously, set the message and restart
 * HorizontalScrollMessage, stopping any scroll already running. That coroutine slides the line in,
 * pauses, then slides it off. SetTarktLog reads the current dialog from the battle's dialog
 * controller and logs it only once until SetTarktLogActive(false) re-arms it. It also applies the
 * dialog's consent and order requests to the battle state, and StartKizunaDrive cuts a running
 * scroll short.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleLogManager : BattleUIBase {

	public GameObject body_;
	[SerializeField]
	private float horizon_speed_ = 80f;   //水平方向スクロールの速度

	private const int	kMaxLine = 6;		// 最大ログ数
	private float half_screen_width_ = 640f;//水平方向スクロールの終点（ScreenWidth / 2)

	private bool first = true;

	public BattleStateManager battle_manager_;

	[SerializeField]
	public UITexture	current_icon_;
	[SerializeField]
	private UILabel		current_message_;

	[SerializeField]
	private UnityEngine.Transform	horizontal_log_tf_;    //水平方向ログ表示

	/// <summary>
	/// Counts logged lines from 1 to 6 and wraps back through 0 in SetLog.
	/// </summary>
	private int message_num_ = 0; // スクロールのindex

	private bool is_opened_ = false;
	private bool is_openning = false; 
	private bool is_scroll = false;
	private bool log_set  = false;

	private string	order_icon_path_ = "data/battleordericon/";

	private const float kIconSizeRatio = 0.8f;

	[SerializeField]
	private GameObject current_icon_friendmark_;

	private bool hrzn_scrolling_f_;

	public　bool log_tag_opened     = false;
	public　bool log_tag_closed     = false;

	public　bool tutorial_log_tag_opened_explanation     = false;
	public　bool tutorial_log_tag_closed_explanation     = false;

	private Coroutine hrzn_co_;

	protected override void Start(){
		base.Start();

		// Start runs once per instance, so the 60-unit upward offset is applied only once.
		transform.localPosition += new Vector3(0f, 60, 0f); // ログのオフセット

		// The scroll end point is taken from the right-centre anchor's x, replacing the default of
		// 640.
		half_screen_width_ = ui_control.GetAnchor(Anchor.CentorRight).localPosition.x;
	}

	public void OnClick()
	{
		// While closed, a tap only plays a sound. While open, it starts closing unless an opening
		// or a scroll is still in progress.
		if (!is_opened_) 
		{
			GameSystem game_system = GameSystem.instance;
			game_system.sound_ctrl.PlaySE("se_bt_0017", false);
		}
		else if (!is_openning && !is_scroll)
		{
			StartCoroutine("CloseWindow");
		}
	}




	public void SetLog(CharacterControl action_character, DictionaryDialog Dialog_data, int id_num_type, bool roulette_flag)
	{
		LoadStreamingAssets icon_load = new LoadStreamingAssets();
		if (first) 
		{
			first = false;
		}


		// When the counter has reached 6, it resets to 0 before the increment below, so the entry
		// after 6 is numbered 1.
		if(message_num_ == kMaxLine){
			// 循環
			message_num_ = 0;
		}

		// The texture arrives later through SetScrollCharaIcon, so the message and the scroll
		// start before the icon appears.
		StartCoroutine(icon_load.ReadTextureOnStreamingAssets(order_icon_path_,
			action_character.CharaParam.icon_sprite,
			SetScrollCharaIcon));

		current_icon_.alpha = 1f;
		current_icon_.gameObject.SetActive (true);

		horizontal_log_tf_.gameObject.SetActive (true);
		// The line starts off to the left at x -400, and the scroll coroutine moves it right from
		// there.
		horizontal_log_tf_.localPosition = new Vector3(-400, -100, 0);

		//Log（友達マーク表示）
		if(action_character.CharaParam.kind_ == CharacterKind.kFriend){
			current_icon_friendmark_.SetActive(true);
		}else{
			current_icon_friendmark_.SetActive(false);
		}

		current_message_.text = Dialog_data.log_text;

		++message_num_;

		// ScrollMessage keeps is_scroll true for 0.4 s, which stops OnClick from closing the log
		// during that time.
		StartCoroutine(ScrollMessage());

		// The previous scroll is stopped so that two coroutines never move the same transform.
		if (hrzn_scrolling_f_) {
			StopCoroutine (hrzn_co_);
		}

		hrzn_co_ = StartCoroutine (HorizontalScrollMessage ());
	}

	/// <summary>
	/// ルーレット時のログ表示
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetRouletteLog(string text)
	{
		// Unlike SetLog, this leaves the line position and message counter untouched and uses a
		// fixed icon; SetRouletteDecisionLog positions the line before calling it.
		LoadStreamingAssets icon_load = new LoadStreamingAssets();

		StartCoroutine(icon_load.ReadTextureOnStreamingAssets(order_icon_path_,
			"ch_action_icon_010001005",
			SetScrollCharaIcon));

		current_icon_.alpha = 1f;
		current_icon_.gameObject.SetActive (true);

		horizontal_log_tf_.gameObject.SetActive (true);

		current_message_.text = text;

		if (hrzn_scrolling_f_) {
			StopCoroutine (hrzn_co_);
		}

		hrzn_co_ = StartCoroutine (HorizontalScrollMessage ());
	}
		

	private void SetScrollCharaIcon(Texture2D texture) {
		current_icon_.enabled = true;
		current_icon_.mainTexture = texture;
	}

	public GameObject horizontal_log_tf{
		get{ return horizontal_log_tf_.gameObject; }
	}


	IEnumerator HorizontalScrollMessage()
	{
		hrzn_scrolling_f_ = true;

		// The line moves horizon_speed_ units per frame, not per second. With speed 80 and an end
		// point of 640, it takes 13 frames to go from -400 to 640. After the pause, it takes 13
		// more frames to reach 1680.
		while (horizontal_log_tf_.localPosition.x < half_screen_width_ ){

			horizontal_log_tf_.localPosition += new Vector3 (horizon_speed_, 0, 0);

			yield return null;
		}

		yield return new WaitForSeconds (1.2f);

		while (horizontal_log_tf_.localPosition.x < half_screen_width_ * 2 + 400) {

			horizontal_log_tf_.localPosition += new Vector3 (horizon_speed_, 0, 0);

			yield return null;
		}

		hrzn_scrolling_f_ = false;
	}

	public void StartKizunaDrive(){
		if (hrzn_scrolling_f_) {
			/*キズナドライブ競合*/
			StopCoroutine (hrzn_co_);
			// Parks the line at the same off-screen x where a full scroll would end, so no
			// half-scrolled log stays in view.
			horizontal_log_tf_.localPosition = new Vector3(half_screen_width_ * 2 + 400,  -100, 0);
			hrzn_scrolling_f_ = false;
		}
	}

	IEnumerator ScrollMessage()
	{
		is_scroll = true;
		yield return new WaitForSeconds(0.4f);
		is_scroll = false;
	}

	//スキル発動Log
	public void SetBattleStartLog(BattleStateManager manager){
		DictionaryDialog dialog_data   = manager.battle_main.battle_system_control.dialog_controller_.GetDialog();
		CharacterControl attacker      = manager.battle_main.battle_system_control.dialog_controller_.GetTalkCharacter();


		// Logs the current dialog without touching log_set or any request actions, and does
		// nothing when there is no talking character.
		if (attacker == null) {
			return;
		}

		
		SetLog(attacker, dialog_data, 1,false);
	}


	/// <summary>
	/// ログ：ルーレット開始・停止
	/// </summary>
	/// <param name="roulette_start">If set to <c>true</c> roulette_start.</param>
	/// <param name="item_type_id">ルーレットアイテムごと</param>
	public void SetRouletteDecisionLog(bool roulette_start, int item_type_id)
	{
		string text = string.Empty;
		string voice_info = "1005"; //三姉妹で共通

		//ルーレット開始・停止別のセリフ取得
		if (roulette_start) 
		{
			text = GetRouletteText (BattleVoiceManager.SOUNDTYPE.CHAIN_ROULETTE_START, item_type_id);
            GameSystem.instance.data_system.battle_data_system.voice_manager.Play(BattleVoiceManager.SOUNDTYPE.CHAIN_ROULETTE_START, voice_info, false);

			horizontal_log_tf_.localPosition = new Vector3(-400, -100, 0);
		}
		else 
		{
			text = GetRouletteText (BattleVoiceManager.SOUNDTYPE.CHAIN_ROULETTE_STOP, item_type_id);
            GameSystem.instance.data_system.battle_data_system.voice_manager.Play(BattleVoiceManager.SOUNDTYPE.CHAIN_ROULETTE_STOP, voice_info, false);

			// The stop log sits 25 units lower than the start log.
			horizontal_log_tf_.localPosition = new Vector3(-400, -125, 0);
		}
			
		SetRouletteLog (text);

	}

	//ルーレット時のセリフの用途別のText（開始・ボーナス・ハズレ）を取得
	public string GetRouletteText(BattleVoiceManager.SOUNDTYPE sound_type, int item_type_id)
	{
		string category = "battle";
		string id_text = string.Empty;
		int text_num = 0;

		//ルーレットの開始か、停止でのセリフの差別化
		//開始の場合はランダムに選ぶ
		if (sound_type == BattleVoiceManager.SOUNDTYPE.CHAIN_ROULETTE_START) 
		{
			// Integer Range excludes the upper bound, so text_num is 1 to 3, which gives
			// roulette_start_01 through roulette_start_03.
			text_num = UnityEngine.Random.Range (0, 3);
			text_num++;

			id_text = "roulette_start_";
			id_text += text_num.ToString("D2");
		}
		else 
		{
			// The stop key is the item type padded to two digits plus _1, so item 4 gives
			// roulette_dialog_04_1.
			id_text = "roulette_dialog_";
			id_text += item_type_id.ToString("D2");
			id_text += "_";
			id_text += "1";
		}

		TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData(category, id_text);

		return text_data.text;
	}


	//相手を捉えた時のログ
	public void SetTarktLog(BattleStateManager manager){

		// log_set is set only after a dialog is logged successfully, so this runs once until
		// SetTarktLogActive(false) clears it.
		if (log_set) {
			return;
		}

		DictionaryDialog dialog_data   = manager.battle_main.battle_system_control.dialog_controller_.GetDialog();
		CharacterControl attacker      = manager.battle_main.battle_system_control.dialog_controller_.GetTalkCharacter();
		List<CharacterControl> targets = manager.battle_main.battle_system_control.dialog_controller_.GetTargetCharacter();

		if (dialog_data == null) {
			return;
		}

		if (attacker == null) {
			return;
		}
			

		SetLog(attacker, dialog_data, 1,false);


		//同意を不能に
		if(dialog_data.request_consent_number != 0){
			// A non-zero consent number is cast to RequestActionID and removed from all targets;
			// zero means no request.
			DialogController.RequestActionID consent = (DialogController.RequestActionID)Enum.ToObject(
				typeof(DialogController.RequestActionID), dialog_data.request_consent_number);

			manager.RemoveAllRequestAction(targets, consent);
		}
		//次のキャラのＴＡＲ表示のため減少
		manager.SubtractAllResidualTurn(manager.player_list, manager.enemy_list); 


		//次のキャラへの命令（同意など）
		if(dialog_data.request_orde_number != 0){

			DialogController.RequestActionID order = (DialogController.RequestActionID)Enum.ToObject(
				typeof(DialogController.RequestActionID), dialog_data.request_orde_number);

			// A non-zero order number becomes a request set on the attacker.
			manager.SetRequestAction(attacker, order);
		}

		log_set           = true;

	}

	public void SetTarktLogActive(bool flag){
		log_set           = flag;
	}


	public int GetLogNumber(int target_kind){
		// Only target kind 4 maps to log number 1; every other kind maps to 0.
		if(target_kind == 4){
			return 1;
		}else{
			return 0;
		}
	}
}
