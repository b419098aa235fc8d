using UnityEngine;

namespace UIParameter
{
    /// <summary>
    /// ラベルエフェクト用オブジェクト
    /// </summary>
    [CreateAssetMenu(fileName = "LabelParam_Effect", menuName = UIParamConstants.menu_path + "Label_Effect")]
    public class LabelParamObj_Effect : LabelParamObjectBase<UIParameter.LabelParam_Effect> { }
}
