/*
 * Opens the platform touch keyboard and polls it from a coroutine each frame. When max_length_ is
 * positive, longer text is trimmed; on_update_input_ is raised whenever the text changes. The loop
 * ends when the keyboard reports done or is no longer visible. Then on_end_input_ receives the
 * starting text if the input was cancelled, otherwise the last text seen.
 */
using UnityEngine;
using System.Collections;

public class NativeKeyboard : MonoBehaviour
{
    [Header("日本語入力等、変換できる場合は余裕を持たせる. 0で無制限.")]
    public int              max_length_;

    public bool             secure_;
    public bool             multiline_;
    public TouchScreenKeyboardType       keyboard_type_;

    public string           text_place_holder_ = string.Empty;

    public event System.Action<string> on_update_input_;
    public event System.Action<string> on_end_input_;
    
    /// <summary>
    /// 入力を開始.
    /// </summary>
    /// <param name="initialize_text">キーボードの初期テキスト.</param>
    public void BeginInput(string initialize_text)
    {
        TouchScreenKeyboard instance = TouchScreenKeyboard.Open(initialize_text, keyboard_type_, false, multiline_, secure_, false, text_place_holder_);
        // Each call starts a separate polling coroutine for the keyboard it opened.
        this.StartCoroutine(WaitInput(instance));
    }


    /// <summary>
    /// 入力を待機.
    /// </summary>
    /// <param name="key_instance">キーボードのインスタンス.</param>
    /// <returns>コルーチン.</returns>
    private IEnumerator WaitInput(TouchScreenKeyboard key_instance)
    {
        // Kept so that a cancelled input reports the text the keyboard opened with.
        string initial_input = key_instance.text;
        string current_input = key_instance.text;

        while (key_instance.done == false)
        {
            if (current_input != key_instance.text)
            {
                // With max_length_ 10, an 11-character text is written back as its first 10
                // characters; 0 disables the limit.
                if (max_length_ > 0 && key_instance.text.Length > max_length_)
                {
                    key_instance.text = key_instance.text.Substring(0, max_length_);        // 鑑定者側のコンポーネントにキーボードからの値がそのまま反映されるようなので.
                }

                current_input = key_instance.text;
                if (on_update_input_ != null)
                {
                    on_update_input_(current_input);                // キーボード入力内容が更新された際のイベント.
                }
            }

            if (TouchScreenKeyboard.visible == false)   // キーボードが見えなくなったら.
            {
                break;
            }

            yield return null;
        }

        
        if(on_end_input_ != null)
        {
            // For example, starting from "abc", typing "d" and then cancelling reports "abc".
            string determine = key_instance.wasCanceled ? initial_input : current_input;
            on_end_input_(determine);                                                // キーボード終了イベント.
        }

        yield break;
    }
}
