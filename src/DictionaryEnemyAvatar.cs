/*
 * Serializable list of AvatarParam entries that DictionaryDataEnemyAvatar fills and copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryEnemyAvatar
{
	[SerializeField]
    public List<AvatarParam>list_=new List<AvatarParam>();
}
