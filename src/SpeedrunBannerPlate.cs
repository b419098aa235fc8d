/*
 * Holds one banner's texture, index and tap callback. SetData binds them and enables the collider
 * only for active banners. PushBanner reports the stored index, so SetData must run first.
 */
using UnityEngine;

public class SpeedrunBannerPlate : MonoBehaviour {

	public System.Action<int> call_back_;

	[SerializeField]
	private UITexture texture_;
	[SerializeField]
	private BoxCollider collider_;
	
	
	private int index_;
	
	public void SetData( Texture2D texture , int index , bool active , System.Action<int> call_back )
	{
		call_back_ = call_back;
		texture_.mainTexture = texture;
		texture_.MakePixelPerfect();
		index_ = index;
		collider_.enabled = active;
	}
	
	public void PushBanner()
	{
		call_back_( index_ );
	}
}
