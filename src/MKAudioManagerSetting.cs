/*
 * Asset holding the audio manager's sound and music lists and its global volumes, loaded from a
 * Resources asset named MKAudioManagerSetting on first access and cached in a static field.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(fileName = "MKAudioManagerSetting", menuName = "QuareVik/MKAudioManagerSetting", order = 1)]
public class MKAudioManagerSetting : ScriptableObject
{
    [System.Serializable]
    public class SoundData
    {
        public string Name;
        public AudioClip Clip;
        [Tooltip("Needs to play random sound")]
        public string Tag;
        /// <summary>
        /// Per-clip factor multiplied by SoundVolume or MusicVolume.
        /// </summary>
        public float Volume = 1f;
    }

    public float SoundVolume;

    public float MusicVolume;
    
    public SoundData[] Sounds;
    
    public SoundData[] Musics;
    
    static MKAudioManagerSetting s_Instance;

    public static MKAudioManagerSetting Instance
    {
        get
        {
            // If no asset is found the result is null, and the load is tried again on the next
            // access.
            if (s_Instance == null)
            {
                s_Instance = Resources.Load<MKAudioManagerSetting>("MKAudioManagerSetting");
            }
            return s_Instance;
        }
    }

}
