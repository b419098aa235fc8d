/*
 * Asset that wraps a LabelParam_Color, applies it to labels through its base class, and exposes
 * the main and effect colours for IFontColor users.
 */
using UnityEngine;
using UIParameter;

namespace UIParameter
{
    /// <summary>
    /// ラベルのカラー情報オブジェクト
    /// </summary>
    [CreateAssetMenu(fileName = "LabelParam_Color", menuName = UIParamConstants.menu_path + "Label_Color")]
    public class LabelParamObj_Color : LabelParamObjectBase<LabelParam_Color>, IFontColor
    {
        public Color main_color { get { return param_.main_color; } }
        public Color effect_color { get { return param_.effect_color; } }
    }
}
