/*
 * One banner in the home scroller: HomeBanner's OnInitializeItem calls Init, which gives it a
 * texture, its banner index and the scroll view it drags, and PushBanner passes that index back to
 * OnBannerTapped.
 */
using UnityEngine;

public class HomeBannerPlate : MenuPrefabBase
{
	[SerializeField]
	private UITexture texture_;
	[SerializeField]
	private BoxCollider collider_;
	[SerializeField]
	private MenuDragScrollView scroll_dragger_;

	private HomeBanner parent_;
	private int index_;

	// 初期化
	public void Init(HomeBanner parent, UIScrollView scroll, Texture2D tex, int index)
	{
		parent_ = parent;
		index_ = index;

		texture_.mainTexture = tex;

		scroll_dragger_.scrollView = scroll;

		// Resizes the widget to match the new texture.
		texture_.MakePixelPerfect();
	}

	// プレートのプロパティ
	public bool collider_enabled
	{
		get { return collider_.enabled;	}
		set { collider_.enabled = value; }
	}

	// プレートを押した時の処理
	private void PushBanner()
	{
		parent_.OnBannerTapped(index_);
	}

	// プレートの廃棄
	private void OnDestroy()
	{
		texture_.mainTexture = null;
	}
}
