using System.Collections.Generic;
using WebClient.Struct;

/// <summary>
/// What the summon window calls with the summons that were picked.
/// </summary>
public delegate void SummonWindowCallBack( List<SummonData> in_list );
