/*
 * Serializable font settings: a bitmap UIFont and a font size defaulting to 37, limited to 1–100
 * in the Inspector. ReflectParam writes both to the label.
 */
using System;
using UnityEngine;
using UIParameter;

namespace UIParameter
{
    /// <summary>
    /// ラベルのフォント情報
    /// </summary>
    [Serializable]
    public class LabelParam_Font : IUIParameter<UILabel>, ILabelParam
    {
        /// <summary>
        /// UIのフォント
        /// </summary>
        [SerializeField]
        UIFont ui_font_;

        /// <summary>
        /// フォントのサイズ
        /// </summary>
        [SerializeField, Range(1, 100)]
        int font_size_ = 37;

        /// <summary>
        /// Range limits only Inspector edits. ui_font_ is assigned to bitmapFont even when it is
        /// null.
        /// </summary>
        public void ReflectParam(UILabel target_label)
        {
            target_label.bitmapFont = ui_font_;
            target_label.fontSize = font_size_;
        }
    }
}
