namespace BattleParam
{
	/// <summary>
	/// 装備辞書の最大パラメータ: the stats of CharacterParameterBase, copied on Clone.
	/// </summary>
	[System.Serializable]
	public class ParamBase : CharacterParameterBase
	{
		public ParamBase() {}
		public ParamBase( ParamBase in_data ) : base( in_data ) {}

		public override object Clone()
		{
			return new ParamBase( this );
		}
	}
}
