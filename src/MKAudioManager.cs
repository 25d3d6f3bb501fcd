/*
 * Persistent singleton that plays named sound effects and looping music from the
 * MKAudioManagerSetting asset. awake adds one AudioSource to this object per configured sound and
 * per music track. PlaySound reuses an idle source with the same name or adds a new one, so
 * overlapping plays get separate sources. Mute flags live in PlayerPrefs, and PlayMusic marks at
 * most one track as playing, which is the track that muting pauses and unmuting plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class MKAudioManager : MKSingletonMB<MKAudioManager>
{
    /// <summary>
    /// PlayerPrefs keys; 1 means muted, while 0 or a missing key means not muted.
    /// </summary>
    const string k_SoundMute = "MKAudioManager.muteSound";
    const string k_MusicMute = "MKAudioManager.muteMusic";

    MKAudioManagerSetting m_AudioManagerSetting;

    class SoundPlayData
    {
        public string Name;
        public AudioSource Source;
        /// <summary>
        /// Source volume at creation (global SoundVolume times the clip's Volume), kept so
        /// PlaySound's i_Volume scales it instead of replacing it.
        /// </summary>
        public float VolumeDefault;

        public SoundPlayData(string i_Name, AudioSource i_Source)
        {
            this.Name = i_Name;
            this.Source = i_Source;
            this.VolumeDefault = Source.volume;
        }
    }

    class MusicPlayData
    {
        public string Name;
        public AudioSource Source;
        /// <summary>
        /// True for the track PlayMusic selected, even while music is muted and the track is
        /// silent.
        /// </summary>
        public bool IsPlaying;

        public MusicPlayData(string i_Name, AudioSource i_Source)
        {
            this.Name = i_Name;
            this.Source = i_Source;
            this.IsPlaying = false;
        }
    }

    List<SoundPlayData> m_SoundPlayDatas;
    List<MusicPlayData> m_MusicPlayDatas;

    // Properties
    public bool IsSoundMute
    {
        get
        {
            return PlayerPrefs.GetInt(k_SoundMute, 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(k_SoundMute, value ? 1 : 0);
        }
    }

    public bool IsMusicMute
    {
        get
        {
            return PlayerPrefs.GetInt(k_MusicMute, 0) == 1;
        }

        set
        {
            // Only a real change acts, so setting the current value neither pauses nor replays
            // music.
            if (IsMusicMute != value)
            {
                PlayerPrefs.SetInt(k_MusicMute, value ? 1 : 0);
                // Reads back the flag just stored, so this branch follows the new value.
                if (IsMusicMute)
                {
                    foreach (MusicPlayData data in m_MusicPlayDatas)
                    {
                        if (data.IsPlaying)
                        {
                            data.Source.Pause();
                        }
                    }
                }
                else
                {
                    foreach (MusicPlayData data in m_MusicPlayDatas)
                    {
                        if (data.IsPlaying)
                        {
                            data.Source.Play();
                        }
                    }
                }
            }
        }
    }

    public void PlayRandomSound(string i_Tag)
    {
        List<string> names = new List<string>();
        foreach (MKAudioManagerSetting.SoundData data in m_AudioManagerSetting.Sounds)
        {
            // Gathers every configured sound with a matching Tag; the integer Random.Range below
            // excludes names.Count, so any of them can be picked at volume 1.
            if (data.Tag.Equals(i_Tag))
            {
                names.Add(data.Name);
            }
        }
        if (names.Count > 0)
        {
            PlaySound(names[Random.Range(0, names.Count)], 1);
        }
        else
        {
            Debug.Log("playRandomSound TAG not found " + i_Tag);
        }
    }

    public void PlaySound(string i_Name, float i_Volume = 1)
    {
        if (IsSoundMute)
        {
            return;
        }

        foreach (SoundPlayData data in m_SoundPlayDatas)
        {
            // A source with this name that is still playing is skipped, so quick repeats overlap
            // on separate sources instead of cutting each other off.
            if (data.Name.Equals(i_Name) && !data.Source.isPlaying)
            {
                // A spatialBlend of 0 plays the source fully 2D.
                data.Source.spatialBlend = 0;
                data.Source.volume = i_Volume * data.VolumeDefault;
                data.Source.Play();
                return;
            }
        }

        // No idle source was found: a new one is created and added to the list for later reuse, so
        // the list only grows.
        SoundPlayData playData = CreateSound(i_Name);
        if (playData != null)
        {
            playData.Source.volume = i_Volume * playData.VolumeDefault;
            playData.Source.Play();
            m_SoundPlayDatas.Add(playData);
        }
        else
        {
            Debug.Log("ERROR sound not found name = " + i_Name);
        }
    }

    public void PlayButton()
    {
        PlaySound("Button");
    }

    public void PlayMusic(string i_Name)
    {
        MusicPlayData finded = null;
        foreach (MusicPlayData data in m_MusicPlayDatas)
        {
            if (data.Name.Equals(i_Name))
            {
                finded = data;
                break;
            }
        }
        if (finded != null)
        {
            // Requesting the track that is already marked does nothing, so it is not restarted.
            if (!finded.IsPlaying)
            {
                foreach (MusicPlayData data in m_MusicPlayDatas)
                {
                    if (data.IsPlaying)
                    {
                        data.Source.Stop();
                        data.IsPlaying = false;
                    }
                }
                finded.IsPlaying = true;
                // While muted the track is only marked, so turning mute off through IsMusicMute
                // starts it.
                if (!IsMusicMute)
                {
                    finded.Source.Play();
                }
            }
        }
        else
        {
            Debug.Log("ERROR sound not found name = " + i_Name);
        }
    }

    protected override void awake()
    {
        base.awake();

        setDontDestroyOnLoad();

        m_AudioManagerSetting = MKAudioManagerSetting.Instance;

        m_SoundPlayDatas = new List<SoundPlayData>();
        foreach (MKAudioManagerSetting.SoundData i_SoundData in m_AudioManagerSetting.Sounds)
        {
            // One source per configured sound is made up front, so the first play of each needs no
            // new component.
            m_SoundPlayDatas.Add(CreateSound(i_SoundData));
        }

        m_MusicPlayDatas = new List<MusicPlayData>();
        foreach (MKAudioManagerSetting.SoundData i_MusicData in m_AudioManagerSetting.Musics)
        {
            AudioSource source = this.gameObject.AddComponent<AudioSource>();
            source.loop = true;
            source.playOnAwake = false;
            source.clip = i_MusicData.Clip;
            // Example: MusicVolume 0.5 and track Volume 0.8 give a source volume of 0.4.
            source.volume = m_AudioManagerSetting.MusicVolume * i_MusicData.Volume;
            m_MusicPlayDatas.Add(new MusicPlayData(i_MusicData.Name, source));
        }
    }

    /// <summary>
    /// Returns null when no configured sound has this name; PlaySound logs that case.
    /// </summary>
    private SoundPlayData CreateSound(string i_Name)
    {
        foreach (MKAudioManagerSetting.SoundData i_SoundData in m_AudioManagerSetting.Sounds)
        {
            if (i_SoundData.Name.Equals(i_Name))
            {
                return CreateSound(i_SoundData);
            }
        }
        return null;
    }

    private SoundPlayData CreateSound(MKAudioManagerSetting.SoundData i_SoundData)
    {
        AudioSource source = this.gameObject.AddComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
        source.clip = i_SoundData.Clip;
        // Example: SoundVolume 0.8 and clip Volume 0.5 give 0.4, and PlaySound with i_Volume 0.5
        // then plays at 0.2.
        source.volume = m_AudioManagerSetting.SoundVolume * i_SoundData.Volume;
        return new SoundPlayData(i_SoundData.Name, source);
    }
}
