/*
 * The sections of one difficulty of a chapter, in server order.
 */
using System;
using System.Collections.Generic;

/// 難易度毎のセクション一覧
[Serializable]
public class DictionarySectionArray
{
	public List<DictionarySectionData> secsion_list = new List<DictionarySectionData>();
}
