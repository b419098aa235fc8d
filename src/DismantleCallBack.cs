/// <summary>
/// What the dismantle popup calls with the choice that was tapped.
/// </summary>
public delegate void DismantleCallBack( int in_index );
