/*
 * Serializable wrappers hold lists of dictionary entries; the abstract base takes the matching
 * list from a full dictionary payload and keeps its own copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DictionaryParamViewModeMotion
{
	[SerializeField]
	public	List<DictionaryViewModeMotion> list_				= new List<DictionaryViewModeMotion>();
}
[System.Serializable]
public class DictionaryParamWeapon
{
	[SerializeField]
	public	List<DictionaryWeapon> list_				= new List<DictionaryWeapon>();
}

public abstract class DictionaryData_TEMPLATE<T,U> : DictionaryDataBase<T,U> where T:class, new() where U:class
{
	protected	abstract List<U> list			{ get; set;				}
	void Start()
	{
		Init();
	}

	protected	abstract List<U> GetListInAll(WebClient.Struct.AllDictionary dic_struct);
	public	override void SetDictionaryData(WebClient.Struct.AllDictionary dic_struct)
	{
		// A null or empty source list leaves the current list unchanged; otherwise a new list
		// replaces it, copied from a second GetListInAll call.
		if (!GenericUtility.IsNullOrEmpty(GetListInAll(dic_struct)))			{ list	= new List<U>(GetListInAll(dic_struct));		}
	}
	/// <summary>
	/// Does nothing with the parameter.
	/// </summary>
	public override void SetParam(T in_param)
	{
	}
}
