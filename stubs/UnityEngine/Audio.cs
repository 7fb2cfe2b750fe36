// Stand-in for the engine's audio: nothing is heard. A clip is a blank placeholder; a source holds
// its clip and counts as playing from Play (with a clip) or PlayOneShot until Stop.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = isPlaying || clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
