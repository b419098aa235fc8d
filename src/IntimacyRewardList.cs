using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// Popup listing a character's intimacy rewards: one row a reward, with the intimacy it needs and
/// the items it gives; rows up to the shown intimacy level are marked as reached.
/// </summary>
public class IntimacyRewardList : PopupBase
{
	[SerializeField]
	private UIGrid grid_ = null;				//!< 行を並べるグリッド
	[SerializeField]
	private UILabel row_prefab_ = null;			//!< 行

	public int intimacy_level_;					//!< 表示中の親愛度ランク

	private List<IntimacyReward> rewards_ = new List<IntimacyReward>();
	private List<UILabel> rows_ = new List<UILabel>();

	public void Init( List<IntimacyReward> rewards, int intimacy_level )
	{
		PoolSystem pool_system = GameSystem.instance.pool_system;
		foreach( UILabel row in rows_ )
		{
			pool_system.Despawn( "Menu", row.transform, 0f );
		}
		rows_.Clear();

		rewards_ = rewards;
		intimacy_level_ = intimacy_level;
		foreach( IntimacyReward reward in rewards_ )
		{
			Transform row = pool_system.Spawn( "Menu", row_prefab_.transform, Vector3.zero, Quaternion.identity, grid_.transform );
			row.localScale = Vector3.one;
			rows_.Add( row.GetComponent<UILabel>() );
		}
		grid_.Reposition();
		SetRows();
	}

	public override void Open( WindowCallBack one_shot_on_open )
	{
		SetRows();
		base.Open( one_shot_on_open );
	}

	/// <summary>
	/// A reward whose intimacy is at or below the rank's threshold counts as reached.
	/// </summary>
	void SetRows()
	{
		DictionaryIntimacyRank rank = GameSystem.instance.data_system.dictionary_data_system.IntimacyRank.param.list_.Find( _s => _s.rank_id == intimacy_level_ );
		int reached = rank == null ? 0 : rank.intimacy;
		for( int i = 0; i < rows_.Count; i++ )
		{
			IntimacyReward reward = rewards_[i];
			List<string> names = reward.item_list.ConvertAll( item => Seven.GetName( item.master_id ) + "×" + item.num );
			rows_[i].text = reward.intimacy + " : " + string.Join( ", ", names.ToArray() );
			rows_[i].color = reward.intimacy <= reached ? Color.gray : Color.white;
		}
	}

	void OnPushClose()
	{
		Close();
	}

	protected override void OnBackKey()
	{
		OnPushClose();
	}
}
