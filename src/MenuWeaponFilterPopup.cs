/*
 * Filters a UserEquipParam list the way MenuSummonFilterPopup filters summons, comparing each
 * weapon's dictionary attribute with the active set. It differs in having five attributes, no None
 * button and no sorting. default_list_ and filter_list_ come from the MenuFilterPopup base.
 * attribute_filter_event_ starts empty, so RunFilter returns an empty list until Init or a Push
 * method has run.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.Struct;

public class MenuWeaponFilterPopup : MenuFilterPopup
{
    private List<UserEquipParam> attribute_list_ = new List<UserEquipParam>();
    private List<Attribute> attribute_filter_event_ = new List<Attribute>();

    [UnityEngine.SerializeField] protected MenuSelectUnit
        filter_clear_icon_ = null;
    [UnityEngine.SerializeField] protected UISprite
        filter_clear_icon_select_ = null;

    public List<UISprite> attribute_sprite_ = new List<UISprite>();

    public override List<UserEquipParam> RunFilter(List<UserEquipParam> in_list)
    {
        default_list_ = in_list;
        filter_list_.Clear();
        attribute_list_.Clear();

        foreach (Attribute a in attribute_filter_event_)
        {
            SetAttributeFilter(a);
        }

        foreach (UserEquipParam weapon in attribute_list_)
        {
            filter_list_.Add(weapon);
        }

        // Returns the filter_list_ field itself, so the next RunFilter call clears the list the
        // caller was given.
        return filter_list_;
    }

    /* 属性で絞る */
    public void SetAttributeFilter(Attribute attribute)
    {
        DictionaryDataSystem dictionary = GameSystem.instance.data_system.dictionary_data_system;

        foreach (UserEquipParam weapon in default_list_)
        {
            DictionaryWeapon dic_weapon = dictionary.GetWeaponDictionary(weapon.id);

            // Each weapon is looked up by its id; Contains stops a weapon from being added twice
            // across several active attributes.
            if (dic_weapon.attribute == attribute && !attribute_list_.Contains(weapon))
            {
                attribute_list_.Add(weapon);
            }
        }
    }

    /// <summary>
    /// Each Push method replaces the set with one attribute and highlights sprite 0 to 4, Fire
    /// through Dark, before calling the inherited UpDateList.
    /// </summary>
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
    /// Resets to all five attributes with the clear button highlighted, then calls UpDateList.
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
        // With all five attributes active, RunFilter keeps every weapon whose attribute is Fire,
        // Water, Wind, Shine or Dark.
        attribute_filter_event_.Clear();
        attribute_list_.Clear();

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
}
