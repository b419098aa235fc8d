// The engine's part in starting the game: makes the Boot scene's objects and runs the frame loop.
namespace Player
{
	public static class Program
	{
		public static void Main(string[] args)
		{
		}
	}
}
