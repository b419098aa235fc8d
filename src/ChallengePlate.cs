/*
 * One row of the challenge list, filled from a display data entry. SetPlateData returns the
 * previous reward icon to the pool and spawns a new one. It then sets the title, item name and
 * count, status text, title sprite, get button, countdown and progress gauge from the entry's
 * status and points. Its two push handlers pass the plate and its entry to the callbacks set by
 * the plate manager. RemoveNewIcon clears the new mark on both the view and the entry.
 */
using UnityEngine;

/// <summary>
/// It is called with the pushed plate and the entry that plate is showing.
/// </summary>
public delegate void MenuChallengePlateCallBack( ChallengePlate plate_, ChallengeDisplayData dis_data_ );

public class ChallengePlate : MonoBehaviour 
{
	/// <summary>
	/// コールバック変数
	/// 共通プレートクラスが握ります
	/// </summary>
	private MenuChallengePlateCallBack plate_call_back_ = null;

	/// <summary>
	/// SetGetItemCallback sets this, and SetPlateData does not clear it, so it survives when the
	/// scroll view rebinds the plate to another entry.
	/// </summary>
	private MenuChallengePlateCallBack item_get_call_back_ = null;

	private PoolSystem pool_;
	
	/// <summary>
	/// The entry is held by reference, so RemoveNewIcon and the gauge clamp change the shared list
	/// data.
	/// </summary>
	private ChallengeDisplayData data_;
	
	public Transform spawn_;
	[SerializeField]
	private Transform spawn_common_icon_;
	private MenuCommonIcon common_icon_;
	
	public GameObject new_icon_;

	[SerializeField]
	UILabel top_label_;

	/// <summary>
	/// アイテム名ラベル
	/// </summary>
	[SerializeField]
	UILabel item_name_label_;

	/// <summary>
	/// ステータスラベル
	/// </summary>
	[SerializeField]
	UILabel status_label_;

	/// <summary>
	/// カウントダウンオブジェクト
	/// </summary>
	[SerializeField]
	MenuCountDown remit_label;

	[SerializeField]
	GameObject time_limit_;

	/// <summary>
	/// リスト一致アイコン
	/// </summary>
	[SerializeField]
	UISprite list_title_sprite_;
	
	/// <summary>
	/// ゲージ
	/// </summary>
	[SerializeField]
	UISprite progress_gauge_sprite_;

	/// <summary>
	/// ゲージサイズ
	/// </summary>
	[SerializeField]
	int progress_gauge_sprite_size;

	[SerializeField]
	UILabel progress_label_;
	
	/// <summary>
	/// get item button
	/// </summary>
	[SerializeField]
	GameObject take_item_button_;

	/// <summary>
	/// 赤
	/// </summary>
	public string red_sprite_name_ = string.Empty;
	
	/// <summary>
	/// 黒
	/// </summary>
	public string black_sprite_name_ = string.Empty;

	/// <summary>
	/// コールバック受け取り関数
	/// </summary>
	/// <param name="call_back">Call Back.</param>
	public void SetGetItemCallback( MenuChallengePlateCallBack call_back )
	{
		item_get_call_back_ = call_back;
	}
	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="call_back">Call back.</param>
	public void SetPlateData( ChallengeDisplayData data, MenuChallengePlateCallBack call_back, float request_success_time )
	{
		// Plates are reused as the list scrolls, so the icon for the previous entry is despawned
		// before a new one is spawned.
		Reset();

		// コールバック取得
		plate_call_back_ = call_back;
		
		// 個情報記憶
		data_ = data;
		
		// プール系取得
		pool_ = GameSystem.instance.pool_system;
		
		// テキストマネージャー
		var text_manager = GameSystem.instance.text_manager;
		
		// ステータスラベル
		string status_text = null;
		
		// アイテムのアイコン
		spawn_ = pool_.Spawn( "Menu",
		                           	   spawn_common_icon_, 
		                           	   Vector3.zero, 
		                           	   Quaternion.identity,
		                           	   this.transform );
		spawn_.localPosition = new Vector3( -380, 0, 0 );
		spawn_.localScale = Vector3.one;
		common_icon_ = spawn_.GetComponent<MenuCommonIcon>();

		// idをicon_idに設定
		common_icon_.SetIcon( data.item_id_ );

		// is_new_ is an int flag, and only the value 1 shows the new icon.
		if(data_.is_new_ == 1)
		{
			new_icon_.SetActive( true );
		}
		else
		{
			new_icon_.SetActive( false );
		}
		
		// 個数
		string name = Seven.GetName( data.item_id_ );
		// The name comes from Seven.GetName, and the count follows an x.
		item_name_label_.text = name + "x" +  data_.item_count_.ToString();

		// タイトル
		if(data.title_ == null)
		{
			top_label_.text = "チャレンジ_タイトル";
		}
		else
		{
			top_label_.text = data.title_;
		}
		
		// ステータス
		if(data_.status_ == 0 || data_.status_ == 1 || data_.status_ == 2 )
		{
			// Statuses 0 to 2 show the progress text, or nothing when no points are earned yet.
			// They use the black title sprite and hide the get button.
			status_text = text_manager.GetTextData( "challenge_progress" ).text;
			
			if(data.current_point_ == 0)
			{
				status_text = string.Empty;
			}
			
			list_title_sprite_.spriteName = black_sprite_name_;
			take_item_button_.SetActive( false );
			this.GetComponent<UISprite>().color = Color.white;
			time_limit_.SetActive( true );
		}
		else if(data_.status_ == 3 || data_.status_ == 4 )
		{
			// Statuses 3 and 4 show the red title sprite and the get button, with no status text.
			status_text = string.Empty;
			list_title_sprite_.spriteName = red_sprite_name_;
			take_item_button_.SetActive( true );
			this.GetComponent<UISprite>().color = Color.white;
			time_limit_.SetActive( true );
		}
		else
		{
			// Any other status shows the receipt text and tints the plate gray.
			status_text = text_manager.GetTextData( "challenge_receipt" ).text;
			list_title_sprite_.spriteName = black_sprite_name_;
			this.GetComponent<UISprite>().color = Color.gray;
			take_item_button_.SetActive( false );
			time_limit_.SetActive( true );
		}
		
		status_label_.text = status_text;

		// Category 3 hides the time limit. Every other category starts the countdown from
		// remain_time_, measured against the time the response arrived.
		if(data_.category_type_ == 3)
		{
			time_limit_.gameObject.SetActive( false );
		}
		else
		{
			time_limit_.gameObject.SetActive( true );
			remit_label.SetStartCountDown( data_.remain_time_, request_success_time );
		}

		progress_gauge_sprite_.gameObject.SetActive( true );
		// The width scales with the ratio of points. With a size of 400, 3 of 10 points gives 120.
		progress_gauge_sprite_.width = (int)( progress_gauge_sprite_size * ( (float)data.current_point_ / (float)data.need_point_ ));
		
		// Past the full size, as when 12 of 10 gives 480, the width is held at the size and the
		// entry's points are clamped to the need in place. Zero or fewer points hide the gauge.
		if(progress_gauge_sprite_.width > progress_gauge_sprite_size)
		{
			progress_gauge_sprite_.width = progress_gauge_sprite_size;
			data.current_point_ = data.need_point_;
		}
		else if(data.current_point_ <= 0)
		{
			progress_gauge_sprite_.gameObject.SetActive( false );
		}
		
		// This uses the points after any clamp above.
		progress_label_.text = "(" + data.current_point_.ToString () + "/" + data.need_point_.ToString() + ")";
	}

	/// <summary>
	/// プッシュ時にコールバック投げる
	/// </summary>
	private void PushPlate()
	{
		if( plate_call_back_ != null )
		{
			plate_call_back_( this, data_ );
		}
	}

	private void PushGetItem()
	{
		if(item_get_call_back_ != null)
		{
			item_get_call_back_( this, data_ );
		}
	}

	public void RemoveNewIcon()
	{
		new_icon_.SetActive( false );
		// The flag on the shared entry is cleared too, so a later rebind of this entry does not
		// show the mark again.
		data_.is_new_ = 0;
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	private void Reset()
	{
		// spawn_ is null only before the first SetPlateData, which also sets pool_.
		if(spawn_ != null)
		{
			pool_.Despawn( "Menu", spawn_, 0 );
		}
	}
}
