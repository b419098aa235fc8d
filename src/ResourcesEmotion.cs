/*
 * Emotion asset holding an id, a character id, an icon name and a list of ints.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ResourcesEmotion : ScriptableObject
{
    public int id_;                             /// エモーションID.     
    public int character_id_;                   ///キャラクターID.     
    public string icon_name_ = string.Empty;    ///アイコン画像名.
    public List<int> ability_ = new List<int>();///使用可能キャラクター.    
}
