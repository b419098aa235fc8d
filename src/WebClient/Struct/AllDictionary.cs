namespace WebClient.Struct
{
	[System.Serializable]
	public class AllDictionary
	{
	}
}
