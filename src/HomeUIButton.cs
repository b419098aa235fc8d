/*
 * Sets up one launcher button on the home screen from a LauncherInfo and a type index that picks
 * its icon, label key and behaviour. SetLauncherData applies the icon and label. It then either
 * enables the button with its badge through SetLauncher or, for type 3 while
 * content_open_status[0] is zero, greys it out and marks it closed. PushButton calls the stored
 * callback for an open button; for a closed type 3 it shows a not-open popup instead. Type 1 also
 * gets a gacha effect instance kept under this object.
 */
using UnityEngine;

public class HomeUIButton : MonoBehaviour
{
  private WebClient.Struct.LauncherInfo info_;
  private int launcher_type_;
  private LauncherCallBack call_back_;
  private int is_open_;
  
  [SerializeField] private UISprite icon_ = null;
	[SerializeField] private UILabel  label_ = null;
	[SerializeField] private LocalizeUILabel  localize_label = null;
	[SerializeField] private BoxCollider collider_ = null;
  [SerializeField] private string[] icon_path_ = null;
  [SerializeField] private string[] label_key_ = null;
	[SerializeField] private UISprite batch_sprite_ = null;
	[SerializeField] private UILabel  batch_label_ = null;
  [SerializeField] private GameObject gacha_effect = null;
  [SerializeField] private int effect_render_queue;

  public MenuMoveAnimation anim_;

	private GameObject effect_instance = null;

  public void SetLauncherData(WebClient.Struct.LauncherInfo info, int launcher_type, LauncherCallBack call_back)
  {
    info_ = info;
    launcher_type_ = launcher_type;
    call_back_ = call_back;

    // Colours start clear; SetLauncher turns them white, or the closed branch turns them grey.
    icon_.color = Color.clear;
    label_.color = Color.clear;
    // icon_path_ and label_key_ are indexed by the type, so each needs an entry for every type
    // used.
    icon_.spriteName = icon_path_[launcher_type];
		localize_label.Key = label_key_[launcher_type];

    if (launcher_type_ == 3)
    {
      if (GameSystem.instance.data_system.user_param.content_open_status[0] != 0)
      {
        SetLauncher(info_.new_badge);
      }
      else
      {
        icon_.color = Color.grey;
        label_.color = Color.grey;
        batch_sprite_.enabled = false;
        batch_label_.enabled = false;
        collider_.enabled = false;
        is_open_ = 0;
      }  
    }
    else
    {
      SetLauncher(info_.new_badge);
    }

		// The effect is created once, on the first type 1 setup, and afterwards only shown or
		// hidden, so a reused button with another type hides it.
		bool active = (launcher_type_ == 1) ? true : false;

		if (active && (effect_instance == null)) {
			effect_instance = Instantiate(gacha_effect) as GameObject;

			var t = effect_instance.transform;
			t.parent        = transform;
			t.localPosition = Vector3.zero;
			t.localScale    = Vector3.one;

			var rtn = effect_instance.AddComponent<RenderFrontThanNGUI>();
			rtn.render_queue = effect_render_queue;
		}

		if (effect_instance != null) {
			effect_instance.SetActive(active);
		}
  }

  public void PushButton()
  {
    // is_open_ becomes 1 only inside SetLauncher, so a closed type 3 button skips the callback and
    // gets the popup.
    if (call_back_ != null && is_open_ == 1)
    {
      call_back_(launcher_type_, is_open_);
    }
    else if (launcher_type_ == 3)
    {
      PopupSystem sys = GameSystem.instance.popup_system;
      sys.param_ = new PopupParam();
      sys.param_.popup_mode_ = PopupMode.Normal;
      sys.param_.header_text_key_ = "not_open_window_title";
      sys.param_.popup_text_key_ = "menu_arena_open_condition";
      sys.param_.ok_call_back_ = () => { EndNotOpenWindow(); };
      sys.OpenWindow();
    }
  }

  private void EndNotOpenWindow()
  {
    GameSystem.instance.popup_system.Close();
  }
  
  private void SetLauncher(int new_badge)
  {
    icon_.color = Color.white;
    label_.color = Color.white;
    collider_.enabled = true;

    if (new_badge != 0)
    {
      batch_sprite_.enabled = true;
      batch_label_.enabled = true;
      if (new_badge > 0)
      {
        string new_count = new_badge.ToString();
        // Counts above 99 are shown as 99+ on a wider 66 by 40 badge; -1 and -2 are markers shown
        // as ! and New.
        if (new_badge > 99)
        {
          new_count = "99+";
          batch_sprite_.SetDimensions(66, 40);

        }
        else
        {
          batch_sprite_.SetDimensions(42, 40);
        }
        batch_label_.text = new_count;
      }
      else if (new_badge == -1)
      {
        batch_sprite_.SetDimensions(42, 40);
        batch_label_.text = "！";
      }
      else if (new_badge == -2)
      {
        batch_sprite_.SetDimensions(66, 40);
        batch_label_.text = "New";
      }
    }
    else if (new_badge == 0)
    {
      batch_sprite_.enabled = false;
      batch_label_.enabled = false;
    }

    is_open_ = 1;
  }

  public void ResetBadgeCount(int count)
  {
    SetLauncher(count);
  }
}
