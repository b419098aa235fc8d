/*
 * Writes a string into the serialized labels, one character each in list order; in_text needs at
 * least as many characters as there are labels, or Substring throws.
 */
using System.Collections.Generic;
using UnityEngine;



public class QuestResultEffect : MonoBehaviour {
    //--------------------------
    [SerializeField]
    private List<UILabel> label_list_ = new List<UILabel>();
    //-------------------------

    public void setText(string in_text) {
        int char_index = 0;

        foreach(UILabel label in label_list_) {
            label.text = in_text.Substring(char_index, 1);
            char_index++;

        }
    }


}
