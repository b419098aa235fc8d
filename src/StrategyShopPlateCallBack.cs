/// <summary>
/// What a strategy shop plate calls with its goods when it is tapped.
/// </summary>
public delegate void StrategyShopPlateCallBack( StrategyShopData in_data );
