using System;

/// アクセサリ辞書データ
[Serializable]
public class DictionaryAccessory
{
	public int		accesary_id	= 0;		//!< アクセサリID
	public bool		hair_style	= false;	//!< 髪型を変えるか
	// 装着部位(0以外が装着)
	public int		hat			= 0;
	public int		hair		= 0;
	public int		face		= 0;
	public int		mouth		= 0;
	public int		back		= 0;
	public int		hip			= 0;
	public int		wrist		= 0;

	/// <summary>
	/// Two accessories conflict when both use one of the same places.
	/// </summary>
	public bool CheckConflict( DictionaryAccessory in_other )
	{
		return ( hat != 0 && in_other.hat != 0 )
			|| ( hair != 0 && in_other.hair != 0 )
			|| ( face != 0 && in_other.face != 0 )
			|| ( mouth != 0 && in_other.mouth != 0 )
			|| ( back != 0 && in_other.back != 0 )
			|| ( hip != 0 && in_other.hip != 0 )
			|| ( wrist != 0 && in_other.wrist != 0 );
	}
}
