/*
 * Fills two labels: the detail text, and a point pair shown in parentheses.
 */
using UnityEngine;

public class SetDetailText : MonoBehaviour {

    [SerializeField]
    UILabel detail_text_;

    [SerializeField]
    UILabel achievement_text_;

	public void SetDetailData(string text, int need_point, int current_point_)
    {
        detail_text_.text = text;
        // The format is (need/current). For example, need_point 10 and current_point_ 3 give
        // "(10/3)".
        achievement_text_.text = "(" + need_point.ToString() +"/"+ current_point_.ToString() + ")";
    }
}
