/*
 * Page indicator dot that is white when its banner is in view and black otherwise.
 */
using UnityEngine;

public class HomeBannerPagePlate : MenuPrefabBase {

	[SerializeField]
	private UISprite page_;

	public void SetPageOn(bool in_on)
	{
		Color in_color;

		if( in_on == true ) {
			in_color = new Color(1.0f, 1.0f, 1.0f);
		}else {
			in_color = new Color(0.0f, 0.0f, 0.0f);
		}

		page_.color = in_color;
	}
}
