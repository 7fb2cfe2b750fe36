using UnityEngine;

/// <summary>
/// A sound that belongs to an object: Play plays the clip of the object's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ObjectSound : MonoBehaviour
{
    public void Play()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            source.Play();
        }
    }
}
