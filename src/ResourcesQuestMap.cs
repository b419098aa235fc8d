/*
 * Quest map asset with an id, map name, camera position and rotation, and a field value.
 */
using UnityEngine;
[System.Serializable]
public class ResourcesQuestMap : ScriptableObject
{
    public int id;
    public string map_name = string.Empty;
    public Vector3 camera_pos = new Vector3(0, 0, 0);
    public Vector3 camera_rot = new Vector3(0, 0, 0);
    public float camera_field;
}
