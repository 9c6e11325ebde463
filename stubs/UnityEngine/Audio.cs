// Stand-in for the engine (UnityEngine): audio sources keep their state and play for their clip's
// length; no sound is made.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour, IFrameUpdated
    {
        private bool playing;
        private bool paused;
        private float playTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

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

        /// <summary>
        /// This stub ignores the delay and starts at once, while Unity waits the given number of
        /// samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; paused = false; playTime = 0f; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }

        void IFrameUpdated.EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (!playing || paused) return;
            playTime += unscaledDeltaTime;
            if (clip != null && playTime >= clip.length)
            {
                if (loop) playTime -= clip.length;
                else { playing = false; playTime = 0f; }
            }
        }
    }
}
