/*
 * Serializable label effect settings, defaulting to an Outline8 effect at distance (1, 1).
 * ReflectParam writes them to the label's effectStyle and effectDistance and leaves its colours
 * unchanged.
 */
using System;
using UnityEngine;
using UIParameter;

namespace UIParameter
{
    /// <summary>
    /// エフェクトに関するパラメータ
    /// </summary>
    [Serializable]
    public class LabelParam_Effect : IUIParameter<UILabel>, ILabelParam
    {
        /// <summary>
        /// ラベルのスタイル
        /// </summary>
        [SerializeField]
        UILabel.Effect effect_style_ = UILabel.Effect.Outline8;

        /// <summary>
        /// エフェクト距離の長さ
        /// </summary>
        [SerializeField]
        Vector2 size_ = new Vector2(1f, 1f);

        public void ReflectParam(UILabel target_label)
        {
            // 影のスタイルをセット
            target_label.effectStyle = effect_style_;
            // 影の方向をセット
            target_label.effectDistance = size_;
        }
    }
}
