using UnityEngine;

/// <summary>
/// 戦闘パラメータ
/// </summary>
namespace BattleParam
{
/// <summary>
/// バフ・デバフ
/// </summary>
	[System.Serializable]
	public struct BuffParameter
	{
		//カウンターヒットできるかどうか計算用（このターン何回目のヒットか）
		public int counter_hit_count
		{
			get;set;
		}
		//反撃できるかどうか計算用
		public int counter_count
		{
			get;set;
		}

		//入力するもの
		//状態異常、バフデバフのマーク
		[Header("状態異常、バフデバフマーク設定")]
		[SerializeField]
		public ConditionKind Condition_Mark;	//コンディションの種類
		//ターン数
		[SerializeField]
		[Header("ターン数")]
		public int BuffTurn;

		//状態異常、威力、効果値
		[Header("状態異常、付与する値")]
		[SerializeField]
		public int Condition_Power; //状態異常攻撃判定

		//このバフを使用したキャラクター
		[SerializeField]
		[Header("このバフを使用したキャラクター")]
		public CharacterControl Employer;
    }
}
