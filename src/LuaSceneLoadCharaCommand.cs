///<summary>
///キャラデータ読み込み: the download command's arguments, from data already downloaded.
///</summary>
public class LuaSceneLoadCharaCommand : LuaSceneDownLoadCharaCommand
{
    public LuaSceneLoadCharaCommand() : base(false)
    {
    }
}
