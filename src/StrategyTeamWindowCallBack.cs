/// <summary>
/// What a strategy team window calls when it is tapped.
/// </summary>
public delegate void StrategyTeamWindowCallBack( MenuStrategyTeamWindow in_window );
