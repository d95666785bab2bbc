// Stand-in for Unity's audio (UnityEngine, UnityEngine.Audio): AudioSource, AudioClip and
// AudioMixer keep their values; nothing is played, headless.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Mute;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        /// <summary>Nothing sounds headless.</summary>
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the values set on its exposed parameters.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}
