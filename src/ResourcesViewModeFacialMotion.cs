/*
 * View-mode facial expression asset: id, open level, eye, eyebrow and mouth ids, and an icon name.
 */
using UnityEngine;

[System.Serializable]
public class ResourcesViewModeFacialMotion : ScriptableObject 
{
    public int id;
    public int open_level;
    public int eye_id;
    public int eyebrow_id;
    public int mouth_id;
    public string icon_name = string.Empty;            /// アイコン画像名
}
