/*
 * Serializable set of log-entry fields edited in the Inspector: a type, text, a gauge increase, a
 * probability and two request numbers.
 */
using System;
using UnityEngine;

namespace BattleParam
{
    [Serializable]
    public class DialogParamBase
    {
        [Header("LOG種別")]
        public int		log_type_;

        [Header("LOGのテキスト")]
        public string	log_text = "test";

        [Header("HeatGauge上昇量")]
        public int		heat_up_num;

        [Header("発生率")]
        public int		probability;

        [Header("依頼発注番号")]
        public int request_orde_number;

        [Header("依頼承認番号")]
        public int request_consent_number;

    }
}
