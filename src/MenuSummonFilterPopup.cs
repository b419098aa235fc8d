/*
 * Keeps a set of active element attributes and filters a SummonData list down to the summons whose
 * dictionary element maps to one of them, sorted by limit break. Each Push method replaces the set
 * with one attribute, highlights that button's sprite, and through UpDateList plays a sound and
 * calls push_call_back_. Init and ClearFilter instead activate all six attributes. The set starts
 * empty, so RunFilter returns an empty list until Init or a Push method has run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

public class MenuSummonFilterPopup : UnityEngine.MonoBehaviour
{
    public Action push_call_back_;

    private List<SummonData> attribute_list_ = new List<SummonData>();
    private List<SummonData> default_list_ = new List<SummonData>();
    private List<SummonData> filter_list_ = new List<SummonData>();
    private List<Attribute> attribute_filter_event_ = new List<Attribute>();

    [UnityEngine.SerializeField] protected MenuSelectUnit
        filter_clear_icon_ = null;
    [UnityEngine.SerializeField] protected UISprite
        filter_clear_icon_select_ = null;

    public List<UISprite> attribute_sprite_ = new List<UISprite>();

    /// <summary>
    /// Rebuilds both working lists from in_list on every call, so results never carry over from an
    /// earlier list.
    /// </summary>
    public List<SummonData> RunFilter(List<SummonData> in_list)
    {
        default_list_ = in_list;
        filter_list_.Clear();
        attribute_list_.Clear();

        foreach (Attribute a in attribute_filter_event_)
        {
            SetAttributeFilter(a);
        }

        foreach (SummonData summon in attribute_list_)
        {
            filter_list_.Add(summon);
        }

        // Highest limit_break comes first, with ties by ascending summon_id, e.g. (2, id 7), (4,
        // id 9), (2, id 3) come out as ids 9, 3, 7.
        return filter_list_.OrderByDescending(summon => summon.limit_break)
                           .ThenBy(summon => summon.summon_id)
                           .ToList();
    }

    /* 属性で絞る */
    public void SetAttributeFilter(Attribute attribute)
    {
        DictionaryDataSystem dictionary = GameSystem.instance.data_system.dictionary_data_system;

        foreach (SummonData summon in default_list_)
        {
            DicSummon dic_summon = dictionary.GetSummonDictionary(summon.summon_id);

            GameDefine.MASTER_ELEMENT element = (GameDefine.MASTER_ELEMENT)dic_summon.element;

            // Contains keeps a summon from being added twice when several attributes are active.
            if (element.toAttribute() == attribute && !attribute_list_.Contains(summon))
            {
                attribute_list_.Add(summon);
            }
        }
    }

    /// <summary>
    /// Index 5 highlights the sixth sprite, while Fire to Dark use 0 to 4; an index past the end of
    /// attribute_sprite_ leaves every button unhighlighted.
    /// </summary>
    public void PushNone()
    {
        attribute_filter_event_.Clear();
        attribute_filter_event_.Add(Attribute.Non);
        UpDateSelect(5);
        UpDateList();
    }

    public void PushFire()
    {
        attribute_filter_event_.Clear();
        attribute_filter_event_.Add(Attribute.Fire); 
        UpDateSelect(0);
        UpDateList();
    }

    public void PushWater()
    {
        attribute_filter_event_.Clear();
        attribute_filter_event_.Add(Attribute.Water);
        UpDateSelect(1);
        UpDateList();
    }

    public void PushWind()
    {
        attribute_filter_event_.Clear();
        attribute_filter_event_.Add(Attribute.Wind);
        UpDateSelect(2);
        UpDateList();
    }

    public void PushShine()
    {
        attribute_filter_event_.Clear();
        attribute_filter_event_.Add(Attribute.Shine);
        UpDateSelect(3);
        UpDateList();
    }

    public void PushDark()
    {
        attribute_filter_event_.Clear();
        attribute_filter_event_.Add(Attribute.Dark);
        UpDateSelect(4);
        UpDateList();
    }

    /// <summary>
    /// Restores all attributes through Init, marks the clear icon and then notifies
    /// push_call_back_.
    /// </summary>
    public void ClearFilter()
    {
        Init();
        filter_clear_icon_.SetActive(true);
        UpDateSelect(-1);
        UpDateList();
    }

    // 選択状態の更新
    public void UpDateSelect(int id)
    {
        // Hides every highlight first so that at most one stays visible: an id in range shows that
        // sprite, and a negative id shows the clear button's highlight.
        for (int i = 0; i < attribute_sprite_.Count; i++)
        {
            attribute_sprite_[i].gameObject.SetActive(false);
        }
        filter_clear_icon_select_.gameObject.SetActive(false);

        if (id >= 0 && id < attribute_sprite_.Count)
        {
            attribute_sprite_[id].gameObject.SetActive(true);
        }
        else if (id < 0)
        {
            filter_clear_icon_select_.gameObject.SetActive(true);
        }
    }

    // フィルタのクリア
    public void AttributeClear()
    {
        // Activates all six attributes, so the next RunFilter keeps every summon whose element
        // maps to one of them.
        attribute_filter_event_.Clear();
        attribute_list_.Clear();

        attribute_filter_event_.Add(Attribute.Non);
        attribute_filter_event_.Add(Attribute.Fire);
        attribute_filter_event_.Add(Attribute.Water);
        attribute_filter_event_.Add(Attribute.Wind);
        attribute_filter_event_.Add(Attribute.Shine);
        attribute_filter_event_.Add(Attribute.Dark);

        foreach (UISprite sprite in attribute_sprite_)
        {
            sprite.gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        AttributeClear();
        UpDateSelect(-1);
    }

    public void UpDateList()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);

        if (push_call_back_ != null)
        {
            push_call_back_();
        }
    }
}
