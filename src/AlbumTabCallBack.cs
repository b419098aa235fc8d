/// <summary>
/// What an album tab calls when it is pushed, with its category.
/// </summary>
public delegate void AlbumTabCallBack( AlbumTabEvent in_tab, int in_category );
