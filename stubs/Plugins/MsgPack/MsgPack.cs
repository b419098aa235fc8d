// Stand-in for MessagePack for CLI (MsgPack, MsgPack.Serialization): the game names the namespaces in using directives and takes nothing from them.
namespace MsgPack
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class MessagePackObject
	{
	}
}

namespace MsgPack.Serialization
{
	internal static class MessagePackSerializer
	{
	}
}
