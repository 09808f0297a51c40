using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects; created on first use and kept across scene
/// loads. Clips are loaded from Resources by path.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    public AudioSource music_source;
    public AudioSource sound_source;

    public static AudioManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject("AudioManager");
            DontDestroyOnLoad(obj);
            _instance = obj.AddComponent<AudioManager>();
            _instance.music_source = obj.AddComponent<AudioSource>();
            _instance.sound_source = obj.AddComponent<AudioSource>();
        }
        return _instance;
    }

    public void PlayMusic(string _path)
    {
        music_source.clip = Resources.Load(_path) as AudioClip;
        music_source.loop = true;
        music_source.Play();
    }

    public void PlaySound(string _path)
    {
        sound_source.clip = Resources.Load(_path) as AudioClip;
        sound_source.Play();
    }

    public void SetMusicMute(bool _mute)
    {
        music_source.mute = _mute;
    }

    public void SetSoundMute(bool _mute)
    {
        sound_source.mute = _mute;
    }
}
