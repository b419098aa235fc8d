/*
 * Serializable records for a party's memoria setup. One record pairs a summon id with a list of
 * weapon and costume id pairs. Another holds a friend flag with one weapon and one costume equip
 * param.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PartyMemoriaIdList
{
    public int summon_id_;
    public List<PartyMemoriaId> memoria_id_list_ = new List<PartyMemoriaId>();


	/// <summary>
	/// Builds a deep copy: each entry gets a new PartyMemoriaId, so changing the clone's list or
	/// its entries leaves this instance unchanged.
	/// </summary>
	public PartyMemoriaIdList Clone()
	{
		PartyMemoriaIdList data = new PartyMemoriaIdList();
		data.summon_id_ = summon_id_;
		foreach( PartyMemoriaId i in memoria_id_list_ )
		{
			PartyMemoriaId memoria_data = new PartyMemoriaId();
			memoria_data.costume_ = i.costume_;
			memoria_data.weapon_ = i.weapon_;
			data.memoria_id_list_.Add( memoria_data );
		}

		return data;
	}
};


[Serializable]
public class PartyMemoriaId
{
    public long weapon_;
	public long costume_;
};


[Serializable]
public class PartyMemoriaData
{
    public bool set_friend_;                          //!< フレンド設定
    public UserEquipParam weapon_ = new UserEquipParam();                             //!< パーティに設定している武器
	public UserEquipParam costume_ = new UserEquipParam();
};
