// Stand-in for Unity's ParticleSystem (UnityEngine), headless: no particles, only whether it plays
// (Play/Stop, play on awake, a non-looping system ending after its duration), the emission switch
// the scripts touch and the main settings (duration, loop, play on awake) a scene builder sets.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component, IEngineUpdate
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_Emission = true;

        bool playing;
        float playTime;
        int lastSeenFrame = -10;

        public bool isPlaying
        {
            get
            {
                Wake();
                return playing;
            }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>Coming on (again) it starts over, playing if it plays on awake.</summary>
        void Wake()
        {
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                playing = false;
                return;
            }
            if (lastSeenFrame < Time.frameCount - 1)
            {
                playing = false;
                if (m_PlayOnAwake)
                    Begin();
            }
            lastSeenFrame = Time.frameCount;
        }

        void Begin()
        {
            playing = true;
            playTime = 0f;
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (var ps in Family(withChildren))
            {
                ps.Wake();
                if (!ps.playing)
                    ps.Begin();
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (var ps in Family(withChildren))
            {
                ps.Wake();
                ps.playing = false;
            }
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void IEngineUpdate.EngineUpdate()
        {
            Wake();
            if (!playing)
                return;
            playTime += Time.deltaTime;
            if (!m_Loop && playTime >= m_Duration)
                playing = false;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            /// <summary>
            /// A new duration is taken at any time here. Unity refuses to change the duration while
            /// the system is playing and logs an error instead.
            /// </summary>
            public float duration { get { return system.m_Duration; } set { system.m_Duration = value; } }
            public bool loop { get { return system.m_Loop; } set { system.m_Loop = value; } }
            public bool playOnAwake { get { return system.m_PlayOnAwake; } set { system.m_PlayOnAwake = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            /// <summary>
            /// This value is only stored. With no particles, turning emission off changes nothing
            /// here, not even isPlaying.
            /// </summary>
            public bool enabled { get { return system.m_Emission; } set { system.m_Emission = value; } }
        }
    }
}
