/*
 * Wraps one NGUI UISprite for menu windows, with virtual setters for size, depth, tint and a
 * two-color gradient that subclasses may override.
 */
using UnityEngine;

//----------------------------------------------------------------------
//! @brief	  メニュー用ウィンドウベースクラス
//! @details  メニュー用のパネル描画を統括するクラス
//!			  テクスチャのサイズ変更や表示深度設定や色の変更が行える。
//! @attention 最初にSetSize()でテクスチャのサイズを設定しないとパネルが表示
//!			   されないので注意 
//----------------------------------------------------------------------
public class MenuWindowBase : UnityEngine.MonoBehaviour
{
	// ウィンドウ描画でベースとなるNGUIのSprite
	[SerializeField]
	protected UISprite window_sprite_ = null;

    //! テクスチャサイズを設定する
    public virtual void SetSize(int width, int height)
    {
		window_sprite_.width  = width;
		window_sprite_.height = height;
    }

    //! スプライトの深度を設定する
    public virtual void Depth(int depth)
    {
        window_sprite_.depth = depth;
    }

    //! パネルの色を単色グラデーションに設定する
    public virtual void SetColor(UnityEngine.Color color)
    {
        // Only the tint changes; applyGradient is left as it is, so a gradient enabled by
        // SetGradientColor stays on.
        window_sprite_.color = color;
    }

	//! パネルの上部下部を別々にグラデーションを設定する
	public virtual void SetGradientColor(Color top, Color bottom)
	{
		// フラグを立てないとグラデーションは適用されない。
		window_sprite_.applyGradient = true;
		window_sprite_.gradientTop = top;
		window_sprite_.gradientBottom = bottom;
	}
}
