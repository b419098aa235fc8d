/*
 * Builds link records by joining pair entries with effect entries from two dictionary holders. A
 * pair entry joins two master ids and names an effect id. GetData looks for pairs that have the
 * given id on either side, then gathers every effect entry with that pair's effect id into a
 * LinkData. LinkData reads stat modifiers, icon ids and linked-skill effects from that list.
 */
using System.Collections.Generic;
using System.Linq;

using WebClient.Struct;


public class LinkDataAccessor
{
    public class LinkData
    {
        public LinkData(DicLinkPairData pair_data, List<DicLinkEffectData> effects)
        {
            this.pair_data = pair_data;
            this.effects = effects;


            // Uses the ICON_COSTUME effect first and falls back to ICON_SUB_COSTUME, flagging the
            // fallback. If neither type exists, the icon id is 0 but the sub flag stays true.
            var icon_data = this.effects.Find(eff => eff.CastedEffectType == GameDefine.LINK_EFFECT_DATA_TYPE.ICON_COSTUME);
            if (icon_data == null)
            {
                this.is_subicon_at_costume_detail = true;
                icon_data = this.effects.Find(eff => eff.CastedEffectType == GameDefine.LINK_EFFECT_DATA_TYPE.ICON_SUB_COSTUME);
            }
            this.icon_id_at_costume_detail = (icon_data == null) ? 0 : icon_data.value;          

            // Follows the same rule as the costume icon, using ICON_WEAPON first and
            // ICON_SUB_WEAPON as the fallback.
            var icon_data_w = this.effects.Find(eff => eff.CastedEffectType == GameDefine.LINK_EFFECT_DATA_TYPE.ICON_WEAPON);
            if (icon_data_w == null)
            {
                this.is_subicon_at_weapon_detail = true;
                icon_data_w = this.effects.Find(eff => eff.CastedEffectType == GameDefine.LINK_EFFECT_DATA_TYPE.ICON_SUB_WEAPON);
            }
            this.icon_id_at_weapon_detail = (icon_data_w == null) ? 0 : icon_data_w.value;
        }


        public int effect_id
        {
            get { return this.pair_data.link_effect_data_id; }
        }

        public int icon_id_at_costume_detail
        {
            get; private set;
        }

        public bool is_subicon_at_costume_detail
        {
            get; private set;
        }

        public int icon_id_at_weapon_detail
        {
            get;
            private set;
        }

        public bool is_subicon_at_weapon_detail
        {
            get; 
            private set;
        }

        public int mod_hp
        {
            get { return this.ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE.HP); }
        }

        public int mod_atk
        {
            get { return this.ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE.ATTACK); }
        }

        public int mod_def
        {
            get { return this.ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE.DEFENSE); }
        }

        public int mod_spd
        {
            get { return this.ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE.SPEED); }
        }

        public int mod_crit_rate
        {
            get { return this.ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE.CRITICAL_RATE); }
        }

        public int mod_crit_pow
        {
            get { return this.ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE.CRITICAL_POWER); }
        }

        public IEnumerable<DicLinkEffectData> LinkedSkillIDs
        {
            // Weapon entries come first, then costume entries. Both are filtered again over the
            // effects list each time the result is enumerated.
            get { return this.LinkedSkillIDs_Weapon.Concat(this.LinkedSkillIDs_Costume); }
        }

        public IEnumerable<DicLinkEffectData> LinkedSkillIDs_Weapon
        {
            get { return this.effects.Where(eff => eff.IsLinkedSkill_Weapon); }
        }

        public IEnumerable<DicLinkEffectData> LinkedSkillIDs_Costume
        {
            get { return this.effects.Where(eff => eff.IsLinkedSkill_Costume); }
        }


        private int ModificationValue(GameDefine.LINK_EFFECT_DATA_TYPE type)
        {
            // Only the first effect of the given type counts, so later duplicates are ignored. A
            // type that is absent gives 0.
            var data = this.effects.Find(eff => eff.CastedEffectType == type);
            return (data == null) ? 0 : data.value;
        }

        private DicLinkPairData pair_data;
        private List<DicLinkEffectData> effects;
    }



    /// <summary>
    /// The holders are kept by reference, and each query reads their list_ when it runs.
    /// </summary>
    public LinkDataAccessor(DictionaryDataLinkPair pair_data_holder, DictionaryDataLinkEffect effect_data_holder)
    {
        this.pair_data_holder_ = pair_data_holder;
        this.effect_data_holder_ = effect_data_holder;
    }



    public List<LinkData> GetData(int master_id)
    {
        // Pairs are grouped by effect id and only the first pair of each group is kept. For
        // example, if id 5 is paired with 7 and with 9, both under effect 100, the result is one
        // LinkData built from the (5,7) pair.
        var linked_data_list = this.SelectPairDataBySingle(master_id, this.pair_data_holder_.list_)
            .GroupBy(pair_data => pair_data.link_effect_data_id)
                .Select(grouped => this.DicToLinkData(grouped.First()))
            .ToList();
        return linked_data_list;
    }

    public LinkData GetData(int master_id, int paired_master_id)
    {
        // The second filter runs on the result of the first, so a pair matches when it holds both
        // ids, in either order. If both arguments are the same id, any pair that contains that id
        // matches.
        var related_pair_data = this.SelectPairDataBySingle(master_id, this.pair_data_holder_.list_);
        var detected_pair_data_list = this.SelectPairDataBySingle(paired_master_id, related_pair_data).ToList();
        return detected_pair_data_list.Any() ? this.DicToLinkData(detected_pair_data_list.First()) : null;
    }



    private LinkData DicToLinkData(DicLinkPairData pair_data)
    {
        var effect_datas_in_range = this.SelectEffectData(pair_data.link_effect_data_id);
        return new LinkData(pair_data, effect_datas_in_range);
    }

    private IEnumerable<DicLinkPairData> SelectPairDataBySingle(int master_id, IEnumerable<DicLinkPairData> search_range)
    {
        // The id may sit on either side of the pair, which makes the lookup symmetric.
        return  search_range
            .Where(pair_data => pair_data.content_id == master_id || pair_data.content_id_pair == master_id);
    }

    private List<DicLinkEffectData> SelectEffectData(int effect_id)
    {
        // Scans the whole effect list on every call. ToList materialises the filtered entries for
        // the new LinkData.
        return  this.effect_data_holder_.list_
            .Where(eff_data => eff_data.link_effect_data_id == effect_id)
            .ToList();
    }


    private DictionaryDataLinkPair pair_data_holder_;
    private DictionaryDataLinkEffect effect_data_holder_;
}
