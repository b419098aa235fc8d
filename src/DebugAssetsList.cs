/*
 * A ScriptableObject asset that holds a serialized list of Unity object references.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugAssetsList : ScriptableObject
{
    public List<UnityEngine.Object> debug_resouses_list = new List<UnityEngine.Object>();
}
