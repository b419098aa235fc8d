using UnityEngine;

namespace UIParameter
{
	/// <summary>
	/// 文字色を持つパラメータ (text colour and the colour of its outline or shadow)
	/// </summary>
	public interface IFontColor
	{
		Color main_color { get; }
		Color effect_color { get; }
	}
}
