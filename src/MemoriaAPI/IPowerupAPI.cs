namespace MemoriaAPI
{
	/// <summary>
	/// 強化API: the powerup call, in and out of the newbie tutorial alike.
	/// </summary>
	public interface IPowerupAPI : I_APICommon
	{
		void Request( UserEquipParam base_memoria, int powerup_times );
		IPowerupResponse powerup_response { get; }
	}
}
