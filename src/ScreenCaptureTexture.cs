using System.Collections;
using UnityEngine;

/// <summary>
/// The UI texture that shows the quest scene's capture (or a flat background): reset shows or hides
/// it, inScene fades it in at speed, and is_end tells when the fade is over.
/// </summary>
public class ScreenCaptureTexture : MonoBehaviour
{
	[SerializeField]
	private UITexture			ui_texture_;		//!< 表示テクスチャ
	[SerializeField]
	private Texture				texture_;			//!< キャプチャ先
	[SerializeField]
	private float				speed_ = 1.0f;		//!< 演出速度
	private bool				is_end_ = true;

	public UITexture			ui_texture{ get{ return ui_texture_; } }
	public Texture				texture{ get{ return texture_; } }
	public float				speed{ get{ return speed_; } }
	public bool					is_end{ get{ return is_end_; } }

	public void reset( bool in_enable )
	{
		ui_texture_.alpha = in_enable ? 1.0f : 0.0f;
	}

	public void inScene()
	{
		StartCoroutine( inSceneCoroutine() );
	}

	private IEnumerator inSceneCoroutine()
	{
		is_end_ = false;
		ui_texture_.alpha = 0.0f;
		while( ui_texture_.alpha < 1.0f )
		{
			yield return null;
			ui_texture_.alpha = Mathf.Min( 1.0f, ui_texture_.alpha + Time.deltaTime * speed_ );
		}
		is_end_ = true;
	}
}
