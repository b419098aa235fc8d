/*
 * Picks and plays battle voice clips, building names like vo_battle_<character id>_<voice id> and
 * playing them through the game's sound controller after a delay set for each entry. VoiceListSet
 * must fill sound_type_list first; entries are indexed by SOUNDTYPE minus one because
 * BATTLE_VOICE_NON has no entry. GetFileName stores the chosen index for each character in
 * before_soundnum, so a caller can pass it back as remove_num to avoid repeating the same line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleVoiceManager : MonoBehaviour {
	#region variable

	// バトルボイスの種類
	public enum SOUNDTYPE : int {
		BATTLE_VOICE_NON = 0,			// なし
		BATTLE_START,					// バトル開始
		VICTORY,						// 勝利
		DAMAGE,							// ダメージを受ける
		PINCH,							// ピンチ
		DEAD,							// 死亡
		RECOVERY,						// 回復を受ける
		BUFF,							// バフ付与
		DEBUFF,							// デバフ付与
		NORMAL_ATTACK,					// 通常攻撃
		WEAPON_ATTACK,					// 武器攻撃
		SUBSKILL_ATTACK,				// サブスキル攻撃
		KIZUNA_DRIVE_START,				// 絆ドライブ発動
		KIZUNA_DRIVE_SINGLE_ATTACK,		// 絆ドライブ 単体攻撃
		KIZUNA_DRIVE_ATTACK_WAIT,		// 絆ドライブ 待機状態
		KIZUNA_DRIVE_ALL_ATTACK,		// 絆ドライブ 全体攻撃.
		GUARD,							// ガード.
		DIALOG_GOODJOB,					// 追加発言（MVPを送る）.
		PASSIVE_ACTION_A,				// パッシブスキルの「特殊アクション演出」のカットイン.
		PASSIVE_ACTION_B,				// パッシブスキルの「特殊アクションその2」のカットイン（将来用）.
		SUBSKILL_BUFF,                  // サブスキルのバフ.
		SUBSKILL_HEALING,               // サブスキルのヒール
		ENEMY_CLASH,					// エネミー固有発言.
		CAUTION,						// 一般注目発言.
		CHANCE,							// 対エネミー固有注目発言.
		CHAIN_ROULETTE_START,           // チェインルーレットスタート
		CHAIN_ROULETTE_STOP,            // チェインルーレットストップ
		BATTLE_VOICE_NUM_MAX			// バトルボイスの数.
	}

	// サウンド再生リストデータベース
	[SerializeField]
	public List<SoundIdList> sound_type_list = new List<SoundIdList>();

	// キャラクターごとに前回再生したボイス
	// 数値は以前再生した配列番号
	public Dictionary<string, int> before_soundnum = new Dictionary<string, int>();
	#endregion

	#region public method
	// ボイスデータの読み込み.
	public void VoiceListSet(){

		List<SoundIdList> list = GameSystem.instance.data_system.resources_data_system.GerBattleVoiceParamList();

		// Cleared first, so calling this again replaces the list rather than appending to it.
		sound_type_list.Clear();
	
		for (int count = 0; count < list.Count; ++count) {
			
			sound_type_list.Add(list[count]);
		}
	}

	// バトルボイス再生
	// 再生ファイル名が返ってくる.
	public string Play(SOUNDTYPE sound_type, string talk_character_id, bool loop, int remove_num = -1) {
		
		// BATTLE_VOICE_NON would map to index -1, so it returns before any list lookup.
		if(sound_type == SOUNDTYPE.BATTLE_VOICE_NON) {
			
			return string.Empty;
		}
		// 再生ボイス名を取得.
		string file_name = GetFileName(sound_type, talk_character_id, remove_num);

		// This uses the same minus-one mapping as GetFileName; for example, VICTORY (2) reads
		// entry 1.
		int type_num    = (int)sound_type;
		    type_num   -= 1;
		float delay_time = this.sound_type_list[type_num].delay_time;

		if(file_name != string.Empty) {
			StartCoroutine(DelayPlay(file_name, delay_time));
		}
		return file_name;
	}
	
	// 内包データの一括ボイス再生
	public void Play(List<VoicesData> voice_data , List<string> talk_character_id)
	{
		for(int cnt=0; cnt< voice_data.Count; cnt++)
		{
			string file_name = string.Empty;
			int id = (int)voice_data[cnt].TalkCharacter;
			// TalkCharacter is used as an index into talk_character_id; entries whose index falls
			// outside that list are skipped without playing anything.
			if(talk_character_id.Count > id)
			{
				int max_voice = voice_data[cnt].VoiceIdName.Count;
				// Integer Random.Range excludes its upper bound, so every VoiceIdName entry can be
				// chosen.
				int voice_id = UnityEngine.Random.Range(0,max_voice);
				file_name = "vo_battle_"+talk_character_id[id]+"_"+voice_data[cnt].VoiceIdName[voice_id];
				
				StartCoroutine(DelayPlay(file_name,voice_data[cnt].DelayTime));
			}
		}
	}
	
	#endregion
	
	#region private method
	// 再生するボイスのファイル名をランダムで取得する.
    private string GetFileName(SOUNDTYPE sound_type, string talk_character_id, int remove_num)
	{
		// リストは「なし」を含まないので -1 する.
		int no = (int)sound_type;
            no -= 1;
	
		int count = sound_type_list[no].sound_id_list.Count;
		if(count <= 0) {
			return string.Empty;
		}
		
		List<int> list = new List<int>();
		for(int i = 0; i < count; ++i) {
			list.Add(i);
		}
		
		// 格納されているか.
		// 前回のデータと被りを防ぐため除外.
		if(before_soundnum.ContainsKey(talk_character_id)){
		
			// 前回の再生番号の削除.
			if(list.Count > 1 && remove_num >= 0) {
				// list holds 0..count-1, so each value equals its index and Remove drops the value
				// remove_num. For example, count 3 with remove_num 1 leaves {0, 2}; a value
				// outside that range removes nothing.
				list.Remove(remove_num);
			}	
			// The stored value is an index into sound_id_list, and it is also used to build the
			// returned name.
			before_soundnum[talk_character_id] = list[UnityEngine.Random.Range(0, list.Count)];
		}
		else {
			before_soundnum.Add(talk_character_id, list[UnityEngine.Random.Range(0, list.Count)]);
		}
		
		string enable_name =  "vo_battle_" + talk_character_id + "_" + sound_type_list[no].sound_id_list[before_soundnum[talk_character_id]];

		return enable_name;
	}

	private IEnumerator DelayPlay(string voice_name, float delay) {
		
		float waitTime = delay;
		// This counts down by frame time. A delay of zero or less skips the loop, so the voice
		// plays at once when the coroutine starts.
		while (waitTime > 0.0f) {
			
			waitTime -= Time.deltaTime;
			yield return null;
		}
		
		// ボイスの再生.
		PlayVoice(voice_name);
	}
	
	private void PlayVoice(string play_voice) {
		GameSystem.instance.sound_ctrl.PlayVoice (play_voice, false);
	}

	// サウンド再生中か取得する.
	public bool PlayVoiceNow()
	{	
		return GameSystem.instance.sound_ctrl.PlayVoiceNow();
	}

	public bool PlayVoiceNow(string in_name)
	{	
		return GameSystem.instance.sound_ctrl.PlayVoiceNow(in_name);
	}
	#endregion
}
