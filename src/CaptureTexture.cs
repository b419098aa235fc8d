using UnityEngine;

/// <summary>
/// The home room drawn into a texture that the menus show behind them; end() lets it go when the home scene ends.
/// </summary>
public class CaptureTexture : MonoBehaviour
{
	[SerializeField]
	private UITexture ui_texture_ = null;		//!< 表示テクスチャ

	public void end()
	{
		ui_texture_.mainTexture = null;
	}
}
