using UnityEngine;

/// <summary>
/// Plays sound effects and the background music. The first AudioSource on the object plays the
/// effects and the second the music; missing ones are added in Awake.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public Sound Sound;

    AudioSource _sfx;
    AudioSource _music;

    void Awake()
    {
        Instance = this;
        AudioSource[] sources = GetComponents<AudioSource>();
        _sfx = sources.Length > 0 ? sources[0] : gameObject.AddComponent<AudioSource>();
        _music = sources.Length > 1 ? sources[1] : gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip once over whatever is already playing.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        _sfx.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Replaces the music with clip and starts it.
    /// </summary>
    public void PlayBg(AudioClip clip, float volume = 1f, bool loop = true)
    {
        _music.clip = clip;
        _music.volume = volume;
        _music.loop = loop;
        _music.Play();
    }
}
