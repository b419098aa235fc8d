/*
 * Drives a chain component from a data source. When Source is null or empty it goes straight to
 * the next state; otherwise it switches buttons to window mode and deploys the source.
 */
using WebClient.Struct;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ログインボーナス（ログインボーナスウィンドウ）で遷移を制御
/// </summary>
public abstract partial class LoginBonusWindowChainControllerBase<TChain> : MenuPrefabBase
	where TChain : LoginBonusWindowChainBase
{
	private readonly string nextState;

	protected LoginBonusWindowChainControllerBase(string nextState = "NextBonus")
	{
		this.nextState = nextState;
	}


	/// <summary> チェインコンポーネント </summary>
	protected TChain Chain { get; private set; }


	protected abstract IEnumerable<LoginbonusData> Source { get; }


	public virtual void NextBonus()
	{
		this.NextState(this.nextState);
	}


	/// <summary>
	/// The chain is looked up before the empty check, so Chain is set even when the bonus is
	/// skipped.
	/// </summary>
	protected virtual void Start()
	{
		this.Chain = this.GetComponent<TChain>();

		var source = this.Source;
		if (source == null || !source.Any())
		{
			this.NextBonus();
			return;
		}

		GameSystem.instance.button_system.state = ButtonState.Window;
		this.Deploy(source);
	}
}
