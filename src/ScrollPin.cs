/*
 * Marks the current page pin white and all other pins black.
 */
using UnityEngine;

public class ScrollPin : MonoBehaviour {
	
	[SerializeField]
	private UISprite pin_sprite_ = null;

	public void SetPinColor(bool page_active){
		if(page_active){
			pin_sprite_.color = Color.white;
		}
		else{
			pin_sprite_.color = Color.black;
		}
	}
}
