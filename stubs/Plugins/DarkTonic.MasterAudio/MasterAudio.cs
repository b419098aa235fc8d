// Stand-in for Master Audio (DarkTonic.MasterAudio): the game names the namespace in using directives and takes nothing from it.
namespace DarkTonic.MasterAudio
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class MasterAudio
	{
	}
}
