/// <summary>
/// What an album plate calls when its picture is tapped.
/// </summary>
public delegate void AlbumPlateCallBack( AlbumPlate in_plate, StillData in_data );
