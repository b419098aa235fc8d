/*
 * Wraps a buff icon sprite and its turn-count label, exposing the label text, a shared draw depth
 * and the icon's local position.
 */
using UnityEngine;

public class BuffIconControl : MonoBehaviour {
    [SerializeField]
    public UISprite icon_sprite_;
    [SerializeField]
    public UILabel turn_number_label_;

    
    /// <summary>
    /// 表示するターン数
    /// </summary>
    public string turn_number_label{
        get{
            return turn_number_label_.text;
        }set{
            turn_number_label_.text = value;
        }
    }

    /// <summary>
    /// アイコンテクスチャの深度
    /// </summary>
    /// <value>The set depth.</value>
    public int SetDepth{
        set{
            icon_sprite_.depth = value;
            // The label is drawn one step above the icon, so a depth of 10 gives the icon 10 and
            // the turn number 11.
            turn_number_label_.depth = value+1;
        }
    }


    /// <summary>
    /// ポジションをセットする
    /// </summary>
    /// <param name="set_position">Set position.</param>
    public void SetIconPosition(Vector3 set_position){
        transform.localPosition = set_position;
    }

}
