///<summary>
///アイテムデータ読み込み: the download command's arguments, from data already downloaded.
///</summary>
public class LuaSceneLoadItemCommand : LuaSceneDownLoadItemCommand
{
    public LuaSceneLoadItemCommand() : base(false)
    {
    }
}
