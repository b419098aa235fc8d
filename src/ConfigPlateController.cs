/*
 * Loads saved battle and image-quality settings into four ConfigPlate rows on Awake, then writes
 * the chosen values back and saves them when the popup closes. In the Battle and Quest scenes the
 * image-quality row is hidden and skipped on save, and the sound plate moves up to fill its place;
 * OnDestroy shows the row again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class ConfigPlateController : MonoBehaviour
{
    [SerializeField]
    private Transform sound_plate_;

    [SerializeField]
    private List<ConfigPlate> plate_list_;
    // ConfigPlateController自身にアタッチしているConfigPlateは
    // wait_time↓, battle_motion↓, battle_talk↓　の順番になる

    DataSystem data_system_;


    // バトルシーン時はImageQuality設定を表示しない
    List<string> battle_seane_name_list = new List<string>() {
        "Battle",
        "Quest",
    };


    public void Awake()
    {
        SetButtonActive();
    }


    public void CloseCallBack()
    {
        SaveConfig();
    }

    // データに情報を上書きして、セーブをする
    private void SaveConfig()
    {
        UserParam _user = data_system_.user_param;

        // Plate index 0 means off for wait time and talk, but for battle motion index 0 means skip
        // is on, matching the inverse mapping in SetButtonActive.
        _user.show_battle_wait_time = (0 == plate_list_[0].GetEnterConfigID() ? (int)0 : (int)1) != 0;
        _user.skip_battle_motion = (0 == plate_list_[1].GetEnterConfigID() ? (int)1 : (int)0) != 0;
        _user.show_battle_talk = (0 == plate_list_[2].GetEnterConfigID() ? (int)0 : (int)1) != 0;

        //画質
        if(!battle_seane_name_list.Contains(GameSystem.instance.scene_ctrl.current_scene.name_))
        {
            // The plate index is cast directly to ImageQuality, so the plate order must follow the
            // enum values.
            _user.image_quality = (ImageQuality)plate_list_[3].GetEnterConfigID();
            GameSystem.instance.SetQuality(_user.image_quality);
        }

        data_system_.SaveParam();
    }

    //見た目をセットする
    private void SetButtonActive()
    {
        // data_system_ is assigned here during Awake, before any CloseCallBack can reach
        // SaveConfig.
        data_system_ = GameSystem.instance.data_system;
        UserParam _user = data_system_.user_param;

        plate_list_[0].SetHandleFlag(_user.show_battle_wait_time ? (int)1 : (int)0);
        plate_list_[1].SetHandleFlag(_user.skip_battle_motion ? (int)0 : (int)1);
        plate_list_[2].SetHandleFlag(_user.show_battle_talk ? (int)1 : (int)0);

        //画質
        if(!battle_seane_name_list.Contains(GameSystem.instance.scene_ctrl.current_scene.name_))
        {
            plate_list_[3].SetHandleFlag((int)_user.image_quality);
        }
        else
        {
            plate_list_[3].gameObject.SetActive(false);
            // Moves the sound plate up by 100 local units into the space left by the hidden
            // quality row.
            sound_plate_.localPosition += Vector3.up * 100;
        }
    }

    //見た目をリセット
    public void OnDestroy()
    {
        plate_list_[3].gameObject.SetActive(true);
    }

    private enum OptionHandles : int
    {
        wait_time,
        battle_motion,
        battle_talk,
        image_quality,

        option_max
    }
}
