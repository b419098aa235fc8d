/// <summary>
/// A memoria that may not be chosen was pushed in an icon window.
/// </summary>
public delegate void PushUnSelectableCallBack( UserEquipParam in_param );
