/*
 * Runs the character profile screen. Initialize locks the buttons and requests the selected
 * member's character data, waiting for an answer. It then starts loading the costume model and
 * sets the new-badge counter, and finally fades in and enables the back key. ProfileButton
 * forwards presses by GameObject name to OnPushButton, which stores what the next scene needs in
 * the shared menu system before switching. Leaving by the back key or by a button despawns the
 * pooled Menu objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient;
using WebClient.API;
using WebClient.Struct;
using WebClient.API.character;

public class ProfileMain : MemberBase<ProfileMain>
{
	[Space(10f)]
	public ProfileViewManager ProfileManager;
	[SerializeField]
	private ProfileModelManager ModelManager;

	[SerializeField]
	private Transform ModelParent;
	[SerializeField]
	private GameObject batch_;
	[SerializeField]
	private UILabel batch_text_;

	private static string PROFILE_ASSET_DATA_PATH = "AssetBundle/Profile/";
	private static string PROFILE_ASSET_DATA_NAME = "profileui";
	private static string PROFILE_ATLAS_NAME      = "ProfileUI";
	public UIAtlas ProfileAtlas { get; private set; }
	public CharacterData CharaData { get; private set; }

	protected override IEnumerator Initialize()
	{
		base.Initialize();

		// Calling DespawnModel only builds the iterator; the running load is stopped and the model
		// despawned when fade_out_callback is run.
		fade_out_callback = ModelManager.DespawnModel();

		// ボタンを押せないしていする
		GameSystem.instance.button_system.state = ButtonState.Off;

		// A failed request only logs, so the screen still opens with CharaData null, and
		// OnPushButton checks for that.
		yield return StartCoroutine(RequestProfileData());


		// シーンフェードイン処理
		yield return StartCoroutine(FadeIn());

		var button_system = GameSystem.instance.button_system;
		button_system.back_key.enabled = true;
		button_system.back_key.Push(OnBackKey);
		button_system.state = ButtonState.Normal;
	}

	private void OnBackKey()
	{
		GameSystem.instance.data_system.menu_system.isProfileBack = true;
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
		var button_system = GameSystem.instance.button_system;

		GameSystem.instance.pool_system.DespawnAll("Menu");
		NextScene("Menu_Member");

		// Pops the handler pushed in Initialize.
		button_system.back_key.Pop();
		button_system.back_key.enabled = false;
		GameSystem.instance.button_system.state = ButtonState.Off;
	}

	private IEnumerator RequestProfileData ()
	{
		getCharacterDataResponse success_ = null;
		ErrorClass failure_ = null;

		{
			// キャラクター情報をサーバーから取得
			var api = new getCharacterDataAPI();
			api.on_succeeded += (res_success) =>
			{ success_ = res_success; };
			api.on_failed    += (res_failure) =>
			{ failure_ = res_failure; };
			api.Request(GameSystem.instance.data_system.user_param.session_id, GameSystem.instance.data_system.menu_system.SelectedMemberData.master_id.ToString());
		}

		// Polled at each frame end until either callback has fired; a request that never answers
		// keeps the screen from fading in.
		while(success_ == null && failure_ == null)
		{
			yield return new WaitForEndOfFrame();
		}

		if(success_ != null)
		{
			CharaData = success_.character_data[0];

			// モデル作成
			ModelManager.LoadCostume(success_.character_data[0].master_id, (success) =>
			{
				// An empty ModelParent after loading means no model was attached, so
				// CheckLoadModel tries again.
				if(ModelParent.childCount <= 0)
				{
					StartCoroutine(CheckLoadModel(success_.character_data[0].master_id));
				}
			}
			);

			if(batch_ != null)
			{
				// A new_badge of 3 shows the badge with the text 3; a value of 0 hides it.
				int launcher_num = GameSystem.instance.data_system.user_param.get_character_launcher_data(CharaData.master_id).launcher.new_badge;
				if(launcher_num != 0)
				{
					batch_.SetActive(true);
					batch_text_.text = launcher_num.ToString();
				}
				else
				{
					batch_.SetActive(false);
				}
			}
		}
		else if(failure_ != null)
		{
			UnityEngine.Debug.Log("RequestProfileData Error : "+( failure_ == null ? "null" : failure_.message ) );
		}
		else
		{
			UnityEngine.Debug.Log("RequestProfileData Error : Unknown" );
		}
	}

	/// <summary>
	/// Retries the costume load one frame later, and its callback re-queues itself, so this repeats
	/// until ModelParent has a child.
	/// </summary>
	private IEnumerator CheckLoadModel(int id)
	{
		yield return null;
		ModelManager.LoadCostume(id, (success) =>
		{
			if(ModelParent.childCount <= 0)
			{
				StartCoroutine(CheckLoadModel(id));
			}
		}
		);
	}

	/// <summary>
	/// アセットバンドル読み込み処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadAssetBundle()
	{
		// アセットバンドルをロード
		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData()
		{
			path = PROFILE_ASSET_DATA_PATH,
			name = PROFILE_ASSET_DATA_NAME,
			is_platform = true,
			is_end = false,
		};
		data.callback = (in_data) =>
		{
			// Takes the asset named ProfileUI that is a GameObject; with no match, ProfileAtlas
			// becomes null.
			var go_atlas = in_data.assets_list.Find((_s) => { return _s.name == PROFILE_ATLAS_NAME && _s is GameObject; } ) as GameObject;
			var atlas = go_atlas == null ? null : go_atlas.GetComponent<UIAtlas>();
			ProfileAtlas = atlas;
		};
		yield return StartCoroutine(GameSystem.instance.assets_data_load.loadAsset(data));
	}

	/// <summary>
	/// Avatar and Present return early while CharaData is null, which skips the despawn; an unknown
	/// sender changes no scene but still despawns the Menu pool.
	/// </summary>
	public void OnPushButton(string sender)
	{
		switch(sender)
		{
		case "AvaterButton":
			if(CharaData == null)
			{
				return;
			}
			GameSystem.instance.data_system.menu_system.is_edit_avatar = true;
			GameSystem.instance.data_system.menu_system.edit_chara = CharaData.master_id;
			NextScene("Menu_ViewCharacter");
			break;
		case "EpisodeButton":
			GameSystem.instance.data_system.menu_system.EpisodeBackSceneName = "Menu_Profile";
			NextScene("Menu_Episode");
			break;
		case "PresentButton":
			if(CharaData == null)
			{
				return;
			}
			GameSystem.instance.data_system.menu_system.SelectedProfileData = this.CharaData;
			NextScene("Menu_Present");
			break;
		}
		GameSystem.instance.pool_system.DespawnAll("Menu");
	}
}
