using UnityEngine;

namespace UIParameter
{
    /// <summary>
    /// ラベルのスタイル情報のオブジェクト
    /// </summary>
    [CreateAssetMenu(fileName = "LabelParam_Style", menuName = UIParamConstants.menu_path + "Label_Style")]
    public class LabelParamObj_Style : LabelParamObjectBase<UIParameter.LabelParam_Style> { }
}
