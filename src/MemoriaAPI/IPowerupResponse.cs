using System.Collections.Generic;
using WebClient.Struct;

namespace MemoriaAPI
{
	/// <summary>
	/// 強化APIの応答: the powered-up memoria and the items left after paying for it.
	/// </summary>
	public interface IPowerupResponse
	{
		List<DicEvolutionCost> remained_items { get; }
		EquipData equip_result { get; }
	}
}
