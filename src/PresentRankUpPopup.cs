/*
 * Fills in the intimacy rank-up popup from an IntimacyResult. It loads the character icon and
 * builds the heading, optionally prefixed with the character's name. It shows the rank change and
 * counts episodes, poses and accessories by the leading digits of drop_id. Check returns whether
 * there is anything worth showing. Open starts with the window flattened vertically, and OK calls
 * ok_call_back before closing.
 */
using UnityEngine;
using WebClient.Struct;

public class PresentRankUpPopup : PopupBase 
{	
	public UILabel PresentFixText;
	public LocalizeUILabel InitimacyRankText;
	public LocalizeUILabel EpisodeNumText;
	public LocalizeUILabel PoseNumText;
	public LocalizeUILabel AccessoryNumText;
	public UILabel RewordInfoText;
	public AssetBundleSprite chara_icon_;

	public UIGrid grid;
	public GameObject PrefItemNameText;

	public WindowCallBack ok_call_back;
	public WindowCallBack no_call_back;
	TextManager text_manager;
	
	/// <summary>
	/// Uses the intimacy view's remembered rank as the previous rank and its current rank as the
	/// next one.
	/// </summary>
	public bool Check ( IntimacyResult result,bool PrefixHeaderName ) {
		IntimacyViewControll ctrl = PresentMain.Instance.IntimacyView;
		return Check ( result, ctrl.rememberd_intimacy_rank, ctrl.now_rank, PrefixHeaderName );
	}

	public bool Check ( IntimacyResult result, int prevRank, int nextRank, bool PrefixHeaderName ) {
		string PresentFix = string.Empty;
		// The icon suffix is master_id modulo 100 in two digits. For example, master_id 10000012
		// gives "ch_main_icon_010000012".
		chara_icon_.LoadTexture("AssetBundle/Icon/","charactericon","ch_main_icon_0100000"+string.Format("{0:D2}",(result.master_id%100)), false, null);
		if (text_manager == null) {
			text_manager = GameSystem.instance.text_manager;
		}
		if (PrefixHeaderName) {
			PresentFix = text_manager.GetTextData ("character_name_" + (result.master_id % 10000000).ToString ("D2")).text;
			PresentFix += text_manager.GetTextData ("intimacy_level_who").text;
		}
		PresentFixText.text = PresentFix;
		PresentFixText.text += text_manager.GetTextData ("intimacy_level_up").text;
		InitimacyRankText.Key = "intimacy_level_change";
		InitimacyRankText.InsertText = new string[]{prevRank.ToString(), nextRank.ToString()};

		int episode =0;
		int pose =0;
		int accessory =0;
		// Removes null entries from the caller's list itself, so the result is changed for later
		// readers too.
		result.item.RemoveAll (item => item==null);
		// Counts by the decimal digits of drop_id. For example, a drop_id starting "22" counts as
		// an episode, "32" as a pose and "21" as an accessory.
		foreach (var item in result.item) {
			if(item.drop_id.ToString().StartsWith("22")){
				//エピソードの獲得数を取得
				episode++;
			}
			if(item.drop_id.ToString().StartsWith("32")){
			//	ポーズの獲得数を取得
				pose++;
			}
			if(item.drop_id.ToString().StartsWith("21")){
				//アクセサリの獲得数を取得
				accessory++;
			}
		}

		EpisodeNumText.InsertText = new string[]{episode.ToString()};
		// Each counter label appears only when its count is above zero.
		EpisodeNumText.gameObject.SetActive(episode>0);
		PoseNumText.InsertText = new string[]{pose.ToString()};
		PoseNumText.gameObject.SetActive(pose>0);
		AccessoryNumText.InsertText = new string[]{accessory.ToString()};
		AccessoryNumText.gameObject.SetActive(accessory>0);
		RewordInfoText.gameObject.SetActive(false);
		int dic_sid = 0;
		foreach(GetItemData data in result.item)
		{
			dic_sid = Seven.GetDictionaryKind(data.drop_id);
			// Any item whose dictionary kind is not 21, 22 or 32 turns on the generic reward text.
			switch(dic_sid)
			{
			case 21:		//アクセサリー
			case 22:               // エピソード
			case 32:		//ポーズ
				break;
			default:
				RewordInfoText.gameObject.SetActive(true);
				break;
			}
		}

		// True on a rank-up or when at least one counted item came back. For example, is_rankup 0
		// with one pose still returns true.
		return (result.is_rankup >= 1 || episode > 0 || pose > 0  || accessory > 0);
	}

	public override void Open()
	{
        grid.enabled = true;
        _animation.init();
		gameObject.transform.localScale = new Vector3 (1, 0, 1);
		base.Open();
	}

	public void PushOkButton()
	{
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);

        if (ok_call_back != null) {
			ok_call_back();
		}
		Close ();
	}   
}
