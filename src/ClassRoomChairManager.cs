/*
 * Adds a ClassRoomChairContorol to each child of chars_object_, files it into one of five rows by
 * the integer after the first underscore in its name, then name-sorts each row and drops its first
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassRoomChairManager : MonoBehaviour {
    [SerializeField] Transform chars_object_;

    public List<List<ClassRoomChairContorol>> chars_list_ = new List<List<ClassRoomChairContorol>>();

    private void Start() {
        for(int i = 0; i < 5; i++)
            chars_list_.Add(new List<ClassRoomChairContorol>());

        foreach(Transform child in chars_object_)
        {
            string[] split = child.name.Split('_');
            // A row above 4 throws here; a negative row is skipped.
            int row = int.Parse(split[1]);
            if(row >= 0)
            {
                chars_list_[row].Add(child.gameObject.AddComponent<ClassRoomChairContorol>());
            }
        }

        foreach(List<ClassRoomChairContorol> list in chars_list_)
        {
            list.Sort(
                delegate (ClassRoomChairContorol a, ClassRoomChairContorol b) {
                    return string.Compare(a.name, b.name);
                }
            );

            // Every row must hold at least one chair, or RemoveAt throws.
            list.RemoveAt(0);
        }
    }
}
