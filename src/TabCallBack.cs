/// <summary>
/// What a challenge tab calls when it is pressed: the tab, its category and whether it was already active.
/// </summary>
public delegate void TabCallBack( ChallengeTabEvent in_tab_event, int in_type, bool in_active );
