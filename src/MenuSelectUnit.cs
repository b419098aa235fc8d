/*
 * Selectable part of a menu icon: it forwards taps and long taps to callbacks set from outside,
 * shows its selected state by turning a sprite on or off, and reads equipment data from its
 * serialized icon.
 */
using UnityEngine;

//---------------------------------------------------------------------------
/**
  @brief	メニューユニットの生成管理
*/
//---------------------------------------------------------------------------
public class MenuSelectUnit : MonoBehaviour
{
	[SerializeField]
	MenuIconBase icon_base_;
	public bool active { get { return active_; } }
	[SerializeField]
	bool active_ = false;
	[SerializeField]
	protected UISprite sprite_;
	public bool arrow_sprite_enabled {
    get {
      return arrow_sprite_.enabled;
    }
    set {
      arrow_sprite_.enabled = value;
    }
  }
  [SerializeField]
	protected UISprite arrow_sprite_;
	protected SelectUnitCallBack call_back_;
  protected SelectUnitCallBack long_tap_call_back_;

	/// <summary>
	/// 押された際の処理
	/// </summary>
	public virtual void PushIcon()
	{
		// SetCallBack must have run before the first tap; long taps, by contrast, are ignored when
		// no handler is set.
		call_back_(this);
	}

	/// <summary>
	/// 長押しされた場合の処理
	/// </summary>
  public virtual void LongPushIcon()
  {
    if(long_tap_call_back_ != null)
    {
      long_tap_call_back_(this);
    }
  }

	/// <summary>
	/// アクティブ状態を設定
	/// </summary>
	/// <param name="in_active"></param>
	public virtual void SetActive(bool in_active)
	{
		// The state is recorded even when no sprite is assigned.
		active_ = in_active;

		if(sprite_ != null)
		{
      sprite_.gameObject.SetActive(in_active);
		}
		
	}

  public void SetCallBack(SelectUnitCallBack call_back)
  {
    call_back_ = call_back;
  }

  public UserEquipParam GetEquipData()
  {
    return icon_base_.GetEquipData();
  }
}
