// Stand-in for Unity's VideoPlayer (no video is decoded: a url gives no frames, size or length, so the end of the video is never reached; the play state and settings are kept).
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        public string url { get; set; }
        public bool isLooping { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public uint width { get { return 0; } }
        public uint height { get { return 0; } }
        public Texture texture { get { return null; } }
        public long frame { get { return -1; } }
        public ulong frameCount { get { return 0; } }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isPrepared { get; private set; }

        public void Play() { if (!isActiveAndEnabled) return; isPrepared = true; isPlaying = true; isPaused = false; }
        public void Pause() { if (isPlaying || isPrepared) { isPlaying = false; isPaused = true; } }
        public void Stop() { isPlaying = isPaused = isPrepared = false; }
    }
}
