/*
 * Keeps the raw requirement entries and builds a RequirementTuple for one id from those whose
 * content_id matches; the list property is the storage the template base reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Linq = System.Linq;

/// <summary>
/// リクワイアメント 必要素材
/// </summary>
[Serializable]
public class DictionaryRequirement
{
}

[Serializable]
public class DictionaryDataRequirement : DictionaryData_TEMPLATE<DictionaryRequirement, WebClient.Struct.DicRequirement>
{
    public List<WebClient.Struct.DicRequirement> list_;

    public RequirementTuple GetRequirement(int requirer_id)
    {
        // No match yields a tuple with empty lists, whose HasRequirement is false.
        return new RequirementTuple(requirer_id,
                Linq.Enumerable.Where(list_,
                dic => dic.content_id == requirer_id
            ).ToList());
    }

    protected override List<WebClient.Struct.DicRequirement> GetListInAll(WebClient.Struct.AllDictionary dic_struct)
    {
        return dic_struct.requirement;
    }

    protected override List<WebClient.Struct.DicRequirement> list {
        get {
            return list_;
        }
        set {
            list_ = value;
        }
    }
}
