/*
 * One volume slider row that can be set up for BGM, SE or voice, either directly through
 * Initialize or from a Lua message that names the type. Initialize loads the slider from the
 * current user volume and keeps the saved value for SetDefault. It also picks which data-system
 * setter receives changes and sets the sample sound that plays when a drag finishes. Slider floats
 * and volume ints differ by a factor of 100.
 */
using UnityEngine;

public class OptionVolume : MonoBehaviour, ILuaMessageReciever
{
    public enum SoundType
    {
        BGM,
        SE,
        VOICE
    }

    [SerializeField]
    private FixedUISlider slider_;

    [SerializeField]
    private LocalizeUILabel volume_target_text_;

    [SerializeField]
    private string bgm_localized_key_ = "bgm";

    [SerializeField]
    private string se_localized_key_  = "se";

    [SerializeField]
    private string voice_localized_key_ = "voice";

    [SerializeField]
    private string se_sample_ = "se_co_0014";

    [SerializeField]
    private string vo_sample_ = "vo_system_0005_00001";

    /// <summary>
    /// Receives each new integer volume. It stays null until Initialize runs, so Initialize must
    /// come before OnDragButton.
    /// </summary>
    private System.Action<int> on_volume_changed_;

    /// <summary>
    /// The value SetDefault restores. Initialize takes it from the saved settings; until then it is
    /// 50.
    /// </summary>
    private int default_volume = 50;

    private DataSystem data_system
    {
        get
        {
            return GameSystem.instance.data_system;
        }
    }
    private SoundCtrl sound_ctrl
    {
        get
        {
            return GameSystem.instance.sound_ctrl;
        }
    }


    public void Initialize(SoundType next_type)
    {
        switch (next_type)
        {
            case SoundType.BGM:
                default_volume = data_system.save_data_obj.param.bgm_volume;
                on_volume_changed_ = data_system.VolumeBGM;
                slider_.value = VolumeIntToFloat(data_system.user_param.bgm_volume);
                volume_target_text_.Key = bgm_localized_key_;
                // BGM has no sample on drag end.
                slider_.onDragFinished = null;
            break;

            case SoundType.SE:
                default_volume = data_system.save_data_obj.param.se_volume;
                on_volume_changed_ = data_system.VolumeSE;
                slider_.value = VolumeIntToFloat(data_system.user_param.se_volume);
                volume_target_text_.Key = se_localized_key_;
                slider_.onDragFinished = (() => { sound_ctrl.PlaySE( se_sample_,false); });
            break;
            case SoundType.VOICE:
                default_volume = data_system.save_data_obj.param.voice_volume;
                on_volume_changed_ = data_system.VolumeVoice;
                slider_.value = VolumeIntToFloat(data_system.user_param.voice_volume);

                volume_target_text_.Key = voice_localized_key_;
                slider_.onDragFinished = (() => { sound_ctrl.PlayVoice(vo_sample_,false); });
                break;
            // Reached only for values outside the three enum members.
            default:
                LogInvalidValue();
                on_volume_changed_ = DoNothing;
                slider_.onDragFinished = null;
                break;
        }
    }

    public void OnRecieveLuaMessage(string message)
    {
        SoundType next_type;
        var success = Utility.EnumTryParse<SoundType>(message, out next_type);
        // A failed parse is logged, yet Initialize still runs with next_type as the parse left it.
        if (success == false)
        {
            LogInvalidValue();
        }
        Initialize(next_type);
    }

    public void SetDefault()
    {
        slider_.value = VolumeIntToFloat(default_volume);
    }

    private void DoNothing(int dummy)
    {
        Debug.LogWarning("DoNothing has been called. Did you Forget set SoundType?");
    }

    public void OnDragButton(float f)
    {
        on_volume_changed_(VolumeFloatToInt(f));
    }

    private int VolumeFloatToInt(float in_volume)
    {
        // Truncates toward zero, so 0.756 becomes 75.
        return (int)(in_volume * 100);
    }

    private float VolumeIntToFloat(int in_volume)
    {
        // For example, 50 becomes 0.5.
        return in_volume / 100f;
    }

    private void LogInvalidValue()
    {
        Debug.LogError(string.Format("Invalid message. It expects {0} or {1} or {2}.", SoundType.BGM, SoundType.SE,SoundType.VOICE),this);
    }
}
