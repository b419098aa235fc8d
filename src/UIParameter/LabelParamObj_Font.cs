using UnityEngine;

namespace UIParameter
{
    /// <summary>
    /// ラベルのフォント用オブジェクト
    /// </summary>
    [CreateAssetMenu(fileName = "LabelParam_Font", menuName = UIParamConstants.menu_path + "Label_Font")]
    public class LabelParamObj_Font : LabelParamObjectBase<UIParameter.LabelParam_Font> { }
}
