//
// Assets/Scripts/Home/HomeWaitProbabilityParam.cs
//
// ホーム内用ステートパラメータ
//

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asset holding a character's personality, movement speed factor and, for each home state, a
/// weight and a list of behavior patterns. Init must run before probability_dic_ is read, because
/// only Init fills it.
/// </summary>
[CreateAssetMenu(fileName = "HomeWaitProbabilityParam", menuName = "ScriptableObject/HomeWaitProbabilityParam", order = 0)]
public class HomeWaitProbabilityParam : ScriptableObject {

	public enum HomeState
	{
		Wait,
		Move,
		SitDown,
		Reply,
		Talk,
	}

	[System.Serializable]
	public class WatiProbability
	{
		[Header("ステートの確率")]
		public int 		 		probability_;
		[Header("ターゲットのステート")]
		public string 		 	state_name = string.Empty;
		public HomeState 		state_ = HomeState.Move;
		[Header("行動パターンの指定")]
		public List<HomeCharacterStateData> state_data_list_ = new List<HomeCharacterStateData>();

		
	}
	
	[Header("キャラクターの性格指定")]
	public CharacterPersonality personality_ = CharacterPersonality.Cool;
	
	[Header("移動速度係数")]
	public float move_speed_ratio_ = 1.0f;
	
	[SerializeField]
	private List<WatiProbability>			probability_list_ = new List<WatiProbability>();
	
	/// <summary>
	/// Unity does not serialize a Dictionary, so this starts empty in every loaded asset until Init
	/// builds it from probability_list_.
	/// </summary>
	public Dictionary<HomeState, WatiProbability> probability_dic_ = new Dictionary<HomeState, WatiProbability>();


	public void Init()
	{
		// Clearing first lets Init be called again without duplicate-key errors from earlier
		// entries.
		probability_dic_.Clear();		
		foreach( WatiProbability data in probability_list_ ){
			
			// Add throws on a repeated state_, so each HomeState may appear only once in
			// probability_list_.
			probability_dic_.Add( data.state_, data );
			
		}
	}
}
