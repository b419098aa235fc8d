/*
 * Shows a cost icon and a number. The number is either the user's held count of that item or a
 * value set through amount, and it refreshes whenever amount or show_kind changes.
 */
using UnityEngine;
using static DataSystem;
using Common.UI;

public class CostAmount : CommonCostUI 
{
  public enum Mode
  {
    ShowHolding,
    ShowArgument
  }

  [SerializeField]
  private UISprite icon_sprite_;
  [SerializeField]
  private ExternalizedUILabel label_;
  [SerializeField]
  protected CostKind show_kind_;
  public Mode mode_;

  private int amount_;

  public int amount
  { 
    get 
    { 
      return amount_;
    }
    set 
    { 
      amount_ = value;
      UpdateAmount(value);
    }
  }

  public CostKind show_kind
  { 
    get 
    { 
      return show_kind_;
    }
    set 
    { 
      show_kind_ = value;
      // Re-renders with the stored amount so the icon follows the new kind.
      UpdateAmount(amount);
    }
  }

  public void UpdateAmount(int value)
  {
    icon_sprite_.spriteName = GetSpriteName(show_kind_);
    // In ShowHolding mode the passed value is ignored, and the count is read for the item id given
    // by the kind's numeric value.
    if(mode_ == Mode.ShowHolding)
    {
      label_.text = GameSystem.instance.data_system.user_param
                    .get_item_count((int)show_kind_).ToString();
    }
    else
    {
      label_.text = value.ToString();
    }
    
  }

	/// <summary>
	/// Refreshes on spawn with 0; in ShowHolding mode the label still shows the held count.
	/// </summary>
	protected virtual void OnSpawned()
	{
    UpdateAmount(0);
	}

}
