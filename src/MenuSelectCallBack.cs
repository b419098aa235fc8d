using UnityEngine;

/// <summary>
/// Two units were chosen (the first and the second).
/// </summary>
public delegate void MenuSelectCallBack( GameObject in_primary, GameObject in_secondary );
