/*
 * Holds a serializable kind and a dictionary key, and turns the key into a number through the
 * game's magic-number dictionary each time the value is read.
 */
using System;
using UnityEngine;

namespace BattleParam
{
    [Serializable]
    public class AttackKillerParam
    {
        /// <summary>
        /// 特攻の種別
        /// </summary>
        [Header("特攻種別")]
        public int Killer_kind;


        [Header("特攻係数マジックナンバーキー")]
        public int Killer_power_key;

        public int Killer_power
        {
            get
            {
                DictionaryMagicNumber Magic_Param = GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(Killer_power_key);
                if( Magic_Param != null )
                {
                    return Magic_Param.magic_namber_num;
                }
                // A key with no dictionary entry yields 0 rather than an error.
                return 0;
            }
        }
    }
}
