/*
 * Holds one callback and invokes it on PushIcon; SetCallBack must be called first, because
 * invoking an unset delegate throws.
 */
using UnityEngine;

public class OptionDefaultButton : MonoBehaviour
{
    DefaultButtonCallBack call_back_;

    public void SetCallBack(DefaultButtonCallBack call_back)
    {
        call_back_ = call_back;
    }

    public void PushIcon()
    {
        call_back_();
    }
}
