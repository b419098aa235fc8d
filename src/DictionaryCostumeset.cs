using System;

/// コスチュームセット辞書データ
[Serializable]
public class DictionaryCostumeset
{
	public int costume_id	= 0;	//!< コスチュームID
	public int accesary1_id	= 0;	//!< アクセサリID(0は無し)
	public int accesary2_id	= 0;
	public int accesary3_id	= 0;
	public int accesary4_id	= 0;

	/// <summary>
	/// The costume's character wearing its body and the set's accessories, as the user's avatar
	/// data is built from the inventory.
	/// </summary>
	public AvatarParam GetAvatarParam()
	{
		DictionaryCostume costume = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary( costume_id );
		AvatarParam avatar = new AvatarParam( costume.character_id_ );
		avatar.body_id = costume.avatar_id_;
		foreach( int id in new int[] { accesary1_id, accesary2_id, accesary3_id, accesary4_id } )
		{
			if( id != 0 )
			{
				avatar.accessories_id_list.Add( id );
			}
		}
		return avatar;
	}
}
