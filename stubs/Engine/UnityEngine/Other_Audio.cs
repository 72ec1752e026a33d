// Stand-in for UnityEngine's AudioSource and AudioClip. There is no sound output: a source keeps its clip, volume
// and mute flag, and counts as playing from Play until Stop or until its clip's length has passed. A clip is an
// asset with a length in seconds (0 for the blank clips that stand in for missing sound files).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float lengthSeconds;

        internal AudioClip() { }

        public float length { get { return lengthSeconds; } }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float playStart;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (Time.unscaledTime - playStart >= clip.length) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.unscaledTime;
        }

        public void Stop() { playing = false; }

        // A one-shot plays beside the source's own clip and does not change isPlaying; with no output it leaves
        // nothing behind.
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
