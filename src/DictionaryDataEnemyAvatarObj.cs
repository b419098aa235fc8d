/*
 * Unity asset type that holds a single serialized AvatarParam.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataEnemyAvatarObj:ScriptableObject
{
	public AvatarParam param_;
}
