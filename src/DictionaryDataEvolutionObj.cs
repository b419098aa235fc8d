/*
 * ScriptableObject asset storing one DictionaryEvolution value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataEvolutionObj : ScriptableObject
{
	public DictionaryEvolution param_ = new DictionaryEvolution();
}
