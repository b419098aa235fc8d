/// <summary>
/// Whether a memoria may be chosen in an icon window.
/// </summary>
public delegate bool IsSelectableCallBack( UserEquipParam in_param );
