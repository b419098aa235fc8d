/*
 * Drives one member card in the member list. SetCharacterData derives asset tags and localization
 * keys from the master id and loads the portrait. It also sets the new and episode badges, and
 * blacks out and disables cards marked not open. SetSilhouette optionally preloads a silhouette
 * texture. OnPush starts the profile scene transition and, in parallel, an API call that clears
 * the character's new state. The MemberMain instance's is_runnning_api_ flag gates that
 * transition.
 */
using UnityEngine;

using Common.UI;
using System.Collections;
using System;

public class MemberController : MonoBehaviour {

	public AssetBundleSprite memberSprite;
	public AssetBundleSprite silhouetteSprite;
	public UILabel			memberNameLabel;
	public LocalizeUILabel	memberNameLabelLocalize;
	public UILabel			EnglishNameLabel;
	public LocalizeUILabel	EnglishNameLabelLocalize;
	public UISprite			NewSprite;
	public UISprite			EpisodeSprite;
	public BoxCollider memberCollider;
	public Transform Info;
	
	WebClient.Struct.CharacterListData CharaData;

	public void SetCharacterData(WebClient.Struct.CharacterListData value , bool isNotOpen , Action load_call_back = null)
	{
		CharaData = value;

		string chara_memberview_tag = "chara_notavailable";
		string name_filename = string.Empty;
		string english_name_filename = string.Empty;
		// For master id 10000005 the texture tag becomes memberview_chara_010000005, padded to
		// nine digits. The name keys use the id minus 10000000 as two digits, giving
		// character_name_05 and character_english_name_05.
		chara_memberview_tag = "memberview_chara_" + value.master_id.ToString("000000000");
		name_filename = "character_name_" + (value.master_id - 10000000).ToString("00");
		english_name_filename = "character_english_name_" + (value.master_id - 10000000).ToString("00");		
		memberSprite.is_save_data_ = true;
		memberSprite.LoadTexture("AssetBundle/Member/", "member", chara_memberview_tag, true, ()=>{
			// Runs only after the portrait has loaded. The episode badge is moved under this card
			// and set 20 units below the texture's top edge, based on half its height.
			EpisodeSprite.transform.parent = this.transform;
			EpisodeSprite.transform.localPosition = new Vector3(0, memberSprite.GetTexture().height/2-20.0f);

			if (load_call_back != null)
				load_call_back();
		});
		memberNameLabelLocalize.Key = name_filename ;
		memberNameLabel.MakePixelPerfect();

		EnglishNameLabelLocalize.Key = english_name_filename;
		EnglishNameLabel.MakePixelPerfect();

		NewSprite.atlas = MemberBase<MemberMain>.Instance.MemberAtlas;
		NewSprite.spriteName = "common_icon_new";
		// Status 3 shows the new badge. The episode badge appears only when the card is not new
		// and has at least one new episode, so both badges are never shown together.
		NewSprite.enabled = value.status == 3 ? true : false;
		NewSprite.MakePixelPerfect();

		if (!NewSprite.enabled)
		{
			EpisodeSprite.atlas = MemberBase<MemberMain>.Instance.MemberAtlas;
			EpisodeSprite.spriteName = "common_icon_exclamationpoint";
			EpisodeSprite.enabled = value.new_episode_num > 0 ? true : false;
			EpisodeSprite.MakePixelPerfect();
		}
		else
		{
			EpisodeSprite.enabled = false;
		}

		// Locked cards show a black portrait and "???" names. Their collider is disabled so they
		// cannot be pushed.
		if(isNotOpen){
			memberSprite.GetTexture().color = Color.black;
			memberCollider.enabled = false;
			memberNameLabel.text = "???";
			EnglishNameLabel.text = "???";
		}
	}
	public void SetSilhouette(WebClient.Struct.CharacterListData value , bool isNotOpen)
	{
		string chara_memberview_tag = string.Empty;
		chara_memberview_tag = "memberview_silhouette_" + value.master_id.ToString("000000000");

		// The silhouette texture is loaded only for opened members. The sprite stays disabled
		// afterwards, so it is loaded but not shown here.
		if (!isNotOpen) {
			silhouetteSprite.SetDrawIndicator (false);
			silhouetteSprite.is_save_data_ = true;
			LoadSilhouette (chara_memberview_tag);
			silhouetteSprite.enabled = false;
		}
	}
	void LoadSilhouette(string silhouette)
	{
		silhouetteSprite.LoadTexture("AssetBundle/Member/", "member", silhouette, true);
	}
	public void OnPush()
	{
		ButtonSystem button_system = GameSystem.instance.button_system;

		// Only a press in the Normal button state is handled. Switching to Off right away blocks
		// double taps while the transition runs.
		if( button_system.isButtonState(ButtonState.Normal) )
		{
			button_system.state = Common.UI.ButtonState.Off;

			GameSystem.instance.sound_ctrl.PlaySE("se_mm_0026");
			StartCoroutine(OnPushCoroutine());
		}
	}

	public void SetInfoPosUnder()
	{
		Info.localPosition += new Vector3(0, -30, 0);
	}

	private IEnumerator OnPushCoroutine()
	{
		// NextScene starts the fade first. Setting is_runnning_api_ after the request lets
		// MemberMain.WaitApiEnd, which is the fade-out callback, hold the scene switch until this
		// call succeeds and clears the flag.
		MemberBase<MemberMain>.Instance.NextScene("Menu_Profile");

		//レスポンス受け取り用
		WebClient.API.character.resetNewCharacterResponse success_ = null;
		WebClient.API.ErrorClass failure_ = null;
		
		//API　実行
		resetNewCharacterAPI api = new resetNewCharacterAPI();
		api.on_succeeded += delegate(WebClient.API.character.resetNewCharacterResponse res_success) {
			success_ = res_success;
		};
		api.on_failed += delegate(WebClient.API.ErrorClass res_failure) {
			failure_ = res_failure;
		};

		api.Request(GameSystem.instance.data_system.user_param.session_id, CharaData.master_id.ToString());
		MemberBase<MemberMain>.Instance.is_runnning_api_ = true;


		// Polls once per frame until one of the two callbacks has stored a response.
		while (success_ == null && failure_ == null) {
			yield return new WaitForEndOfFrame();
		}
		// null判定で成功失敗か判断
		if (success_ != null) {
			Debug.Log("master id = " + CharaData.master_id);
			// Stores the chosen member and the currently centered page, so the profile screen and
			// a later return can use them.
			GameSystem.instance.data_system.menu_system.SelectedMemberData = CharaData;
			GameSystem.instance.data_system.menu_system.MemberGroupIndex = MemberBase<MemberMain>.Instance.memberListManager.GetCenterGroupIndex();
			MemberBase<MemberMain>.Instance.is_runnning_api_ = false;
		}
		else if (failure_ != null) {
			Debug.Log("resetNewCharacterAPI Error : " + ((failure_ == null)?"null":failure_.message));
			GameSystem.instance.button_system.state = Common.UI.ButtonState.Normal;
		}
		// どっちもnullだったらなんかのバグ
		else {
			Debug.Log("resetNewCharacterAPI Error : Unknown");
			GameSystem.instance.button_system.state = Common.UI.ButtonState.Normal;
		}

	}
}
