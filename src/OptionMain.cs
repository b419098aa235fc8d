/*
 * Option menu main screen that keeps the back key disabled until the loading tips stop, then
 * registers its own back handler. Each prefab made by the prefab manager is checked for an
 * OptionDefaultButton, which is wired to reset the BGM, SE and voice bars. On end it despawns
 * everything under the "Option" pool tag and saves user params.
 */
using UnityEngine;
using System.Collections;

public class OptionMain : MenuMainBase
{
    private OptionDefaultButton default_button_;

    protected override void Start()
    {
        base.Start();
        GameSystem.instance.pool_system.CreateTag("Option");
        prefab_manager_.SetCallBack(OnPrefabMake);

        //ローディングを止める
        GameSystem.instance.loading_tips_ctrl.stop();

        //配置時にボタンを反応させないように
        GameSystem.instance.button_system.back_key.enabled = false;

        //ローディングが終わったらボタンのやつ置かなきゃね
        StartCoroutine(WaitTipsLoading());
    }

    //ローディングが終わるのを待つ
    private IEnumerator WaitTipsLoading()
    {
        while (true)
        {
            if(GameSystem.instance.loading_tips_ctrl.is_play == false)
            {
                break;
            }

            yield return null;
        }

        //バックキーのをオンにしてね
        var _button_system = GameSystem.instance.button_system;

        _button_system.back_key.enabled = true;
        // The handler is pushed here and popped in OnBackKey, so one press removes it and disables
        // the back key.
        _button_system.back_key.Push(OnBackKey);

        _button_system.state = ButtonState.Normal;
    }

    private void OnBackKey()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
        ButtonSystem button_system = GameSystem.instance.button_system;
        state_manager_.main_state_controller.NextCallback("BackButton");
        button_system.back_key.Pop();
        button_system.back_key.enabled = false;
    }

    protected override void EndCallBack()
    {
        base.EndCallBack();
        GameSystem.instance.pool_system.DespawnAll("Option");

        GameSystem.instance.data_system.SaveParam();
    }

    public void OnPrefabMake(GameObject obj)
    {
        default_button_ = obj.GetComponent<OptionDefaultButton>();

        if (default_button_ != null)
        {
            default_button_.SetCallBack(OnDefault);
        }
    }

    public void OnDefault()
    {
        // Looks up the bars by prefab name; each name must match a made prefab that carries an
        // OptionVolume.
        prefab_manager_.GetPrefab("BGMBar").GetComponent<OptionVolume>().SetDefault();
        prefab_manager_.GetPrefab("SEBar").GetComponent<OptionVolume>().SetDefault();
        prefab_manager_.GetPrefab("VoiceBar").GetComponent<OptionVolume>().SetDefault();
    }
}
