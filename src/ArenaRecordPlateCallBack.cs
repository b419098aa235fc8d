/// <summary>
/// What a record plate calls when it or its detail button is tapped.
/// </summary>
public delegate void ArenaRecordPlateCallBack( ArenaRecordPlate in_plate, int in_number );
