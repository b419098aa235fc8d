/*
 * Serializable effect entry holding an effect id, a raw type code and a value. Its helpers cast
 * the code to the link effect enum and test it against fixed ranges.
 */
using System;


namespace WebClient.Struct
{
    [Serializable]
    public class DicLinkEffectData : ApiStructBase
    {
        public int link_effect_data_id;
        public int type;
        public int value;

        public bool IsLinkedSkill_Weapon
        {
            // True for codes 30000 through 30005 inclusive; the costume check below uses 20000
            // through 20005.
            get { return 30000 <= (int)this.CastedEffectType && (int)this.CastedEffectType <= 30005; }
        }

        public bool IsLinkedSkill_Costume
        {
            get { return 20000 <= (int)this.CastedEffectType && (int)this.CastedEffectType <= 20005; }
        }

        public GameDefine.LINK_EFFECT_DATA_TYPE CastedEffectType
        {
            get { return (GameDefine.LINK_EFFECT_DATA_TYPE)this.type; }
        }
    }
}
