/// <summary>
/// Called when a home launcher button is pushed, with its launcher type (LauncherButtonType) and whether it is open.
/// </summary>
public delegate void LauncherCallBack(int launcher_type, int is_open);
