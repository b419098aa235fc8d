using UnityEngine;

/// <summary>
/// エンブレムの詳細
/// </summary>
public class EmblemSubEffectDetail : MonoBehaviour
{
	[SerializeField]
	private UILabel sub_effect_label_;

	/// <summary>
	/// エンブレムの詳細設定
	/// </summary>
	public void SetSubEffect( string text )
	{
		// Replaces the label text as given, with no lookup.
		sub_effect_label_.text = text;
	}
}
