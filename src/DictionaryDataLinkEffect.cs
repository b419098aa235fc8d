/*
 * Declares the link effect dictionary as a DictionaryData_TEMPLATE specialization whose entries
 * come from the link_effect_data table of AllDictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

[System.Serializable]
public class DictionaryLinkEffect {}

public class DictionaryDataLinkEffect: DictionaryData_TEMPLATE<DictionaryLinkEffect, DicLinkEffectData>
{
	[NamedListElement_Int("link_effect_data_id")]
	public List<DicLinkEffectData>	list_;
	
	/// <summary>
	/// Exposes the serialized list_ field to the base class through the list property.
	/// </summary>
	override protected List<DicLinkEffectData> list
	{
		get	{ return list_; }
		set	{ list_ = value; }
	}
	
	override protected List<DicLinkEffectData> GetListInAll( AllDictionary dic_struct )
	{ 
		return dic_struct.link_effect_data;
	}
}
