/*
 * Editor asset wrapping one AvatarEquipment in param_, created from the ScriptableObject menu.
 */
using UnityEngine;
using UnityEngine.UI;

// 装備オブジェクトののパスを作るの使うクラス。Assetsフォルダに生成して使う
[CreateAssetMenuAttribute(fileName = "AvatarEquipmentObj", menuName = "ScriptableObject/AvatarEquipmentObj", order = 0)]

public class AvatarEquipmentObj : ScriptableObject {
	public AvatarEquipment param_ = new AvatarEquipment();
}
