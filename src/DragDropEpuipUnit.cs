/*
 * Equip drag unit whose empty OnClone skips the base's copy of the release callback.
 */
using UnityEngine;

public class DragDropEpuipUnit : DragDropUnitBase {
    protected override void OnClone(GameObject original)
    {
    }

}
