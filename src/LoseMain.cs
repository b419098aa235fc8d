/*
 * Lose-screen main component that logs Awake and Start, calls fade_in(0) before base Start, and
 * leaves EndCallBack to the base class.
 */
using UnityEngine;

/// <summary>
/// 敗北画面
/// </summary>
public class LoseMain : MenuMainBase
{
    [Header("Lose")]
    public MenuFade menu_fade;
    protected override void Awake()
    {
        Debug.Log("LoseMain.Awake()");
        base.Awake();
    }
    protected override void Start()
    {
        Debug.Log("LoseMain.Start()");
        GameSystem.instance.fade.fade_in(0);
        base.Start();
    }
    protected override void EndCallBack() { base.EndCallBack(); }
}
