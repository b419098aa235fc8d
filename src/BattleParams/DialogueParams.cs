/*
 * ScriptableObject asset for one log entry with an id; unlike DialogParamBase, it has a flag and a
 * speaking priority instead of heat and probability.
 */
using System;
using UnityEngine;

namespace BattleParams
{
	[Serializable]
	public class DialogueParams : ScriptableObject
	{
		public int id;

		[Header("LOG種別")]
		public int		log_type_;

		[Header("表示ログ")]
		public string log_text = string.Empty;

		[Header("イイネフラグ")]
		public int good_job_flag;

		[Header("発言優先度")]
		public int talk_priority;

		[Header("依頼発注番号")]
		public int request_orde_number;

		[Header("依頼承認番号")]
		public int request_consent_number;
	}
}
