/*
 * Applies each VolumAnimation tween value as the alpha of the UIWidget on the same object.
 */
using UnityEngine;

public class WigetAlphaConverter : MonoBehaviour
{
	private UIWidget widget_;

	private void Awake()
	{
		this.widget_ = base.GetComponent<UIWidget>();
		var anime = base.GetComponent<VolumAnimation>();
		anime.OnTween += this.SetVal;
	}

	private void SetVal(float val)
	{
		this.widget_.alpha = val;
	}
}
