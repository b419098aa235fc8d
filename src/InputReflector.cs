/*
 * Writes native keyboard input into a UILabel. Start registers ReflectLabel on the keyboard's
 * end-of-input event. CallKeyboard opens the keyboard with the label's current text, so the
 * finished string comes back to the same label. Before writing, ReflectLabel can strip spaces and
 * cut the string to max_length_. Both entry points first check that the label and keyboard are
 * assigned; if either is missing, they log an error and do nothing.
 */
using UnityEngine;

/// <summary>
/// UILabelにネイティブキーボードの入力結果を反映させる
/// </summary>
public class InputReflector : MonoBehaviour
{
    public UILabel target_;                                          //! 反映箇所.
    public NativeKeyboard keyboard_;                                //! 入力に使用するネイティブキーボード.

    [Header("反映時に空白を除去する.")]
    public bool trim_space_;

    [Header("ラベル反映する際の文字列の最大長. 0で無制限.")]
    public int max_length_;
    
    
    private void Start()
    {
        Initialize();
    }


    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize()
    {
        // Each call adds another subscription, so calling this again after Start makes
        // ReflectLabel run once per subscription for every input.
        if (CheckComponentReference())
        {
            keyboard_.on_end_input_ += ReflectLabel;                    // 入力を終了した際にラベル反映処理を行うように登録
        }
    }


    /// <summary>
    /// ネイティブキーボードを呼び出す.
    /// </summary>
    public void CallKeyboard()
    {
        if (CheckComponentReference())
        {
            keyboard_.BeginInput(target_.text);                     // 登録されているラベルのテキストを初期値にして入力開始
        }
    }


    /// <summary>
    /// 指定ラベルコンポーネントに文字列を反映.
    /// </summary>
    /// <param name="determined">反映させる文字列.</param>
    private void ReflectLabel(string determined)
    {
        string s = determined;
        if (trim_space_)
        {
            s = determined.Replace(" ", string.Empty).Replace("　", string.Empty);      // 半角スペースと全角スペースの除去文字列の置き換え処理
        }

        // With max_length_ 5, the input "abcdefg" becomes "abcde"; a value of 0 or less skips the
        // cut.
        if (max_length_ > 0 && s.Length > max_length_)     // ラベル文字列に反映する際は長さの制限する
        {
            target_.text = s.Substring(0, max_length_);                      // 指定された最大長で反映
        }
        else
        {
            target_.text = s;                           // そのまま反映
        }
    }


    /// <summary>
    /// 参照確認.
    /// </summary>
    /// <returns>true : 参照が設定されている.</returns>
    private bool CheckComponentReference()
    {
        if (target_ == null || keyboard_ == null)
        {
            Debug.LogError("Component references are not set.");
            return false;
        }
        else
        {
            return true;
        }
    }
}
