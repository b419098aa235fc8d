/*
 * Spawns six plate objects under an EndlessScroll and sets its index range to 0 through 9, so the
 * plates are reused across ten items. Each LateUpdate averages the plates' local y and calls
 * WrapContent when that average plus the scroll parent's y is more than half an item away from
 * zero. For example, itemSize 130, average -200 and parent 100 give 100, which is above 65.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfficialInformationList : MonoBehaviour 
{
  public const int MAX_PLATE_NUM = 6;
  public const int CREATE_PLATE_NUM = 10;

  [SerializeField] private Common.UI.EndlessScroll plate_root_;
  [SerializeField] private Transform spawn_prefab_;
  List<Transform> spawn_list = new List<Transform>();

  //親より渡される親密度の段階
  public int intimacy_level_ {get; set; }


  public void CreatePlate()
  {
    SpawnPlate();

    plate_root_.SortFromMinIndex();
    plate_root_.minIndex = 0;
    plate_root_.maxIndex = CREATE_PLATE_NUM-1;
    plate_root_.mScroll.ResetPosition();
  }

  private void SpawnPlate()
  {
    int max = MAX_PLATE_NUM;

    for (int i = 0; i < max; ++i)
    {
      Transform plate = GameSystem.instance.pool_system.Spawn("Menu", spawn_prefab_, Vector3.zero, Quaternion.identity, plate_root_.transform);
      plate.localPosition = Vector3.zero;
      plate.localScale = Vector3.one;
      spawn_list.Add(plate);
    }
  }

  private void OnInitializeItem(GameObject go, int warp_index, int real_index)
  {
    // Turning the object off and on again reruns its OnDisable and OnEnable when an item is
    // reassigned.
    go.SetActive(false);
    go.SetActive(true);
  }

  void LateUpdate()
  {
    float sum = 0;

    foreach(Transform trans in spawn_list)
    {
      sum += trans.transform.localPosition.y;
    }

    // Before CreatePlate the list is empty, so 0/0 gives NaN, the comparison below is false and
    // nothing wraps.
    sum /= spawn_list.Count;

    if (Mathf.Abs(sum + plate_root_.transform.parent.localPosition.y) > plate_root_.itemSize/2)
    {
      plate_root_.WrapContent();
    }
  }
}
