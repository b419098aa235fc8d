/*
 * Serializable holder for a list of CharacterParam entries from the BattleParam namespace,
 * starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleParam;
using WebClient.API.master;
using WebClient.Struct;

[Serializable]
public class DictionaryParamEnemyParam
{
	[SerializeField]
    public List<CharacterParam>list_=new List<CharacterParam>();
}
