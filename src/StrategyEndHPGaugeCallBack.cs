/// <summary>
/// What a strategy character icon calls when its HP gauge has finished moving.
/// </summary>
public delegate void StrategyEndHPGaugeCallBack();
