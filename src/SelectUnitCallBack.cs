/// <summary>
/// What a select unit calls when it is tapped (or long tapped).
/// </summary>
public delegate void SelectUnitCallBack( MenuSelectUnit in_unit );
