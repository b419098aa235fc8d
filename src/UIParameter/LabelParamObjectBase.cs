/*
 * Generic asset base that holds one serialized parameter of type T and applies it to a label by
 * delegating ReflectParam to that parameter.
 */
using UnityEngine;
using UIParameter;

namespace UIParameter
{
    /// <summary>
    /// ラベルの機能に関するパラメータオブジェクトの共通処理
    /// LabelParamObj〜を作るときはこっちを継承
    /// </summary>
    [System.SerializableAttribute]
    public class LabelParamObjectBase<T> : LabelParamObjectType where T : ILabelParam
    {
        public T param_;
        public override void ReflectParam(UILabel target_label)
        {
            param_.ReflectParam(target_label);
        }
    }
}
