namespace WebClient.Struct
{
	/// <summary>
	/// An item id and its count, as the several item records of the answers carry them.
	/// </summary>
	public interface IUserItem
	{
		int master_id { get; }
		int num { get; }
	}
}
