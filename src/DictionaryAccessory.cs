using System;

/// アクセサリ辞書データ
[Serializable]
public class DictionaryAccessory
{
	public int		accesary_id	= 0;		//!< アクセサリID
	public bool		hair_style	= false;	//!< 髪型を変えるか
	// 装着部位
	public bool		hat			= false;
	public bool		hair		= false;
	public bool		face		= false;
	public bool		mouth		= false;
	public bool		back		= false;
	public bool		hip			= false;
	public bool		wrist		= false;

	/// <summary>
	/// Two accessories conflict when both use one of the same places.
	/// </summary>
	public bool CheckConflict( DictionaryAccessory in_other )
	{
		return ( hat && in_other.hat )
			|| ( hair && in_other.hair )
			|| ( face && in_other.face )
			|| ( mouth && in_other.mouth )
			|| ( back && in_other.back )
			|| ( hip && in_other.hip )
			|| ( wrist && in_other.wrist );
	}
}
