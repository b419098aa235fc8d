/*
 * Spawns a treasure-box drop from the shared pool under the "DropItem" pool name, along with the
 * stone behind it, the rare falling effect and the landing effect, and parents each one under a
 * given transform. Each spawn is kept in its own field, which holds only the most recent object of
 * that kind. DestroyDropTreasureBox returns every tracked object to the same pool and clears its
 * field. SetView switches every tracked object between the "Enemy" layer and layer 0.
 */
using UnityEngine;

public class DropModelControl : MonoBehaviour
{
	// シャドウ初期設定
	const string shadow_pass = "Prefabs/Battle/BlobShadow";

	[SerializeField] public GameObject item_box_prefab_normal;			// ドロップ本体 ドロップテーブルでrealityが0
	[SerializeField] public GameObject item_box_prefab_rare;			// ドロップ本体 ドロップテーブルでrealityが1
	[SerializeField] public GameObject stone_prefab;					// ドロップの後ろに出るハコ
	[SerializeField] public GameObject item_box_rare_drop_effect;		// レアの宝箱の降ってくるエフェクト
	[SerializeField] public GameObject item_box_ground_effect;			// 宝箱の着地エフェクト
	[SerializeField] public GameObject shadow_prefab;

	GameObject drop_item;			// 宝箱のオブジェクト
	GameObject ground_effect;		// 宝箱の着地エフェクト
	GameObject rare_effect;			// レアの宝箱の降ってくるエフェクト

	// ドロップテーブルで指定されているレアリティ
	enum item_box_reality
	{
		NORMAL,
		RARE
	};
	
	GameObject drop_stone;											// 宝箱の後ろに出るハコ

	// 宝箱のセット
	public void SetDropItemBox(Transform target_transform, int reality)
	{
		GameObject set_prefab = null;
		// A reality of 0 selects the normal prefab, and every other value selects the rare one,
		// including 1, negatives and out-of-range numbers.
		if (reality == (int)item_box_reality.NORMAL){
			set_prefab = item_box_prefab_normal;
		} else {
			set_prefab = item_box_prefab_rare;
		}
		
		// The box is spawned at the origin with no parent and then reparented, so the local reset
		// below places it exactly on the target.
		drop_item = GameSystem.instance.pool_system.Spawn ("DropItem", set_prefab.transform, new Vector3(0f, 0f, 0f), Quaternion.identity, null).gameObject;

		drop_item.transform.parent = target_transform.transform;
		drop_item.transform.localRotation = new UnityEngine.Quaternion (0f, 0f, 0f, 0f);
		drop_item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

	// レアの宝箱のエフェクトセット
	public void SetRareBoxEffect(Transform target_transform, int reality, Transform camera_parent)
	{
		rare_effect = GameSystem.instance.pool_system.Spawn ("DropItem", item_box_rare_drop_effect.transform, new Vector3(0f, 0f, 0f), Quaternion.identity, null).gameObject;

		// This effect is attached under the camera parent rather than the drop target, so it moves
		// with the camera.
		rare_effect.transform.parent = camera_parent;
		rare_effect.transform.localEulerAngles = Vector3.zero;
		rare_effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

	// 宝箱の着地エフェクト
	public void SetBoxGroundEffect(Transform target_transform, int reality)
	{
		ground_effect = GameSystem.instance.pool_system.Spawn ("DropItem", item_box_ground_effect.transform, new Vector3(0f, 0f, 0f), Quaternion.identity, null).gameObject;

		ground_effect.transform.parent = target_transform.transform;
		ground_effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

	// ストーンのセット
	public void SetDropStone(Transform target_transform)
	{
		drop_stone = GameSystem.instance.pool_system.Spawn ("DropItem", stone_prefab.transform, new Vector3(0f, 0f, 0f), Quaternion.identity, null).gameObject;

		drop_stone.transform.parent = target_transform.transform;
		drop_stone.transform.localScale = new UnityEngine.Vector3 (1f, 1f, 1f);
		// The stone keeps unit scale under the target and sits 1.2 units above it along the
		// target's local Y axis.
		drop_stone.transform.localPosition = new Vector3(0.0f, 1.2f, 0.0f);
	} 

	// オブジェクト削除
	public void DestroyDropTreasureBox()
	{
		// Every despawn is null-guarded and clears its field afterwards, so calling this twice, or
		// before any Set call, has no effect.
		if (drop_stone != null) {
			GameSystem.instance.pool_system.Despawn("DropItem", drop_stone.transform, 0f);
			drop_stone = null;
		}
		
		if (drop_item != null) {
			GameSystem.instance.pool_system.Despawn("DropItem", drop_item.transform, 0f);
			drop_item = null;
		}

		if (ground_effect != null) {
			GameSystem.instance.pool_system.Despawn("DropItem", ground_effect.transform, 0f);
			ground_effect = null;
		}

		if (rare_effect != null) {
			GameSystem.instance.pool_system.Despawn("DropItem", rare_effect.transform, 0f);
			rare_effect = null;
		}
		
	}

	// 表示
	public void SetView(bool active)
	{
		// レイヤー変更（敵と同じ）
		int layer = 0;
		// True puts the drop on the same layer as the enemies, and false puts it on layer 0.
		if (active == true) {
			layer = LayerMask.NameToLayer ("Enemy");
		} else {
			layer = 0;	 // Default
		}
		
		if (drop_stone != null) {
			Utility.SetLayerAll(drop_stone.transform, layer);
		}
		
		if (drop_item != null) {
			Utility.SetLayerAll(drop_item.transform, layer);
		}

		if (ground_effect != null) {
			Utility.SetLayerAll(ground_effect.transform, layer);
		}

		if (rare_effect != null) {
			Utility.SetLayerAll(rare_effect.transform, layer);
		}
		
	}

}
