/*
 * Plays background music, voice lines and sound effects through inspector-assigned pools of
 * AudioSource wrappers, finding clips by name in the audio_data lists held by a SoundData object.
 * Loading is handed to SoundData and VoiceData. A BGM load ends when SoundData calls loadEndBGM,
 * which sets is_load on the first BGM slot, and the coroutine waiting for it is polling that flag.
 * Every start of playback goes through the AudioPlay coroutine, which waits for the clip to load
 * and records its name in audio_loading meanwhile. The BGM control methods use only audio_bgm_[0],
 * and its enumerator field holds the running BGM fade so a new fade can cancel the old one. Each
 * frame Update measures the loudness of every playing source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundCtrl : MonoBehaviour
{
    /// <summary>
    /// Wraps one AudioSource with the state this controller keeps per source: fade and load flags,
    /// a running coroutine, playback time and a loudness measurement.
    /// </summary>
    [System.Serializable]
    public class AudioData
    {
        public AudioSource audio;
        /// <summary>
        /// Set false while a fade coroutine runs on this slot and true once it has finished and
        /// stopped the source.
        /// </summary>
        public bool is_fade;
        /// <summary>
        /// For BGM, cleared when a load starts and set true by loadEndBGM when SoundData reports
        /// the load done.
        /// </summary>
        public bool is_load;
        /// <summary>
        /// The BGM fade or load coroutine currently driving this slot, kept so StopCoroutine can
        /// cancel it before a new fade starts.
        /// </summary>
        public System.Collections.IEnumerator enumerator;
        /// <summary>
        /// Copied from audio.time each frame, but only for BGM slots and only while playing.
        /// </summary>
        public float time;
        /// <summary>
        /// True when the last measured volume was above limit; Update recomputes it only while the
        /// source plays, so a stopped slot keeps its last value.
        /// </summary>
        public bool is_volume;
        /// <summary>
        /// Mean absolute sample value over wave_data, computed in Update.
        /// </summary>
        public float volume;
        /// <summary>
        /// Loudness threshold for is_volume; setVoiceLimit replaces it with a per-character value
        /// from voice_data_.
        /// </summary>
        public float limit = 0.001f;
        /// <summary>
        /// Buffer that GetOutputData fills; its 256 entries are the number of samples averaged each
        /// frame.
        /// </summary>
        private float[] wave_data_ = new float[256];
        public float[] wave_data
        {
            get{ return wave_data_; }
        }
    }


    [SerializeField]
    private SoundData soud_data_ = null;

    [SerializeField]
    private VoiceData voice_data_ = null;

    /// <summary>
    /// Names of clips whose AudioPlay coroutine is still waiting for the clip to load;
    /// PlayVoiceNow(name) counts these as already playing.
    /// </summary>
    List<string> audio_loading = new List<string>();


    /// <summary>
    /// Remembered volumes: SE and voice volumes are applied whenever AudioPlay starts a clip, and
    /// bgm_volume_ is the start level of BGM fades and plays.
    /// </summary>
    private float bgm_volume_ = 1.0f;
    private float se_volume_ = 1.0f;
    private float voice_volume_ = 1.0f;
    [SerializeField]
    private List<AudioData> audio_bgm_ = new List<AudioData>();
    [SerializeField]
    private List<AudioData> audio_voice_ = new List<AudioData>();

    [SerializeField]
    private List<AudioData> audio_se_ = new List<AudioData>();

    /// <summary>
    /// SE names started in the current frame; SoundNameRelease removes each one a frame later, so
    /// the same SE cannot start twice in one frame.
    /// </summary>
    List<string> play_sound_name_list_ = new List<string>();


    /// <summary>
    /// Reads the first BGM slot, so audio_bgm_ needs at least one element.
    /// </summary>
    public bool is_load_BGM
    {
        get { return this.audio_bgm_[0].is_load; }
    }

    public bool is_load
    {
        get { return this.soud_data_.is_load; }
    }

    VoiceData voice_data
    {
        get { return this.voice_data_; }
    }
    /// <summary>
    /// For every playing source, averages the absolute values of its latest output samples, e.g.
    /// 256 samples whose absolute values sum to 0.512 give 0.002, which is above the default limit
    /// 0.001 and sets is_volume true.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < this.audio_bgm_.Count; i++)
        {
			if (this.audio_bgm_[i].audio.isPlaying) {
				this.audio_bgm_ [i].time = this.audio_bgm_ [i].audio.time;
				// A null or empty buffer is skipped, which also keeps the division below from
				// dividing by zero.
				if (audio_bgm_ [i].wave_data == null)
					continue;
				if (audio_bgm_ [i].wave_data.Length == 0)
					continue;
				// Channel index 1 is read, so the measurement follows the second output channel.
				audio_bgm_ [i].audio.GetOutputData (audio_bgm_ [i].wave_data, 1);
				audio_bgm_ [i].volume = 0;
				foreach (float v in audio_bgm_[i].wave_data) {
					float x = v;
					audio_bgm_ [i].volume += Mathf.Abs (x);
				}
				audio_bgm_ [i].volume /= audio_bgm_ [i].wave_data.Length;
				audio_bgm_ [i].is_volume = false;
				if (audio_bgm_ [i].volume > audio_bgm_ [i].limit) {
					audio_bgm_ [i].is_volume = true;
				}
			}
        }
        for (int i = 0; i < this.audio_voice_.Count; i++)
        {
            // Voice slots get the same measurement as BGM but do not track playback time.
            if (this.audio_voice_[i].audio.isPlaying)
            {
				if (this.audio_voice_ [i].wave_data == null)
					continue;
				if (this.audio_voice_ [i].wave_data.Length == 0)
					continue;
				this.audio_voice_[i].audio.GetOutputData(this.audio_voice_[i].wave_data, 1);
				this.audio_voice_[i].volume = 0;
                foreach (float v in this.audio_voice_[i].wave_data) 
				{
					this.audio_voice_[i].volume += Mathf.Abs(v);
                }
				this.audio_voice_[i].volume /= this.audio_voice_[i].wave_data.Length;
				this.audio_voice_[i].is_volume = false;
				if (this.audio_voice_[i].volume > this.audio_voice_[i].limit)
				{
					this.audio_voice_[i].is_volume = true;
				}
            }
        }

        for (int i = 0; i < this.audio_se_.Count; i++)
        {
                //再生中のSEだけ
            if (this.audio_se_[i].audio.isPlaying)
            {
				if (this.audio_se_ [i].wave_data == null)
					continue;
				if (this.audio_se_ [i].wave_data.Length == 0)
					continue;
				this.audio_se_[i].audio.GetOutputData(this.audio_se_[i].wave_data, 1);
				this.audio_se_[i].volume = 0;
                foreach (float v in this.audio_se_[i].wave_data) 
				{
					this.audio_se_[i].volume += Mathf.Abs(v);
                }
				this.audio_se_[i].volume /= this.audio_se_[i].wave_data.Length;
				this.audio_se_[i].is_volume = false;
				if (this.audio_se_[i].volume > this.audio_se_[i].limit)
				{
					this.audio_se_[i].is_volume = true;
				}
            }
        }
    }

	/// <summary>
	/// Sets the voice limit.
	/// </summary>
	/// <returns><c>true</c>, if voice limit was set, <c>false</c> otherwise.</returns>
	/// <param name="in_chara_id">In chara.</param>
	/// <param name="in_voice">In voice.</param>
	public bool setVoiceLimit(string in_chara_id, string in_voice)
	{
		bool ret = false;

		foreach (AudioData data in this.audio_voice_)
		{
			if(data.audio.clip == null)
				continue;
			if (data.audio.clip.name == in_voice) {
				data.limit = voice_data_.getLimit (in_chara_id);
				ret = true;
			}
		}
		return ret;
	}

	/// <summary>
	/// Isvoices the volume.
	/// </summary>
	/// <returns><c>true</c>, if volume was ised, <c>false</c> otherwise.</returns>
	/// <param name="in_voice">In voice.</param>
	public bool isVoiceVolume(string in_voice)
	{
		bool ret = false;
		foreach (AudioData data in this.audio_voice_)
		{
			if(data.audio.clip == null)
				continue;
			if (data.audio.clip.name == in_voice) {
				ret = data.is_volume;
			}
		}
		return ret;
	}

	/// <summary>
	/// Sets the voice limit.
	/// </summary>
	/// <returns><c>true</c>, if voice limit was set, <c>false</c> otherwise.</returns>
	/// <param name="in_chara_id">In chara.</param>
	public bool setVoiceLimit(string in_chara_id)
	{
		bool ret = false;

		foreach (AudioData data in this.audio_voice_) {
			if(data.audio.clip == null)
				continue;
			data.limit = voice_data_.getLimit (in_chara_id);
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Isvoices the volume.
	/// </summary>
	/// <returns><c>true</c>, if volume was ised, <c>false</c> otherwise.</returns>
	public bool isVoiceVolume()
	{
		bool ret = false;
		foreach (AudioData data in this.audio_voice_)
		{
			if(data.audio.clip == null)
				continue;
			ret = data.is_volume;
			break;
		}
		return ret;
	}


    public bool is_fade_BGM
    {
        get { return this.audio_bgm_[0].is_fade; }
    }

    /// <summary>
    /// True only when every voice slot reports a finished fade; an empty voice list also gives
    /// true.
    /// </summary>
    public bool is_fade_voice
    {
        get
        {
            bool ret = true;
            foreach (AudioData v in this.audio_voice_)
            {
                if (v.is_fade == false)
                {
                    ret = false;
                }
            }
            return ret;
        }
    }
    /// <summary>
    /// Returns the index of the first SE source that is not playing, or -1 when all of them are
    /// busy.
    /// </summary>
    public int GetSEAudioSource()
    {
        for (int i = 0; i < this.audio_se_.Count; i++)
        {
            if (this.audio_se_[i].audio.isPlaying == false)
            {
                return i;
            }
        }

        return -1;
    }
//----------------------------------------------------------------
//  SoundParam
//----------------------------------------------------------------
    public void SoundVoiceParamLoad(string in_name, System.Action in_callback = null)
    {
         voice_data_.load(in_name,in_callback);
    }

	//----------
	//名前のリストからサウンドを読み込む
	//----------
	public void SoundDataLoadList(string in_path, string in_name, System.Action in_callback = null)
	{
		if (this.soud_data_.isTag(in_name)==false)
		{
			this.soud_data_.loadList(in_path, in_name,in_callback);
		}
		else
		{
			if(in_callback!=null)
				in_callback();
		}
	}
	/// <summary>
	/// Same as the overload above with an empty path.
	/// </summary>
	public void SoundDataLoadList(string in_name, System.Action in_callback)
	{
		if (this.soud_data_.isTag(in_name)==false)
		{
			this.soud_data_.loadList(string.Empty,in_name,in_callback);
		}
		else
		{
			if(in_callback!=null)
				in_callback();
		}
	}

    //----------
    //テキストリソースから、サウンドを読み込む
    //----------
    public void SoundDataLoadText(string in_name, System.Action in_callback)
    {
        // Loads from a text resource unless the tag already exists, in which case only the
        // callback runs.
        if (this.soud_data_.isTag(in_name) == false)
        {
            this.soud_data_.loadText(in_name,in_callback);
        }
        else
        {
			if(in_callback!=null)
				in_callback();
        }
    }


    //----------
    //名前のリストからサウンドを追加読み込みする
    //----------
    public void SoundDataLoadAdd(string in_tag, string in_path, string in_name, System.Action in_callback)
    {
        // Loads without checking for an existing tag, adding to whatever that tag already holds.
        this.soud_data_.loadAdd(in_tag, in_path, in_name, in_callback);
    }

    //----------
    //名前のリストからサウンドを読み込む
    //----------
    public void SoundDataLoadTag(string in_tag, string in_path, string in_name, System.Action in_callback)
    {
        // The tag is created first so loadTag has an entry to fill.
        this.soud_data_.createTag(in_tag);
        this.soud_data_.loadTag(in_tag, in_path, in_name, in_callback);
    }

    //----------
    //クリアする
    //----------
    public void SoundDataClear(string in_tag)
    {
        // Removes every audio_data entry whose name_ equals the tag, one per pass, because
        // removing inside the foreach would invalidate its enumerator; the loop ends on the first
        // pass that finds none.
        SoundData.AudioData remove_data = null;

        while(true)
        {
            remove_data = null;
            foreach (SoundData.AudioData data in this.soud_data_.audio_data)
            {
                if (data.name_ == in_tag)
                {
                    remove_data = data;
                    break;
                }
            }
            if (remove_data != null)
            {
                this.soud_data_.audio_data.Remove(remove_data);
            }
            else
            {
                break;
            }
        }
    }

//----------------------------------------------------------------
//  SE
//----------------------------------------------------------------
    public int PlaySE(string in_name, int in_sound_id, bool in_loop)
    {
        // Resolves the clip name from the sound list name and id through SoundData, then plays it
        // like a named SE.
        string s = this.soud_data_.getSoundName(in_name, in_sound_id);

        return this.PlaySE(s, in_loop);
    }

    /// <summary>
    /// Waits one frame before releasing the name, which is what limits an SE name to one start per
    /// frame.
    /// </summary>
    private IEnumerator SoundNameRelease(string name)
    {
        yield return null;
        play_sound_name_list_.Remove(name);
    }
    //------------
    //再生
    //------------
    public int PlaySE(string in_name, bool in_loop = false)
    {
        if (play_sound_name_list_.IndexOf(in_name) >= 0)
        {
            return -1;
        }
        // The name is registered before the free-slot check, so even an attempt that finds no slot
        // blocks the same name for the rest of the frame.
        play_sound_name_list_.Add(in_name);
        StartCoroutine(SoundNameRelease(in_name));
        int audiosource_id = this.GetSEAudioSource();
        if (audiosource_id >= 0)
        {
            foreach (SoundData.AudioData data in this.soud_data_.audio_data)
            {
                foreach (AudioClip clip in data.clip_)
                {
                    if (clip.name == in_name)
                    {
                        // Playback starts only once the clip has loaded, so the slot is not yet
                        // playing when this method returns.
                        StartCoroutine(this.AudioPlay(audio_se_[audiosource_id], se_volume_, clip, in_loop));
                        break;
                    }
                }
            }
        }

        return audiosource_id;
    }
    public void StopSE(string in_name)
    {
        foreach (AudioData data in this.audio_se_)
        {
			if(data.audio.clip == null)
				continue;
            if (data.audio.clip.name == in_name)
            {
                data.audio.Stop();
            }
        }
    }
    /// <summary>
    /// The index is not checked; an out-of-range id throws ArgumentOutOfRangeException.
    /// </summary>
    public void StopSE(int in_audio_se_id)
    {
        this.audio_se_[in_audio_se_id].audio.Stop();
    }
    /// <summary>
    /// Stops every SE source that has a clip assigned.
    /// </summary>
    public void StopSE()
    {
        foreach (AudioData data in this.audio_se_)
        {
			if(data.audio.clip == null)
				continue;
            data.audio.Stop();
        }
    }

    //----------
    //ボリューム設定
    //----------
    public void VolumeSE(float in_volume)
    {
        foreach (AudioData data in this.audio_se_)
        {
            data.audio.volume = in_volume;
        }
        this.se_volume_ = in_volume;
    }



//----------------------------------------------------------------
//  BGM
//----------------------------------------------------------------
    public void LoadBGM(string in_tag, string in_name)
    {
        // Skips the load when a clip of this name is already playing on the BGM slot.
        if (this.IsPlayBGM(in_name) == true)
        {
            return;
        }
        StartCoroutine(loadBGMCoroutine(in_tag, string.Empty, in_name));
    }
    public void LoadBGM(string in_tag, string in_path,string in_name)
    {
        if (this.IsPlayBGM(in_name) == true)
        {
            return;
        }
        StartCoroutine(loadBGMCoroutine(in_tag,in_path, in_name));
    }
    /// <summary>
    /// Loads, then stops the current BGM and plays the new one at bgm_volume_; nothing happens if
    /// that name is already playing.
    /// </summary>
    public void LoadPlayBGM(string in_tag, string in_name, bool in_loop)
    {
        if (this.IsPlayBGM(in_name) == true)
        {
            return;
        }
        StartCoroutine(loadPlayBGMCoroutine(in_tag, string.Empty, in_name, in_loop));
    }
    public void LoadPlayBGM(string in_tag, string in_path, string in_name, bool in_loop)
    {
        if (this.IsPlayBGM(in_name) == true)
        {
            return;
        }
        StartCoroutine(loadPlayBGMCoroutine(in_tag,in_path, in_name, in_loop));
    }
    /// <summary>
    /// Passed to SoundData.loadBGM as the completion callback; setting is_load ends the wait in
    /// loadBGMCoroutine.
    /// </summary>
    public void loadEndBGM()
    {
        this.audio_bgm_[0].is_load = true;
    }
    /// <summary>
    /// Only acts when the BGM slot has a clip: it finds the "bgm" entry holding a clip with the
    /// current clip's name (the last match wins), empties and removes it, then detaches the clip
    /// from the source.
    /// </summary>
    public void ClearBGM(string in_name)
    {
        if (this.audio_bgm_[0].audio.clip != null)
        {
            SoundData.AudioData remove = null;
            foreach (SoundData.AudioData data in this.soud_data_.audio_data)
            {
                if (data.name_ == "bgm")
                {
                    foreach (AudioClip clip in data.clip_)
                    {
                        if (clip.name == this.audio_bgm_[0].audio.clip.name)
                        {
                            remove = data;
                        }
                    }
                }
            }
            if (remove != null)
            {
                remove.clip_.Clear();
                this.soud_data_.audio_data.Remove(remove);
            }
            this.audio_bgm_[0].audio.clip = null;
        }
    }
    /// <summary>
    /// Starts the first clip with this name found across all audio_data entries on the BGM slot at
    /// the given volume. True means playback was requested, not that it has begun; otherwise an
    /// error is logged and false returned.
    /// </summary>
    public bool PlayBGM(string in_name, bool in_loop, float in_volume)
    {
        bool ret = false;
        foreach (SoundData.AudioData data in this.soud_data_.audio_data)
        {
            foreach (AudioClip clip in data.clip_)
            {
                if (clip.name == in_name)
                {
                    ret = true;
                    StartCoroutine(this.AudioPlay(this.audio_bgm_[0], in_volume, clip, in_loop));
                    return ret;
                }
            }
        }
        if (ret == false)
        {
            Debug.LogError("PlayBGM Not clip!!:" + in_name);
        }
        return ret;
    }
    //一度bgmはポーズした方が良い
    public void FadeBGMIn(string in_tag, string in_name, bool in_loop, float in_time = 15.0f)
    {

        // Cancelling the previous coroutine keeps only one fade adjusting the BGM slot's volume at
        // a time.
        if (audio_bgm_[0].enumerator != null)
        {
            StopCoroutine(audio_bgm_[0].enumerator);
            audio_bgm_[0].enumerator = null;
        }

        audio_bgm_[0].enumerator = fadeBGMInCoroutine(in_tag, string.Empty, in_name, in_loop, in_time);
        StartCoroutine(audio_bgm_[0].enumerator);

    }
    //一度bgmはポーズした方が良い
    public void FadeBGMIn(string in_tag, string in_path ,string in_name, bool in_loop = true, float in_time = 15.0f)
    {

        if (audio_bgm_[0].enumerator != null)
        {
            StopCoroutine(audio_bgm_[0].enumerator);
            audio_bgm_[0].enumerator = null;
        }

        audio_bgm_[0].enumerator = fadeBGMInCoroutine(in_tag, in_path, in_name, in_loop, in_time);
        StartCoroutine(audio_bgm_[0].enumerator);

    }
    //------------
    //FadeBGMOut
    //------------
    public void FadeBGMOut(float in_time)
    {
        // Replaces any running BGM fade with a fade-out over in_time frames.
        if (audio_bgm_[0].enumerator != null)
        {
            StopCoroutine(audio_bgm_[0].enumerator);
            audio_bgm_[0].enumerator = null;
        }

        audio_bgm_[0].enumerator = fadeBGMOutCoroutine(in_time);
        StartCoroutine(audio_bgm_[0].enumerator);

    }

    //----------
    //bgm再生中かチェック
    //----------
    public bool IsPlayBGM(string in_name)
    {
        // True only if the BGM slot has a clip of this name and is playing it.
        return (this.audio_bgm_[0].audio.clip != null && this.audio_bgm_[0].audio.clip.name == in_name && this.audio_bgm_[0].audio.isPlaying == true);
    }
    public bool IsPlayBGM()
    {
        return (this.audio_bgm_[0].audio.clip != null && this.audio_bgm_[0].audio.isPlaying == true);
    }

    //----------
    //bgmのボリューム設定
    //----------
    public void VolumeBGM(float in_volume)
    {
        this.audio_bgm_[0].audio.volume = in_volume;
        this.bgm_volume_ = in_volume;
    }

    public void StopBGM()
    {
        // Stops the source but keeps its clip, so IsPlayBGM turns false while ClearBGM still has a
        // clip to find.
        this.audio_bgm_[0].audio.Stop();
    }







    //一度今のはとめたほうが良いね。
    private IEnumerator loadPlayBGMCoroutine(string in_tag, string in_path, string in_name, bool in_loop)
    {
        // The early exit also clears the slot's stored coroutine.
        if (this.IsPlayBGM(in_name) == true)
        {
            this.audio_bgm_[0].enumerator = null;
            yield break;
        }

        // The current BGM's data is cleared before the load starts.
        this.ClearBGM(in_name);
        yield return StartCoroutine(this.loadBGMCoroutine(in_tag,in_path, in_name));

        this.StopBGM();

        this.PlayBGM(in_name, in_loop, this.bgm_volume_);

    }

    private IEnumerator loadBGMCoroutine(string in_tag, string in_path, string in_name)
    {
        // is_load is reset before the load starts, so a true left over from an earlier load cannot
        // end the wait early.
        this.audio_bgm_[0].is_load = false;
        this.soud_data_.createTag(in_tag, 0, in_name,"BGM");
        this.soud_data_.loadBGM(in_tag, in_path, in_name, this.loadEndBGM);

        // Polls once per frame with no timeout, so the coroutine waits until loadEndBGM runs.
        while (true)
        {
            if (this.audio_bgm_[0].is_load == true)
            {
                break;
            }
            yield return null;
        }

    }
    //一度bgmはポーズした方が良い
    private IEnumerator fadeBGMInCoroutine(string in_tag, string in_path, string in_name, bool in_loop, float in_time)
    {
        if (this.IsPlayBGM(in_name) == true)
        {
            this.audio_bgm_[0].enumerator = null;
            yield break;
        }
        yield return StartCoroutine(this.loadBGMCoroutine(in_tag,in_path, in_name));
        // If a BGM is still playing after the load, it fades to zero first and the new one then
        // starts at bgm_volume_; ClearBGM empties the source only after that fade.
        if (this.IsPlayBGM() == true)
        {
            float v = this.bgm_volume_;
            // The volume falls by bgm_volume_/in_time each frame, so in_time counts frames: with
            // bgm_volume_ 1.0 and in_time 15 the step is about 0.067 and the music is silent after
            // about 15 frames. An in_time of 0 makes the step infinite and mutes on the first
            // pass.
            float s = this.bgm_volume_ / in_time;
            while (true)
            {
				v -= s;
				if (v > 0.0f) {

				} else {
					this.audio_bgm_ [0].audio.volume = 0.0f;
					break;
				}
				this.audio_bgm_[0].audio.volume = v;
                yield return null;
            }
        }
        // Runs whether or not a fade happened, then the new clip starts at the stored BGM volume.
        this.ClearBGM(in_name);
        this.PlayBGM(in_name, in_loop, this.bgm_volume_);
        this.audio_bgm_[0].enumerator = null;
    }

    //------------
    //FadeBGMOutCoroutine
    //------------
    private IEnumerator fadeBGMOutCoroutine(float in_time)
    {
        // is_fade stays false for the whole fade-out and turns true one frame after the volume
        // reaches 0.
        this.audio_bgm_[0].is_fade = false;
        {
            float v = this.bgm_volume_;
            float s = this.bgm_volume_ / in_time;
            while (true)
            {
				v -= s;
				if (v > 0.0f) {

				} else {
					this.audio_bgm_ [0].audio.volume = 0.0f;
					break;
				}

				// The source is left at volume 0 after stopping; the next AudioPlay on this slot
				// sets the volume again.
				this.audio_bgm_[0].audio.volume = v;
                yield return null;
            }
        }
        yield return null;
        this.audio_bgm_[0].is_fade = true;
        this.audio_bgm_[0].audio.Stop();
        this.audio_bgm_[0].enumerator = null;
    }




    //----------------------------------------------------------------
    //  Voice
    //----------------------------------------------------------------
    public int GetVoiceAudioSource()
    {
        // Returns the index of the first voice source that is not playing, or -1 when all are
        // busy.
        for (int i = 0; i < this.audio_voice_.Count; i++)
        {
            if (this.audio_voice_[i].audio.isPlaying == false)
            {
                return i;
            }
        }

        return -1;
    }

    //----------
    //再生
    //----------
    public int PlayVoice(string in_name, bool in_loop = false)
    {
        int audiosource_id = this.GetVoiceAudioSource();
        if (audiosource_id >= 0)
        {
            // Stops any slot already playing this line so it does not overlap with itself.
            this.StopVoice(in_name);
            foreach (SoundData.AudioData data in this.soud_data_.audio_data)
            {
                foreach (AudioClip clip in data.clip_)
                {
                    if (clip.name == in_name)
                    {
                        this.audio_voice_[audiosource_id].audio.Stop();
                        StartCoroutine(this.AudioPlay(audio_voice_[audiosource_id], voice_volume_ , clip, in_loop));
                        break;
                    }
                }
            }
        }
        return audiosource_id;
    }
    /// <summary>
    /// True if any voice source is playing, whatever its clip.
    /// </summary>
    public bool PlayVoiceNow()
    {
        foreach (AudioData data in this.audio_voice_)
        {
            if (data.audio.isPlaying == true)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The first slot holding a clip of this name decides the answer; with no such slot, a clip
    /// still waiting in AudioPlay counts as playing, covering the gap before playback begins.
    /// </summary>
    public bool PlayVoiceNow(string in_name)
    {
        foreach (AudioData data in this.audio_voice_)
        {
            if (data.audio.clip != null)
            {
                if (data.audio.clip.name == in_name)
                {
                    if (data.audio.isPlaying == true)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }
        if (this.audio_loading.Contains(in_name) == true)
        {
            return true;
        }
        return false;
    }

    public void StopVoice()
    {
        // Stops every voice source that has a clip assigned.
        foreach (AudioData data in this.audio_voice_)
        {
			if(data.audio.clip == null)
				continue;
            data.audio.Stop();
        }
    }
    //----------
    //ボイスストップ
    //----------
    public void StopVoice(string in_name)
    {
        foreach (AudioData data in this.audio_voice_)
        {
			if(data.audio.clip == null)
				continue;
            if (data.audio.clip.name == in_name)
            {
                data.audio.Stop();
            }
        }
    }

    public void StopVoice(int in_voice_id)
    {
        // The index is not checked; an out-of-range id throws ArgumentOutOfRangeException.
        this.audio_voice_[in_voice_id].audio.Stop();
    }

    //----------
    //ボリューム設定
    //----------
    public void VolumeVoice(float in_volume)
    { 
        // Applies the volume to all voice sources now and stores it for voices started later.
        foreach (AudioData data in this.audio_voice_)
        {
            data.audio.volume = in_volume;
        }
        this.voice_volume_ = in_volume;
    }

    /// <summary>
    /// in_frame is the number of frames the fade takes. Slots without a clip or not playing are
    /// marked finished at once so is_fade_voice can become true.
    /// </summary>
    public void FadeVoice(float in_frame = 10)
    {
        foreach (AudioData data in this.audio_voice_)
        {
            if (data.audio.clip == null)
            {
                data.is_fade = true;
                continue;
            }
            if (data.audio.isPlaying == true)
            {
                StartCoroutine(fadeVoiceCoroutine(data, in_frame));
            }
            else
            {
                data.is_fade = true;
            }
        }

    }




    private IEnumerator fadeVoiceCoroutine(AudioData in_data, float in_frame)
    {
        float v = this.voice_volume_;
        // With voice_volume_ 1.0 and in_frame 10 the volume drops by 0.1 per frame, reaching 0
        // after about 10 frames.
        float s = this.voice_volume_ / in_frame;
        in_data.is_fade = false;
        while (true)
        {
			v -= s;
			if (v > 0.0f) {

			} else {
				in_data.audio.volume = 0.0f;
				break;
			}
			in_data.audio.volume = v;
            yield return null;
        }
        yield return null;
        // The source is stopped one frame after going silent and left at volume 0 until AudioPlay
        // sets it again.
        in_data.audio.Stop();
        in_data.is_fade = true;
        yield return null;
    }






    /// <summary>
    /// Polls the clip's load state once per frame. Once loading ends, the name leaves
    /// audio_loading; a Loaded clip gets its volume, clip and loop settings applied and starts
    /// playing, while any other state ends the coroutine without playback.
    /// </summary>
    private IEnumerator AudioPlay(AudioData in_data, float in_voice_volume, AudioClip in_clip, bool in_loop)
    {
        this.audio_loading.Add(in_clip.name);
        while (true)
        {
            if (in_clip.loadState == AudioDataLoadState.Loading)
            {

            }
            else
            {
                this.audio_loading.Remove(in_clip.name);
                if (in_clip.loadState == AudioDataLoadState.Loaded)
                {
                    in_data.audio.volume = in_voice_volume;
                    in_data.audio.clip = in_clip;
                    in_data.audio.loop = in_loop;
                    in_data.audio.Play();
                }
                else
                {
                    yield break;
                }
                break;
            }
            yield return null;
        }
        yield return null;
    }
}
