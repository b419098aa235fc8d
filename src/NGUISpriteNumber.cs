/*
 * Draws an integer as a row of digit sprites cloned from a prefab under a "NumberAnchor" child.
 * SpriteLoad runs once, lazily, from Start or the first update. Each setter calls
 * NumberListUpdate, which splits the number into digits, grows the sprite pool and shows only the
 * sprites needed. PositionReload then lays them out from the ones digit leftward, shifted
 * according to the anchor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(UIWidget))]
public class NGUISpriteNumber : UINumberBase
{
    /// <summary>
    /// Re-lays the digits only when the anchor actually changes.
    /// </summary>
    public AnchorPoint anchor_point
    {
        set
        {
            if (anchor_point_ != value)
            {
                anchor_point_ = value;
                NumberListUpdate(current_number_);
            }
        }
        get { return anchor_point_; }
    }
    [SerializeField]
    private UISprite sprite_prefab_ = null;
    [SerializeField]
    private AnchorPoint anchor_point_ = AnchorPoint.kRight;
    [SerializeField]
    private List<string> sprite_number_name_list = new List<string>();
    /// <summary>
    /// Must be set before the first SpriteLoad, which clones this prefab.
    /// </summary>
    public UISprite SpritePrefab { set { sprite_prefab_ = value; } }
    public enum AnchorPoint
    {
        kRight, kCenter, kLeft
    }
    public int Number
    {
        get { return current_number_; }
        set
        {
            if (current_number_ != value)
            {
                current_number_ = value;
                NumberListUpdate(current_number_);
            }
        }
    }

    [SerializeField]
    private float space_size_ = 0.0f;
    public float SpaceSize
    {
        get { return space_size_; }
        // Unlike Number and anchor_point, this re-lays even when the value is unchanged.
        set { space_size_ = value; NumberListUpdate(current_number_); }
    }
    /// <summary>
    /// Width of one digit step; SpriteLoad overwrites it with the prefab clone's width.
    /// </summary>
    private float text_size_ = 0.0f;
    public float TextSize
    {
        get { return text_size_; }
        set { text_size_ = value; NumberListUpdate(current_number_); }
    }

    [SerializeField]
    private int current_number_ = 0;
    private List<UISprite> sprite_list = new List<UISprite>();

    private Transform number_parent_ = null;
    private UIWidget widget_ = null;
    public UIWidget Widget { get { return widget_; } }


    bool initialized = false;
    void SpriteLoad()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        number_parent_ = new GameObject("NumberAnchor").transform;
        number_parent_.SetParent(this.transform, false);
        widget_ = this.GetComponent<UIWidget>();
        // The first clone's width defines text_size_, and the clone also serves as the ones-digit
        // slot.
        var sprite = UnityEngine.Object.Instantiate(sprite_prefab_);
        sprite_list.Add(sprite);
        sprite.gameObject.SetActive(false);
        sprite.cachedTransform.SetParent(number_parent_, false);
        text_size_ = sprite.localSize.x;
        //リストのセットがなければ数字から自動で作る
        if (sprite_number_name_list.Count == 0)
        {
            // Drops the last character of the prefab's sprite name and appends 0 to 9, so a name
            // "num_5" yields "num_0" through "num_9".
            var name_tenban = sprite.spriteName.Substring(0, sprite.spriteName.Length - 1);
            sprite_number_name_list.Clear();
            for (int digit = 0; digit < 10; digit++)
            {
                string set_name = name_tenban + digit.ToString();

                sprite_number_name_list.Add(set_name);
            }
        }
        NumberListUpdate(current_number_);
    }

    List<int> number_list = new List<int>();
    private void NumberListUpdate(int number)
    {
        if(!initialized)
        {
            SpriteLoad();
        }
        //表示に必要な桁数
        int digit_count = GetDigit(number, 10);
        number_list.Clear();
        //最下位の桁を0番目とした時の各桁の数値を格納
        for (int i = 0; digit_count > i; i++)
        {
            // Index 0 holds the ones digit, so 407 becomes [7, 0, 4].
            number_list.Add(GetDigitNumber(number, (int)Mathf.Pow(10, i)));
        }
        //必要なスプライト数の作成
        if (digit_count > sprite_list.Count)
        {
            // Sprites are only ever added, never destroyed; any extras beyond the digit count stay
            // hidden.
            while (digit_count > sprite_list.Count)
            {
                sprite_list.Add(UnityEngine.Object.Instantiate(sprite_prefab_));
                sprite_list[sprite_list.Count - 1].cachedTransform.SetParent(number_parent_, false);
            }
        }
        //すべて非表示に
        for (int i = 0; i < sprite_list.Count; i++)
        {
            sprite_list[i].gameObject.SetActive(false);
        }
        if (number_list.Count > 0)
        {
            //必要なものだけ表示
            for (int j = 0; j < number_list.Count; j++)
            {
                // The digit value indexes the name list, so the list needs at least ten entries
                // ordered 0 to 9.
                sprite_list[j].spriteName = sprite_number_name_list[number_list[j]];
                sprite_list[j].gameObject.SetActive(true);
            }
        }
        PositionReload();
    }

    void PositionReload()
    {
        Vector3 pos = Vector3.zero;

        // kRight keeps the ones digit at the origin, kCenter shifts right by half the digit width
        // total and kLeft by the full total. space_size_ is not part of this shift. With 3 digits
        // 20 wide, kLeft puts the parent at 60 − 10 = 50 and the digits at 50, 30 and 10.
        switch (anchor_point_)
        {
            case AnchorPoint.kRight:
                {
                    break;
                }
            case AnchorPoint.kCenter:
                {
                    pos.x += (text_size_ * 0.5f) * GetDigit(current_number_, 10);
                    break;
                }
            case AnchorPoint.kLeft:
                {
                    pos.x += text_size_ * GetDigit(current_number_, 10);
                    break;
                }
        }
        pos.x -= text_size_ * 0.5f;// 基準の位置を一番左下の数値に移動しておく

        number_parent_.localPosition = pos;

        for (int i = 0; i < number_list.Count; i++)
        {
            // The i-th digit from the right sits at −(text + space)×i.
            sprite_list[i].cachedTransform.localPosition = new Vector3(-text_size_ * i - space_size_ * i, 0, 0);
            sprite_list[i].MakePixelPerfect();
        }
    }

    void Start()
    {
        SpriteLoad();
    }
}
