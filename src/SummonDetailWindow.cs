/*
 * Shows a detail popup for one summon, with its name, skill, rack count and a character icon, and
 * takes two optional closing callbacks. Open stores the data, spawns the icons from the pool if
 * needed, hides the window at zero scale and starts a coroutine that turns buttons off, waits one
 * second behind a fade, then scales the window up and registers the back key. Pressing back pops
 * that handler and runs the closing coroutine, which calls both callbacks around a one-second fade
 * and restores the button state saved in Open.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using WebClient.Struct;

public class SummonDetailWindow : MonoBehaviour
{
    protected Action on_start_closing_;
    protected Action on_completely_closed_;
    public Action call_back_;
    DicSummon dic_summon_;
    SummonData summon_data;
    [SerializeField]
    BattleSkillInformationPlate skill_plate_;
    [SerializeField]
    Transform summon_icon_prefab_;
    MenuSummonsIcon summon_icon_;
    [SerializeField]
    Transform chara_icon_prefab_;
    MenuCommonIcon chara_icon_;
    [SerializeField]
    Transform icon_parent_;
    [SerializeField]
    Transform chara_icon_parent_;
    [SerializeField]
    UILabel name_text_;
    [SerializeField]
    UILabel rack_text_;
    [SerializeField]
    GameObject all_icon_;
    /// <summary>
    /// Holds the caller's button state, read in Open, so that EndWindow can restore it; it stays
    /// All until the first Open.
    /// </summary>
    ButtonState state = ButtonState.All;

    public void Open(SummonData param, Action on_start_closing, Action on_completely_closing)
    {
        summon_data = param;
        on_start_closing_ = on_start_closing;
        on_completely_closed_ = on_completely_closing;
        // The icons must exist before InitIcon below and before SetData touches chara_icon_.
        SpawnSummonIcon();
        summon_icon_.InitIcon(summon_data);
        state = GameSystem.instance.button_system.state;
        this.transform.localScale = new Vector3(0, 0, 0);
        gameObject.SetActive(true);
        GameSystem.instance.fade.fade_out(0);
        GameSystem.instance.coroutine_manager.Run(StartWindow());
        // SetData reads dic_summon_, so this lookup has to come before the SetData call below.
        dic_summon_ = GameSystem.instance.data_system.dictionary_data_system.GetSummonDictionary(param.summon_id);
        Debug.Log(summon_data.First());
        SetData();
    }

    /// <summary>
    /// Opens from a bare id with limit_break set to 1; every other SummonData field keeps its
    /// default.
    /// </summary>
    public void Open(int summon_id, Action on_start_closing, Action on_completely_closing)
    {
        SummonData param = new SummonData();
        param.summon_id = summon_id;
        param.limit_break = 1;
        Open(param, on_start_closing, on_completely_closing);
    }

    IEnumerator StartWindow()
    {
        GameSystem.instance.button_system.state = ButtonState.Off;
        GameSystem.instance.fade.fade_out(0);
        yield return new WaitForSeconds(1);
        GameSystem.instance.button_system.state = ButtonState.Window;
        this.transform.localScale = new Vector3(1, 1, 1);
        GameSystem.instance.fade.fade_in(0);
        // SetData runs a second time with the same data once the window is scaled back to full
        // size.
        SetData();
        GameSystem.instance.button_system.back_key.enabled = true;
        GameSystem.instance.button_system.back_key.Push(PushBackButton);
    }

    public void SetData()
    {
        // The format gets the current limit_break as {0} and the max from magic number entry 72 as
        // {1}.
        var format = GameSystem.instance.text_manager.GetTextData("memoria_rack_current").text;
        var max = GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(72).magic_namber_num;
        rack_text_.text = string.Format(format, summon_data.limit_break, max);
        name_text_.text = dic_summon_.name;
        var skill_status = new SkillStatus(1, 1, dic_summon_.skill_id, summon_data.skill_level, false);
        skill_plate_.SetText(skill_status, null, ButtonState.Popup);
        var chara_id = summon_data.First();
        // A First() result of 0 shows the all icon in place of a character icon.
        if (chara_id == 0)
        {
            all_icon_.SetActive(true);
            chara_icon_.gameObject.SetActive(false);
        }
        else
        {
            all_icon_.SetActive(false);
            chara_icon_.gameObject.SetActive(true);
            chara_icon_.SetIcon(chara_id, false);
        }
    }

    void PushBackButton()
    {
        // While closing, the back key is disabled and buttons are Off; EndWindow enables the key
        // again.
        GameSystem.instance.button_system.back_key.Pop();
        GameSystem.instance.button_system.back_key.enabled = false;
        GameSystem.instance.button_system.state = ButtonState.Off;
        GameSystem.instance.coroutine_manager.Run(EndWindow());
    }

    void SpawnSummonIcon()
    {
        PoolSystem pool_system = GameSystem.instance.pool_system;
        // Each icon is spawned only while its field is null, so reopening the same window reuses
        // the icons it already has.
        if (summon_icon_ == null)
        {
            var body = pool_system.Spawn("Menu", summon_icon_prefab_, Vector3.zero, Quaternion.identity, icon_parent_);
            body.localScale = Vector3.one;
            body.localPosition = Vector3.zero;
            summon_icon_ = body.GetComponent<MenuSummonsIcon>();
        }
        if (chara_icon_ == null)
        {
            var body = pool_system.Spawn("Menu", chara_icon_prefab_, Vector3.zero, Quaternion.identity, chara_icon_parent_);
            body.localScale = Vector3.one;
            body.localPosition = Vector3.zero;
            chara_icon_ = body.GetComponent<MenuCommonIcon>();
        }
    }

    IEnumerator EndWindow()
    {
        if (on_start_closing_ != null)
        {
            on_start_closing_();
        }
        GameSystem.instance.fade.fade_out(0);
        yield return new WaitForSeconds(1);
        if (on_completely_closed_ != null)
        {
            on_completely_closed_();
        }
        GameSystem.instance.fade.fade_in(0);
        // Restores the state saved in Open, then deactivates the window, which the next Open
        // activates again.
        GameSystem.instance.button_system.state = state;
        GameSystem.instance.button_system.back_key.enabled = true;
        gameObject.SetActive(false);
    }
}
