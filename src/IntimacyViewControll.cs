using System.Collections;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// A character's intimacy (affection) view: the rank and the intimacy points shown as a gauge. It
/// remembers the rank it had before the last increase, so the screens can show the change.
/// </summary>
public class IntimacyViewControll : MonoBehaviour
{
	[SerializeField]
	private UILabel rank_label_ = null;			//!< ランク
	[SerializeField]
	private UISlider gauge_ = null;				//!< 親愛度ゲージ

	private const float kAnimationTime = 0.5f;	//!< ゲージが伸びる時間(秒)

	private int intimacy_ = 0;					//!< 親愛度

	public int now_rank { get; private set; }
	public int rememberd_intimacy_rank { get; private set; }

	/// <summary>
	/// Shows the character's intimacy: the given character data's, or without one the user's own
	/// record of character_id.
	/// </summary>
	public void Initialize( CharacterData data, int character_id )
	{
		if( data != null )
		{
			intimacy_ = data.intimacy;
		}
		else
		{
			intimacy_ = GameSystem.instance.data_system.user_param.get_character_data( character_id ).feeling_point;
		}
		now_rank = GetRank( intimacy_ );
		rememberd_intimacy_rank = now_rank;
		SetView( intimacy_ );
	}

	/// <summary>
	/// Adds the result's intimacy and moves the gauge up to it.
	/// </summary>
	public IEnumerator IntimacyAddAnimation( IntimacyResult result )
	{
		int from = intimacy_;
		rememberd_intimacy_rank = now_rank;
		intimacy_ += result.intimacy;
		now_rank = GetRank( intimacy_ );

		for( float time = 0f; time < kAnimationTime; time += Time.deltaTime )
		{
			SetView( (int)Mathf.Lerp( from, intimacy_, time / kAnimationTime ) );
			yield return null;
		}
		SetView( intimacy_ );
	}

	int GetRank( int intimacy )
	{
		return GameSystem.instance.data_system.dictionary_data_system.IntimacyRank.GetIntimacyRank( intimacy );
	}

	/// <summary>
	/// The gauge shows how far the intimacy is from this rank's threshold to the next one's.
	/// </summary>
	void SetView( int intimacy )
	{
		DictionaryDataSystem dictionary = GameSystem.instance.data_system.dictionary_data_system;
		int rank = GetRank( intimacy );
		rank_label_.text = rank.ToString();

		DictionaryIntimacyRank now = dictionary.IntimacyRank.param.list_.Find( _s => _s.rank_id == rank );
		DictionaryIntimacyRank next = dictionary.IntimacyRank.param.list_.Find( _s => _s.rank_id == rank + 1 );
		if( now == null || next == null || next.intimacy <= now.intimacy )
		{
			gauge_.value = 1f;
			return;
		}
		gauge_.value = (float)( intimacy - now.intimacy ) / ( next.intimacy - now.intimacy );
	}
}
