/*
 * Central audio player reached through static methods. The first AudioSystem to wake becomes the
 * instance that survives scene loads, and every static call goes through it. Music and effects
 * follow the user's saved mute flags, and MuteAll adds a temporary override on top. Changing a
 * saved flag publishes AudioMuteEvent. Clips are looked up by key in AudioDB.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMuteEvent
{

}

public class AudioSystem : MonoBehaviour
{
    public AudioSource m_music;

    public AudioSource m_sfx;

    public AudioMixerGroup m_mixer;

    /// <summary>
    /// Temporary mute kept separate from the user's saved preferences, so lifting it restores the
    /// saved music setting instead of unmuting everything.
    /// </summary>
    private bool _muteAll = false;

    private string _currentMusic;

    private static AudioSystem _instance;

    private void Awake ()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad (gameObject);
        }
    }

    private void Start ()
    {
        _instance.m_music.mute = Game.User.m_musicMute;
    }

    public static void MuteAll (bool p_muteAll)
    {
        _instance._muteAll = p_muteAll;

        if (p_muteAll == true)
        {
            _instance.m_music.mute = true;
        }
        else
        {
            _instance.m_music.mute = Game.User.m_musicMute;
        }
    }

    public static void MuteMusic (bool p_mute)
    {
        Game.User.m_musicMute = p_mute;
        _instance.m_music.mute = p_mute;
        NotificationSystem.Publish (new AudioMuteEvent ());
    }

    /// <summary>
    /// Only the flag changes. Sounds already playing continue, and later PlaySFX calls check the
    /// flag.
    /// </summary>
    public static void MuteSFX (bool p_mute)
    {
        Game.User.m_sfxMute = p_mute;
        NotificationSystem.Publish (new AudioMuteEvent ());
    }

    public static void PlaySFX (string p_key)
    {
        if (!Game.User.m_sfxMute && !_instance._muteAll)
        {
            AudioClip clip = AudioDB.Get (p_key);
            _instance.m_sfx.PlayOneShot (clip);
        }
    }

    public static void PlaySFX (string p_key, AudioSource p_source)
    {
        if (p_source != null && !string.IsNullOrEmpty (p_key) && !Game.User.m_sfxMute && !_instance._muteAll)
        {
            AudioClip clip = AudioDB.Get (p_key);
            p_source.PlayOneShot (clip);
        }
    }

    /// <summary>
    /// Unlike PlaySFX, this replaces the source's clip and loops it until stopped.
    /// </summary>
    public static void PlaySFXLoop (string p_key, AudioSource p_source)
    {
        if (p_source != null && !string.IsNullOrEmpty (p_key) && !Game.User.m_sfxMute && !_instance._muteAll)
        {
            AudioClip clip = AudioDB.Get (p_key);
            p_source.loop = true;
            p_source.clip = clip;
            p_source.Play ();
        }
    }

    public static void StopMusic ()
    {
        _instance.m_music.Stop ();
    }

    public static void EnableMixer (bool p_enable)
    {
        _instance.m_music.outputAudioMixerGroup = p_enable ? _instance.m_mixer : null;
    }

    public static void PlayMusic (string p_music)
    {
        // Asking for the track that is already playing does nothing. A missing key leaves the
        // current music untouched.
        if (_instance._currentMusic != p_music || !_instance.m_music.isPlaying)
        {
            AudioClip music = AudioDB.Get (p_music);

            if (music != null)
            {
                _instance._currentMusic = p_music;
                _instance.m_music.clip = music;
                _instance.m_music.Play ();
            }
        }
    }
}
