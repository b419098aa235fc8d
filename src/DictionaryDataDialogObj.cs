/*
 * ScriptableObject asset storing one DictionaryDialog value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataDialogObj : ScriptableObject
{
	public DictionaryDialog param_ = new DictionaryDialog();
}
