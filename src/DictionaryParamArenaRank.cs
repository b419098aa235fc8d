/*
 * Serializable wrapper that holds the list of arena rank dictionary entries for JSON.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class DictionaryParamArenaRank
{
    [SerializeField]
    public List<DictionaryArenaRank>    list_   = new List<DictionaryArenaRank>();
}
