using System.Collections.Generic;
using System.Linq;
using WebClient.Struct;

public abstract partial class LoginBonusWindowChainControllerBase<TChain>
{
	/// <summary>
	/// Each login bonus becomes one window of the chain, in the order given; the chain lays the windows out.
	/// </summary>
	private void Deploy(IEnumerable<LoginbonusData> source)
	{
		this.Chain.Source = source.Select(CompletedLoginBonusData.Import).ToArray();
		this.Chain.InvalidateProperties();
	}
}
