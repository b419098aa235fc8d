/*
 * Stores a localization key and insertion texts and applies both to a LocalizeUILabel.
 * LocalizeLabelParamObject wraps one as a ScriptableObject asset so the settings can be shared.
 */
using UnityEngine;

namespace UIParameter
{
	[System.Serializable]
	public class LocalizeLabelParam
		: ILocalizeLabelParam
	{
		// フィールド
		public string key_ = string.Empty;
		[SerializeField]
		private string[] insert_texts_ = null;

		/// <summary>
		/// Returns a clone, so changes to the returned array do not alter the stored texts.
		/// </summary>
		public string[] insert_texts{ get{ return insert_texts_.Clone() as string[]; } }

		/// <summary>
		/// テキスト反映
		/// </summary>
		public void ReflectParam( LocalizeUILabel target )
		{
			target.Key = key_;
			// Hands over the stored array itself, not the clone that the insert_texts getter
			// makes.
			target.InsertText = insert_texts_;
		}
	}

	[CreateAssetMenu( fileName = "LocalizeLabelParam", menuName = "ScriptableObject/UIParameter/LocalizeLabelParam" )]
	public class LocalizeLabelParamObject
		: ScriptableObject
		, ILocalizeLabelParam
	{
		public LocalizeLabelParam param_ = null;

		/// <summary>
		/// テキスト反映
		/// </summary>
		public void ReflectParam( LocalizeUILabel target )
		{
			param_.ReflectParam( target );
		}
	}

}	// namespace UIParameter
