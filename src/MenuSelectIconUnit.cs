/*
 * Keeps a single icon copy under its own transform, taken from the "Menu" pool. SetIcon returns
 * any earlier copy to the pool, then spawns a weapon or costume prefab filled from the source
 * icon's data, or clones the source itself when it has no data or id 0. The copy is placed at unit
 * scale at the origin, its box collider is turned off so it takes no taps, and its parent panel is
 * refreshed.
 */
using UnityEngine;

public class MenuSelectIconUnit : MonoBehaviour
{
  [SerializeField]
	Transform weapon_prefab_;
	[SerializeField]
	Transform costume_prefab_;

	Transform child_icon_;

	protected MenuSelectWindow window_;

  protected PoolSystem pool_system_;
  
	public void Reset()
	{
		// Clearing the field keeps a later call from despawning the same transform again.
		if(child_icon_ != null)
		{
      GameSystem.instance.pool_system.Despawn("Menu", child_icon_, 0f);
			child_icon_ = null;
		}
	}

	public void SetIcon(Transform t)
	{
		Reset();

		MenuIconBase icon_base = t.GetComponent<MenuIconBase>();
		UserEquipParam param = icon_base.GetEquipData();

		if(param != null)
		{
			if(param.id != 0)
			{
				if(param.kind_ == MemoriaKind.Weapon)
				{
					child_icon_ = GameSystem.instance.pool_system.Spawn("Menu", weapon_prefab_, Vector3.zero, Quaternion.identity, transform);
				}
				else if(param.kind_ == MemoriaKind.Costume)
				{
					child_icon_ = GameSystem.instance.pool_system.Spawn("Menu",costume_prefab_, Vector3.zero, Quaternion.identity, transform);
				}

				SetIconData(param);
			}
			else
			{
				child_icon_ = GameSystem.instance.pool_system.Spawn("Menu",t, Vector3.zero, Quaternion.identity, transform);
			}
		}
		else
		{
			child_icon_ = GameSystem.instance.pool_system.Spawn("Menu",t, Vector3.zero, Quaternion.identity, transform);
		}

		child_icon_.localScale = Vector3.one;
		child_icon_.localPosition = Vector3.zero;

		BoxCollider col = child_icon_.GetComponent<BoxCollider>();
		if(col != null)
		{
			col.enabled = false;
		}

    Utility.RefreshParentPanel(child_icon_);
	}

	public void SetIconData(UserEquipParam data, string obj_name = null)
	{
    // Needs a child spawned from a prefab that carries MenuEquipIconBase; a null obj_name keeps
    // the current name.
    child_icon_.GetComponent<MenuEquipIconBase>().InitIcon(data);
		if(obj_name != null)
		{
			child_icon_.name = obj_name;
		}
	}
}
