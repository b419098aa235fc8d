/*
 * Pages through a list of messages one at a time. Initialize gives a sizing label the widest line
 * of any message, padded with as many line breaks as the message with the most of them. It puts
 * the first message on the shown label and sets the box to zero scale so the show animation grows
 * it.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Tutorial;

public class UpdatableMessageBox : MonoBehaviour, IAnimatableGuideUI
{
    [SerializeField] UILabel label_for_size_;
    [SerializeField] UILabel label_for_show_;
    [SerializeField] ScaleAnimation animation_;

    private int current_index_;

    private List<string> stored_messages_;

    Transform IAnimatableGuideUI.transform { get { return this.transform; } }

    public bool isAnimating {
        get {
            return !animation_.isEnd();
        }
    }

    public void Initialize(List<string> messages_)
    {
        this.current_index_ = 0;
        this.stored_messages_ = new List<string>(messages_);
        label_for_size_.text = CreateMaxSizeString(messages_);
        // messages_ needs at least one entry; paging uses its copy, so later changes to the
        // caller's list have no effect.
        label_for_show_.text = messages_[0];
        transform.localScale = Vector3.zero;
    }

    public void Show()
    {
        animation_.play();
    }

    public void Hide()
    {
        animation_.reverse();
    }

    public virtual void MoveNext()
    {
        // Stops at the last message, and further calls only log a warning.
        if (current_index_ + 1 < stored_messages_.Count)
        {
            label_for_show_.text = stored_messages_[++current_index_];
        }
        else
        {
            Debug.LogWarning("Already reached to end");
        }
    }

    string CreateMaxSizeString(List<string> messages_)
    {
        // Counts CRLFs per message by how much swapping each two-character CRLF for one space
        // shortens it; "a\r\nb\r\nc" shortens by 2.
        var max_line_count = messages_
            .Max(msg => (msg.Length - msg.Replace("\r\n", " ").Length));

        // Bracketed markup such as colour tags is stripped so it adds nothing to line length.
        var remove_bbcode = new Regex(@"\[.*?\]");

        // Picks the longest line across all messages after stripping; on equal lengths the later
        // line wins.
        var max_string = messages_.Select(each_msg => remove_bbcode.Replace(each_msg, string.Empty))//Color等を消す.
                .SelectMany(pure_msg => pure_msg.Split(new string[]{"\r\n"}, System.StringSplitOptions.RemoveEmptyEntries))//各行に分割, 改行を消す.
                .Aggregate((line1, line2) => (line1.Length <= line2.Length) ? line2 : line1);//最大か評価

        var max_string_with_linecount = max_string;

        // Adds one break per counted CRLF; e.g. 2 counted CRLFs give 2 added breaks, so 3
        // lines are reserved.
        for(int i = 0; i < max_line_count; i++)
        {
            max_string_with_linecount += "\r\n";
        }

        return max_string_with_linecount;
    }
}
