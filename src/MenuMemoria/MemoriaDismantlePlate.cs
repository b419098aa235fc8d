/*
 * Shows one cost entry: an icon for the master id, taken from the "Memoria" pool under
 * icon_parent_, and the amount with thousands separators.
 */
using UnityEngine;
using WebClient.Struct;

namespace MenuMemoria
{
  public class MemoriaDismantlePlate : MenuPrefabBase
  {
    [SerializeField]
    private Transform icon_prefab_;
    [SerializeField]
    private Transform icon_parent_;
    private MenuCommonIcon icon_;

    [SerializeField]
    private UILabel num_;

    public void SetPlate(DicEvolutionCost item)
    {
      SetIcon(item.master_id);
      SetNum(item.num);
    }
    private void SetIcon(int id)
    {
      PoolSystem pool = GameSystem.instance.pool_system;
      // Returning the previous icon first keeps a single icon on the plate when SetPlate is called
      // again.
      if (icon_ != null)
      {
        pool.Despawn("Memoria", icon_.transform);
      }

      Transform trs = pool.Spawn("Memoria", icon_prefab_, Vector3.zero, Quaternion.identity, icon_parent_);
      trs.localPosition = Vector3.zero;
      trs.localScale = Vector3.one;
      icon_ = trs.GetComponent<MenuCommonIcon>();
      icon_.SetIcon(id);
    }
    private void SetNum(int num)
    {
      // For 12345 this gives 12,345 under a culture that uses comma separators.
      num_.text = num.ToString("#,0");
    }
  }
}
