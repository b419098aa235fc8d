/*
 * Serializable wrapper that holds the list of accessory dictionary entries for JSON.
 */
using System.Collections.Generic;

using UnityEngine;


[System.Serializable]
public class DictionaryParamAccessory
{
    [SerializeField]
    public List<DictionaryAccessory>    list_   = new List<DictionaryAccessory>();
}
