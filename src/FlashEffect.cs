/*
 * Exposes a flash effect's body object and sprite for other code to drive.
 */
using UnityEngine;

/// <summary>
/// フラッシュ処理用のスクリプト
/// </summary>
public class FlashEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject body_ = null;

	[SerializeField]
	private UISprite sprite_ = null;
	public GameObject body => body_;
	public UISprite sprite => sprite_;
}
