/*
 * Fills one row of the cumulative point reward list. SetData writes the required-point and reward
 * labels, then sets the icon and the taken status, which greys the plate and icon once the reward
 * is taken. The icon is spawned from the Menu pool on the first SetData and reused on later calls,
 * so a recycled plate keeps a single icon; Push opens that icon's detail.
 */
using UnityEngine;
using WebClient.Struct;

public class CumulativePointRewardPlate : MonoBehaviour {
	//リワードプレート
	[SerializeField]
	private UISprite plate_;

	//リワードアイコンの親
	[SerializeField]
	private Transform icon_parent_;

	//リワードアイコンのプレハブ
	[SerializeField]
	private Transform icon_prefab_;

	//アイテムアイコン
	MenuCommonIcon icon;

	//必要累計ポイント
	[SerializeField]
	private UILabel required_point_label_;

	//リワードラベル
	[SerializeField]
	private UILabel reward_label_;

	//取得状況
	[SerializeField]
	private UILabel status_label_;

	//取得完了アイコン
	[SerializeField]
	private UISprite get_icon_;
	
	///<summary>
	///プレートデータをセットする
	///</summary>
	public void SetData(PointRewardData reward) {
		required_point_label_.text = "達成ポイント " + reward.point.ToString();
		reward_label_.text = Seven.GetName(reward.reward_id) + " x " + reward.reward_value;
		// SetIcon must come before SetStatus, because SetPlateColor uses icon, which stays null
		// until the first SetIcon.
		SetIcon(reward.reward_id);
		SetStatus(reward.status);
	}

	///<summary>
	///報酬アイコンを設定する
	///</summary>
	private void SetIcon(int master_id) {
		if(icon == null) {
			Transform temp_icon = GameSystem.instance.pool_system.Spawn("Menu",icon_prefab_,Vector3.zero,Quaternion.identity,icon_parent_);
			temp_icon.localPosition = Vector3.zero;
			temp_icon.localScale = Vector3.one;
			icon = temp_icon.GetComponent<MenuCommonIcon>();
		}
		icon.SetIcon(master_id, false);
	}

	public void Push() {
		if(icon != null) { icon.OpenDetail(); }
	}

	///<summary>
	///取得状態を設定する
	///</summary>
	private void SetStatus(int status) {
		//未取得
		if(status == 0) {
			status_label_.gameObject.SetActive(true);
			get_icon_.gameObject.SetActive(false);
			SetPlateColor(Color.white);
		}
		//取得済み
		else {
			// Any status other than 0 counts as taken, not just 1.
			status_label_.gameObject.SetActive(false);
			get_icon_.gameObject.SetActive(true);
			SetPlateColor(Color.gray);
		}
	}

	///<summary>
	///プレートカラーを設定する
	///</summary>
	private void SetPlateColor(Color color) {
		plate_.color = color;
		icon.SetColor(color, false);
	}
}
