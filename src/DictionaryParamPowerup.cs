/*
 * Serializable holder for the list of DictionaryPowerup entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DictionaryParamPowerup
{
    [SerializeField]
    public List<DictionaryPowerup> list_ = new List<DictionaryPowerup>();
}
