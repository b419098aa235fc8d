/*
 * Holds one avatar equipment entry as an editor-created asset: bundle name, model sizing, face and
 * hair ids, and pieces to attach, copied by AvatarEquipmentClass.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

// 装備データ格納
[CreateAssetMenuAttribute(fileName = "AvatarEquipment", menuName = "ScriptableObject/AvatarEquipment", order = 0)]

public class AvatarEquipment : ScriptableObject {
	public string pass;
	public string enemy_model_name = string.Empty;
	public EnemySize enemy_size_type;
	public float model_size = 1f;
	public float model_offset = 0f;
	public float shadow_scale = 1f;
	public int id;
	public int set_face_id_;
	public int set_hair_id_;
	public bool face_active = true;
	public AvatarKind avatar_kind;

	public List<SetObject> setObjectList = new List<SetObject>();
}
