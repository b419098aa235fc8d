/*
 * Serializable wrapper that holds the list of awake cost dictionary entries for JSON.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class DictionaryParamAwakeCost
{
    [SerializeField]
    public List<DictionaryAwakeCost>    list_   = new List<DictionaryAwakeCost>();
}
