/*
 * Plays music and one-shot effects on two AudioSources, taking each clip from a list keyed by
 * SoundType. Volume and on/off are read from Generic.Instance.gameData at every call, so a
 * settings change applies from the next play.
 */
using System.Collections.Generic;
using Belderix;
using UnityEngine;

/// <summary>
/// Plays the clip of each sound type: music on one source, sounds on another, muted and at the
/// volume that the game data's settings give.
/// </summary>
public class SoundController : MonoBehaviour
{
    public enum SoundType { GamePlay, MissionSuccess, MissionFailed, Coins, Click, PopUp }

    [System.Serializable]
    public class Sound
    {
        public SoundType type;
        public AudioClip clip;
    }

    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource soundSource;
    [SerializeField] List<Sound> sounds;

    private static SoundController _instance;

    public static SoundController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<SoundController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Linear search for the first entry of the type; a type with no entry gives a null clip.
    /// </summary>
    AudioClip getClip(SoundType type)
    {
        foreach (Sound sound in sounds)
        {
            if (sound.type == type)
            {
                return sound.clip;
            }
        }
        return null;
    }

    public void PlayMusic(SoundType type)
    {
        GameData data = Generic.Instance.gameData;
        musicSource.clip = getClip(type);
        musicSource.volume = data.MusicVolume;
        musicSource.mute = !data.IsMusicOn;
        // Play restarts the music source, so asking for music again starts the clip from its
        // beginning.
        musicSource.Play();
    }

    public void PlaySound(SoundType type)
    {
        GameData data = Generic.Instance.gameData;
        soundSource.volume = data.SoundVolume;
        soundSource.mute = !data.IsSoundOn;
        // PlayOneShot lets effects overlap; the volume and mute set just before also apply to
        // one-shots still sounding.
        soundSource.PlayOneShot(getClip(type));
    }
}
