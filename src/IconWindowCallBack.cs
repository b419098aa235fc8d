using System.Collections.Generic;

/// <summary>
/// The memoria chosen in an icon window.
/// </summary>
public delegate void IconWindowCallBack( List<UserEquipParam> in_list );
