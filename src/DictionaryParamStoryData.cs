using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// story data dictionary
/// </summary>
[Serializable]
public class DictionaryParamStoryData
{
	/// <summary>
	/// Serialized list of story entries.
	/// </summary>
	[SerializeField]
	public List<DictionaryStoryData> list_ = new List<DictionaryStoryData>();
}
