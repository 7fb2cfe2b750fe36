using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game's Sound clips through its AudioSource; each Sound has the clip set for it in
/// sounds. pauseFadeTime is the length of the audio fade at a pause, which the end screen waits out
/// before it plays the fail sound.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    [System.Serializable]
    public class SoundClip
    {
        public Sound sound;
        public AudioClip clip;
    }

    public SoundClip[] sounds = new SoundClip[0];
    public float pauseFadeTime = 0.5f;

    private static AudioManager instance;

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            }
            return instance;
        }
    }

    /// <summary>
    /// A Sound with no clip set plays nothing.
    /// </summary>
    public void Play(Sound sound)
    {
        SoundClip found = sounds.FirstOrDefault(x => x != null && x.sound == sound);
        if (found != null && found.clip != null)
        {
            GetComponent<AudioSource>().PlayOneShot(found.clip);
        }
    }
}
