// Stand-in for Unity's AudioSource and AudioClip (no sound is made; a played clip counts as playing until its length has passed on the unscaled game clock, unless looping).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && (clip == null || (Time.unscaledTime - startedAt) * Mathf.Abs(pitch) >= clip.length)) playing = false;
                return playing;
            }
        }
        /// <summary>
        /// Returns silently for a missing clip or an inactive source, whereas Unity logs a warning
        /// when a disabled source is played.
        /// </summary>
        public void Play() { if (clip == null || !isActiveAndEnabled) return; playing = true; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (isPlaying) { playing = false; paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; playing = true; startedAt += Time.unscaledTime - pausedAt; } }
        bool paused; float pausedAt;
    }
}
