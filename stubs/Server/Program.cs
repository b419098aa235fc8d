// Stand-in for the game's server (not rebuilt): an HTTP server on 127.0.0.1.
namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
		}
	}
}
