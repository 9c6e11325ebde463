// Stand-in for the engine (UnityEngine): audio sources keep their state and play for their clip's
// length; no sound is made.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour, IFrameUpdated
    {
        private bool playing;
        private bool paused;
        private float playTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }

        public bool isPlaying => playing && !paused;

        public float time
        {
            get { return playTime; }
            set { playTime = value; }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            playTime = 0f;
        }

        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
        public void Stop() { playing = false; paused = false; playTime = 0f; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        void IFrameUpdated.EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (!playing || paused || (AudioListener.pause && !ignoreListenerPause)) return;
            playTime += unscaledDeltaTime * pitch;
            if (clip != null && playTime >= clip.length)
            {
                if (loop) playTime -= clip.length;
                else { playing = false; playTime = 0f; }
            }
        }
    }
}
