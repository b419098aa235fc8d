/*
 * Serializable label colour settings, both defaulting to white. ReflectParam copies them onto a
 * UILabel's color and effectColor, and read-only properties expose them to IFontColor users.
 */
using UnityEngine;
using UIParameter;
using System;

namespace UIParameter
{
    /// <summary>
    /// ラベルの色に関するパラメータをまとめたクラス
    /// </summary>
    [Serializable]
    public class LabelParam_Color : IUIParameter<UILabel>, IFontColor, ILabelParam
    {
        /// <summary>
        /// 文字色
        /// </summary>
        [SerializeField]
        Color main_color_ = Color.white;
        public Color main_color { get { return main_color_; } }

        /// <summary>
        /// アウトラインのような部分の色
        /// </summary>
        [SerializeField]
        Color effect_color_ = Color.white;
        public Color effect_color { get { return effect_color_; } }

        public void ReflectParam(UILabel target_label)
        {
            target_label.color = main_color_;
            target_label.effectColor = effect_color_;
        }
    }
}
