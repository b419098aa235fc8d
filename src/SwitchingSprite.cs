/*
 * Cycles through a list of widgets one at a time with an alpha animation. Start hides every
 * widget. It then shows a single widget directly, plays the animation when there are several, or
 * deactivates the object when the list is empty. Update hands the next widget to the animation
 * each time the animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchingSprite : MonoBehaviour
{
    public AlphaAnimation animation_;

    public List<UIWidget> widget_list_ = new List<UIWidget>();

    public void Start()
    {
        foreach (var widget in widget_list_)
        {
            widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, 0);
        }
        if (widget_list_.Count > 0)
        {
            if (widget_list_.Count == 1)
            {
                widget_list_[0].color = new Color(widget_list_[0].color.r, widget_list_[0].color.g, widget_list_[0].color.b, 1);
                animation_.enabled = false;
            }
            else
            {
                animation_.play();
            }
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary> アニメーションを止めて、1枚目のスプライトを表示したままにする </summary>
    public void Stop()
    {
        animation_.reset();
        // Needs at least one widget. Color.white also replaces the first widget's tint, not just
        // its alpha.
        widget_list_[0].color = Color.white;
        for (int i = 1; i < widget_list_.Count; i++)
        {
            widget_list_[i].color = new Color(widget_list_[i].color.r, widget_list_[i].color.g, widget_list_[i].color.b, 0);
        }
    }

    private int index = 0;
    void Update()
    {
        if (widget_list_.Count > 1 && animation_.isEnd())
        {
            animation_.SetWidget(NextWidget());
            animation_.play();
        }
    }

    private UIWidget NextWidget()
    {
        // Wraps to 0 after the last widget, so with three widgets the order is 1, 2, 0, 1.
        index += 1;
        if (widget_list_.Count <= index)
        {
            index = 0;
        }
        return widget_list_[index];
    }
}
