// Stand-in for the Unity engine: UnityEngine.JsonUtility.FromJsonOverwrite, the fields of an existing object set from JSON.
using System.Text.Json;

namespace UnityEngine
{
	public static partial class JsonUtility
	{
		/// <summary>
		/// Sets the fields that the text names, by the rules of FromJson, and leaves the others as they are.
		/// </summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (var doc = JsonDocument.Parse(json))
				ReadObject(doc.RootElement, objectToOverwrite.GetType(), objectToOverwrite, 0);
		}
	}
}
