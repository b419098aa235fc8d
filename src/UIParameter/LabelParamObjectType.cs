/*
 * Abstract ScriptableObject root that lets any label parameter asset be applied to a UILabel
 * through ReflectParam.
 */
using UnityEngine;
using UIParameter;

namespace UIParameter
{
    /// <summary>
    /// 全てのLabelParamObjectの基底
    /// </summary>
    public abstract class LabelParamObjectType : ScriptableObject, IUIParameter<UILabel>, ILabelParam
    {
        public abstract void ReflectParam(UILabel target_label);
    }
}
