/// <summary>
/// What the strategy team calls when a shop item's effect has been shown on a party.
/// </summary>
public delegate void StrategyShopEndCallBack( int in_number );
