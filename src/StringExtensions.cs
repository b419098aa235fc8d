namespace tm.Extensions
{
	/// <summary>
	/// Rich text marks for log lines: colour, size and weight tags around the text.
	/// </summary>
	public static class StringExtensions
	{
		public static string Red(this string text) { return "<color=red>" + text + "</color>"; }
		public static string Blue(this string text) { return "<color=blue>" + text + "</color>"; }
		public static string Green(this string text) { return "<color=green>" + text + "</color>"; }
		public static string Large(this string text) { return "<size=20>" + text + "</size>"; }
		public static string Bold(this string text) { return "<b>" + text + "</b>"; }
		public static string Coloring(this string text, string color) { return "<color=" + color + ">" + text + "</color>"; }
	}
}
