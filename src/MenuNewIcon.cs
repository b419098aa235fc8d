/*
 * Shows a "new" marker made of an arrow sprite and a label that fade together through two alpha
 * animations. SetDirection must run before SetColor, because it saves the label color that
 * SetColor reuses with alpha 1 or 0. PlayAnimation plays, reverses or inverts both animations as a
 * pair.
 */
using UnityEngine;

public class MenuNewIcon : MonoBehaviour
{
	[SerializeField]
	UISprite arrow_sprite_;
	[SerializeField]
	UILabel new_label_;
	[SerializeField]
	AlphaAnimation sprite_animation_;
	[SerializeField]
	AlphaAnimationLabel label_animation_;

  [Tooltip("Upは矢印が上向き Downは下向き")]
	public NewIconPattern icon_pattern_ = NewIconPattern.Up;

	Color label_color_;

	public void SetDirection()
	{
		label_color_ = new_label_.color;

		// Up turns the arrow 180 degrees and puts the label 26 units below; Down keeps the arrow
		// unrotated and the label 25 units above.
		if(icon_pattern_ == NewIconPattern.Up)
		{
			arrow_sprite_.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
			new_label_.transform.localPosition = new Vector3(0f, -26f, 0f);
		}
		else if(icon_pattern_ == NewIconPattern.Down)
		{
			arrow_sprite_.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			new_label_.transform.localPosition = new Vector3(0f, 25f, 0f);
		}
	}

	public void SetColor(bool active)
	{
		if(active)
		{
			arrow_sprite_.color = new Color(1f,1f,1f,1f);
      new_label_.color = new Color(label_color_.r, label_color_.g, label_color_.b, 1f);
		}
		else
		{
			// Hiding resets both animations before setting alpha to 0.
			sprite_animation_.reset();
			label_animation_.reset();

			arrow_sprite_.color = new Color(1f,1f,1f,0f);
			new_label_.color = new Color(label_color_.r, label_color_.g, label_color_.b, 0f);
		}
	}

  public void PlayAnimation(bool area_over)
	{
		//開始状態のとき
		if(!area_over && !sprite_animation_.enabled && !label_animation_.enabled)
		{
			sprite_animation_.reverse();
			label_animation_.reverse();
		}
		//終了状態のとき
		else if(area_over && !sprite_animation_.enabled && !label_animation_.enabled)
		{
			sprite_animation_.play();
			label_animation_.play();
		}
		//再生中
		else if(sprite_animation_.enabled && label_animation_.enabled)
		{
			sprite_animation_.invert(!area_over);
			label_animation_.invert(!area_over);
		}
	}
}
