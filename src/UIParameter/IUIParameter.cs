/*
 * Defines parameter sets that copy stored settings onto a UI widget through ReflectParam, each
 * interface typed by the widget class it targets. SpriteParam holds an atlas, sprite name and tint
 * for a UISprite. SpriteParamObject wraps one as a ScriptableObject asset so several widgets can
 * share the same settings. LabelParam_Style sets only a label's font style.
 */
using UnityEngine;

namespace UIParameter
{
	/// <summary>
	/// どういうUIParamをもってるか
	/// </summary>
	public interface IUIParameter<UIClass>
	{
		void ReflectParam( UIClass target );
	}

	public interface ISpriteParam : IUIParameter<UISprite>{}
	public interface ILabelParam : IUIParameter<UILabel>{}
	public interface ILocalizeLabelParam : IUIParameter<LocalizeUILabel>{}

	#region SpriteParam

	[System.Serializable]
	public class SpriteParam
		: ISpriteParam
	{
		// フィールド
		[SerializeField]
		private UIAtlas atlas_;
		[SerializeField]
		private string sprite_name_;
		/// <summary>
		/// Defaults to white when no tint is set in the inspector.
		/// </summary>
		[SerializeField]
		private Color color_tint_ = Color.white;

		// パラメータ反映
		public void ReflectParam( UISprite target )
		{
			target.atlas = atlas_;
			target.spriteName = sprite_name_;
			target.color = color_tint_;
		}
	}

	[CreateAssetMenu( fileName = "SpriteParam", menuName = "ScriptableObject/UIParameter/SpriteParam" )]
	public class SpriteParamObject
		: ScriptableObject
		, ISpriteParam
	{
		// フィールド
		public SpriteParam param_ = null;

		// パラメータ反映
		public void ReflectParam( UISprite target )
		{
			// param_ starts null and must be assigned in the asset before this is called.
			param_.ReflectParam( target );
		}
	}

	#endregion	// SpriteParam

	#region LabelParam_Style

	[System.Serializable]
	public class LabelParam_Style
		: IUIParameter<UILabel>
		, ILabelParam
	{
		// フィールド
		[SerializeField]
		FontStyle style_;

		// パラメータ反映
		public void ReflectParam( UILabel target_label )
		{
			target_label.fontStyle = style_;
		}
	}

	#endregion	// LabelParam_Style

}	// namespace UIParameter
