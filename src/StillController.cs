using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one still picture full screen: loads it by still id, covers the back in black, plays the
/// "got it" effect and the scale-out, and reports a tap on the picture while its collider is on.
/// </summary>
public class StillController : MonoBehaviour
{
	[SerializeField]
	private AssetBundleSprite	still_sprite_;					//!< 静止画
	[SerializeField]
	private UILabel				get_graphic_;					//!< 獲得表示
	[SerializeField]
	private GameObject			black_back_;					//!< 黒背景
	[SerializeField]
	private BoxCollider			collider_;						//!< タップ判定
	[SerializeField]
	private Camera				camera_;						//!< 表示カメラ
	[SerializeField]
	private float				effect_time_ = 1.0f;			//!< 演出時間(秒)

	public Action				on_texture_tapped_;				//!< タップされた

	public bool					is_playing_get_effect{ get; private set; }
	public bool					is_playing_out_effect{ get; private set; }

	public int layer
	{
		set { Utility.SetLayerAll( transform, value ); }
	}

	public int base_camera_depth
	{
		set { camera_.depth = value; }
	}

	public Color get_graphic_font_color
	{
		set { get_graphic_.color = value; }
	}

	public bool collider_enabled
	{
		set { collider_.enabled = value; }
	}

	public void SetBlackBack( bool in_enable )
	{
		black_back_.SetActive( in_enable );
	}

	/// <summary>
	/// Loads the picture of still in_still_id; in_on_loaded runs when it is shown.
	/// </summary>
	public void SetAssetName( int in_still_id, Action in_on_loaded )
	{
		KeyValuePair<string, string> path_file_pair = Seven.ResourcePath.ToStillTextureLocation( in_still_id );
		still_sprite_.gameObject.SetActive( true );
		still_sprite_.transform.localScale = Vector3.one;
		still_sprite_.LoadTexture( path_file_pair.Key, path_file_pair.Value, path_file_pair.Value, false, in_on_loaded );
	}

	public void PlayGetEffect()
	{
		StartCoroutine( getEffectCoroutine() );
	}

	public void GetGraphicFadeOut()
	{
		StartCoroutine( fadeOutCoroutine() );
	}

	public void PlayScaleOut()
	{
		StartCoroutine( scaleOutCoroutine() );
	}

	/// <summary>
	/// Hides the picture and its effects, ready for the next still.
	/// </summary>
	public void Release()
	{
		StopAllCoroutines();
		is_playing_get_effect = false;
		is_playing_out_effect = false;
		get_graphic_.color = Color.clear;
		still_sprite_.transform.localScale = Vector3.one;
		still_sprite_.gameObject.SetActive( false );
	}

	// NGUI's touch on the picture.
	void OnClick()
	{
		if( collider_.enabled && on_texture_tapped_ != null )
		{
			on_texture_tapped_();
		}
	}

	private IEnumerator getEffectCoroutine()
	{
		is_playing_get_effect = true;
		yield return new WaitForSeconds( effect_time_ );
		is_playing_get_effect = false;
	}

	private IEnumerator fadeOutCoroutine()
	{
		Color color = get_graphic_.color;
		for( float time = 0.0f; time < effect_time_; time += Time.deltaTime )
		{
			get_graphic_.color = new Color( color.r, color.g, color.b, color.a * ( 1.0f - time / effect_time_ ) );
			yield return null;
		}
		get_graphic_.color = Color.clear;
	}

	private IEnumerator scaleOutCoroutine()
	{
		is_playing_out_effect = true;
		for( float time = 0.0f; time < effect_time_; time += Time.deltaTime )
		{
			still_sprite_.transform.localScale = Vector3.one * ( 1.0f - time / effect_time_ );
			yield return null;
		}
		still_sprite_.transform.localScale = Vector3.zero;
		is_playing_out_effect = false;
	}
}
