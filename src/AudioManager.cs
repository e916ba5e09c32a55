using UnityEngine;

/// <summary>
/// Plays the music: one audio source on its own game object, made on first use of Instance.
/// SetMusic switches to a piece of music (or restarts it) from its start. The fades are the
/// engine's mixing and are not modelled.
/// </summary>
public class AudioManager
{
    public enum MusicState
    {
        None,
        OpenCrate,
    }

    public enum FadeType
    {
        EarlyFade,
    }

    private static AudioManager _instance;

    private AudioSource _source;
    private MusicState _music = MusicState.None;

    public static AudioManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new AudioManager();
            }
            return _instance;
        }
    }

    private AudioManager()
    {
        _source = new GameObject("AudioManager").AddComponent<AudioSource>();
    }

    public AudioSource CurrentSource
    {
        get { return _source; }
    }

    /// <summary>
    /// Seconds into the music playing.
    /// </summary>
    public float ClipTime
    {
        get { return _source.time; }
        set { _source.time = value; }
    }

    /// <summary>
    /// Plays the music from its start, unless it is already the music playing and restart is
    /// false.
    /// </summary>
    public void SetMusic(MusicState state, bool restart, FadeType fadeType, float fadeOut, float fadeIn)
    {
        if (state == _music && !restart && _source.isPlaying)
        {
            return;
        }

        _music = state;
        _source.time = 0.0f;
        _source.Play();
    }
}
