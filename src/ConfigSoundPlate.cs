/*
 * Binds three volume bars to BGM, SE and voice by list position on Awake, and resets all of them
 * to default on request.
 */
using UnityEngine;
using System.Collections.Generic;


public class ConfigSoundPlate : MonoBehaviour
{
    public System.Action own_content_;

    private bool plate_handle_config_;

    [SerializeField]
    private List<OptionVolume> volume_bar_list_;


    // ConfigSoundPlate自身にアタッチしているOptionVolumeは
    // Bgm, Se, Voice の順番になる

    private void Awake()
    {
        SetVolumeBarType();
    }

    public void PushDefaultButton()
    {
        foreach (OptionVolume volumes in volume_bar_list_)
        {
            volumes.SetDefault();
        }
    }

    public void SetVolumeBarType()
    {
        // volume_bar_list_ needs at least three entries in BGM, SE, Voice order; with fewer
        // entries this throws.
        volume_bar_list_[0].Initialize(OptionVolume.SoundType.BGM);
        volume_bar_list_[1].Initialize(OptionVolume.SoundType.SE);
        volume_bar_list_[2].Initialize(OptionVolume.SoundType.VOICE);
    }
}
