/*
 * Declares the link pair dictionary, a DictionaryData_TEMPLATE specialization that reads
 * AllDictionary's link_pair_data table into list_, with content_id and content_id_pair named as
 * int fields in the list attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

[System.Serializable]
public class DictionaryLinkPair {}

public class DictionaryDataLinkPair: DictionaryData_TEMPLATE<DictionaryLinkPair, DicLinkPairData>
{
	[NamedListElementMulti( new System.Object[]{ typeof(int), "content_id",
	                                             typeof(int), "content_id_pair"
											   } )]
	public List<DicLinkPairData>	list_;
	
	/// <summary>
	/// Gives the base class access to list_.
	/// </summary>
	override protected List<DicLinkPairData> list
	{
		get	{ return list_; }
		set	{ list_ = value; }
	}
	
	override protected List<DicLinkPairData> GetListInAll( AllDictionary dic_struct )
	{
		return dic_struct.link_pair_data;
	}
}
