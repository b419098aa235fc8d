/*
 * Fills the evolution preview panel: the rarity and maximum level before and after evolving, up to
 * four evolution cost slots, and the next skill that is still locked. UpdateUI is the entry point.
 * It either shows the "already at maximum rarity" label or builds a copy of the equip one rarity
 * higher and passes it to SetValues, SetCost and SetSkill. The nested MemoriaInfoEvolutionCost
 * children hold the per-item results, and enough_cost reads them back. So enough_cost only
 * reflects the most recent SetCost call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MenuMemoria;

public class MemoriaInfoEvolutionChanges : MemoriaInfoBase
{
    [SerializeField]
    private GameObject detail;
    [SerializeField]
    private GameObject already_max_rarity_label;
    [SerializeField]
    private ExternalizedUILabel rarity_before_;
    [SerializeField]
    private ExternalizedUILabel rarity_after_;
    [SerializeField]
    private ExternalizedUILabel max_level_before_;
    [SerializeField]
    private ExternalizedUILabel max_level_after_;
    [SerializeField]
    private List<GameObject> disable_on_no_earn_skill_;
    [SerializeField]
    private ExternalizedUILabel new_skill_name_;
    [SerializeField]
    private ExternalizedUILabel earn_rarity_;
    [SerializeField]
    private ExternalizedUILabel wait_turn_;


    protected override void Awake()
    {
        base.Awake();

        // The icon in the first slot releases the model while its detail view is open and loads it
        // again when that view closes.
        MenuCommonIcon icon = common_icon_instances_[0];
        icon.open_detail_call_back_ = ReleaseModel;
        icon.close_detail_call_back_ = LoadModel;
    }

    /// <summary>
    /// Only nested children of type MemoriaInfoEvolutionCost are checked, and Unrequired (empty)
    /// slots count as satisfied. With no such children, All returns true.
    /// </summary>
    public bool enough_cost
    { get { return nested_instance_list_.Where((ui) => { return ui is MemoriaInfoEvolutionCost; }).All((ui) => { return (ui as MemoriaInfoEvolutionCost).enough_condition != MemoriaInfoEvolutionCost.CostEnoughCondition.NotEnough; }); } }

    protected override void UpdateUI(UserEquipParam equip)
    {
        base.model_equip = equip;

        // Rarity 6 is treated as the ceiling: the detail block is hidden, and no cost or skill
        // data is refreshed.
        if (equip.rare == 6)
        {
            // 最大までいってたら進化情報は表示しない
            detail.SetActive(false);
            already_max_rarity_label.SetActive(true);
        }
        else
        {
            detail.SetActive(true);
            already_max_rarity_label.SetActive(false);

            // レアリティを上げたデータを作成
            var equip_after = equip.Clone();

            //進化はレベルがリセットされる
            if (equip.rare < 6)
            {
                // The preview copy is one rarity higher and back at level 1, so GetLevelMax on it
                // gives the new level cap. For example, rare 3 becomes rare 4 at level 1.
                equip_after.rare += 1;
                equip_after.level = 1;
            }

            SetValues(equip, equip_after);

            SetCost(equip);

            SetSkill(equip);
        }
    }


    private void SetValues(UserEquipParam equip_before, UserEquipParam equip_after)
    {
        rarity_before_.text = equip_before.rare.ToString();
        rarity_after_.text = equip_after.rare.ToString();

        // Both caps come from GetLevelMax, so the after value depends on the rarity change made to
        // the clone.
        max_level_before_.text = equip_before.GetLevelMax().ToString();
        max_level_after_.text = equip_after.GetLevelMax().ToString();
    }

    private void SetSkill(UserEquipParam equip_before)
    {
        var list = new EquipSkillList(equip_before);
        var skills = list.all_skills_but_dummy;

        // no_skill is true when at least one non-dummy skill is still locked. In that case the
        // objects in disable_on_no_earn_skill_ are shown, and they are hidden when every skill is
        // unlocked.
        bool no_skill = skills.Any((skill) => { return !skill.is_unlocked; });

        foreach (var o in disable_on_no_earn_skill_)
            o.SetActive(no_skill);

        if (!no_skill)
            return;

        // Picks the locked skill with the lowest unlock_rarity; on a tie the earlier one in the
        // list is kept. For example, locked skills needing ★4 and ★5 give the ★4 one. Aggregate
        // needs a non-empty sequence, which the Any check above guarantees.
        var target = skills.Where((skill) => { return !skill.is_unlocked; }).Aggregate((a, b) => { return a.unlock_rarity > b.unlock_rarity ? b : a; });

        common_icon_instances_[0].SetIcon(target);

        new_skill_name_.text = target.skill_master_id.GetName();

        earn_rarity_.text = string.Format("★{0}で解放", target.unlock_rarity);

        wait_turn_.text = "WT" + target.grown_wait_time;
    }

    private IEnumerable<int> GetSkillIDs(UserEquipParam target_equip)
    {
        var dictionary_equip_base = target_equip.GetDictionaryData();

        var use_ability_list = dictionary_equip_base.GetUseAbilityList(target_equip.rare);

        var use_sub_skill_list = dictionary_equip_base.GetUseSubSkillList(target_equip.rare);

        return use_ability_list.Concat(use_sub_skill_list);
    }

    private void SetCost(UserEquipParam equip)
    {
        // Exactly four cost slots are always written. Missing entries are filled with master_id 0,
        // which each slot shows as "---" and treats as Unrequired. This relies on
        // nested_instance_list_ having at least four entries that are MemoriaInfoEvolutionCost.
        var evo_costs = new List<WebClient.Struct.DicEvolutionCost>(4);

        if (equip.rare < 6)
            evo_costs.AddRange(dict_system.GetEvolutionDictionary(equip).cost_item_list);

        for (int i = 0; i < 4; ++i)
        {
            var cost = i < evo_costs.Count
                ? evo_costs[i]
                : new WebClient.Struct.DicEvolutionCost() { master_id = 0, num = 9 };

            // Master id 0 skips the item lookup, and an item the user does not own counts as a
            // holding of 0.
            var user_item = cost.master_id == 0 ? null : user_param.get_item_data(cost.master_id);
            int holding_amount = user_item == null ? 0 : user_item.item_count;

            (nested_instance_list_[i] as MemoriaInfoEvolutionCost).SetCost(cost.master_id, cost.num, holding_amount);
        }
    }
}
