/// <summary>
/// Luaからのメッセージを受け取る (MenuUIManager's SendMessage hands a prefab's component the text).
/// </summary>
public interface ILuaMessageReciever
{
	void OnRecieveLuaMessage( string message );
}
