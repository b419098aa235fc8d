/*
 * Forwards each finger drag on this object to a settable callback and passes only the horizontal
 * delta.
 */
using UnityEngine;

public class MenuGachaDrag : MonoBehaviour
{
	public MenuGachaDragCallBack call_back_;

	// コールバックをセット
	public void SetDrag(MenuGachaDragCallBack call_back)
	{
		call_back_ = call_back;
	}

	// プレファブが指でドラッグされた
	void OnDrag(Vector2 vec)
	{
		if (call_back_ != null)
		{
			call_back_(vec.x);
		}
	}

}
