// Stand-in for Unity's audio (no sound is output): sources play their clips for the clips' length in
// unscaled time, the listener's volume, reverb zones and UnityEngine.Audio's mixer parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;

        /// <summary>Seconds: samples / frequency (0 for a blank clip).</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>Plays for its clip's length (a blank clip for one frame; a looping one until stopped); playOnAwake
    /// plays when the source becomes active; disabling it stops it, as in Unity. Audio runs in unscaled time.</summary>
    public sealed class AudioSource : Behaviour, IEngineTick, IEngineActivation
    {
        bool m_Playing, m_Paused;
        float m_Time, m_OneShotLeft = -1f;
        int m_PlayFrame = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return isActiveAndEnabled && !m_Paused && (m_Playing || m_OneShotLeft >= 0f); } }

        void IEngineActivation.OnEngineActivated()
        {
            if (playOnAwake && clip != null) Play();
        }

        void IEngineActivation.OnEngineDeactivated() { Halt(); }

        void Halt()
        {
            m_Playing = m_Paused = false;
            m_Time = 0f;
            m_OneShotLeft = -1f;
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
            m_PlayFrame = Time.frameCount;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// The volumeScale argument is ignored here, while Unity scales the one-shot's volume by
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_OneShotLeft = Mathf.Max(m_OneShotLeft, clip.length);
            m_PlayFrame = Time.frameCount;
        }

        public void Stop() { Halt(); }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        void IEngineTick.EngineTick()
        {
            if (m_Paused || Time.frameCount == m_PlayFrame) return;
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (m_OneShotLeft >= 0f && (m_OneShotLeft -= dt) < 0f) m_OneShotLeft = -1f;
            if (!m_Playing) return;
            m_Time += dt;
            float length = clip != null ? clip.length : 0f;
            if (m_Time < length) return;
            if (loop && length > 0f) m_Time %= length;
            else if (!loop) { m_Playing = false; m_Time = 0f; }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        internal static void ResetStatics() { volume = 1f; }
    }

    public enum AudioReverbPreset { Off = 0, Generic = 1, Cave = 9, User = 27 }

    public sealed class AudioReverbZone : Behaviour
    {
        public AudioReverbPreset reverbPreset { get; set; } = AudioReverbPreset.Generic;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer's exposed parameters: SetFloat stores a value that GetFloat reads back.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        internal AudioMixer() { }

        /// <summary>
        /// Returns true for any name and stores it, unlike Unity, which returns false when the
        /// mixer exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        /// <summary>
        /// A name never passed to SetFloat gives false here, whereas Unity reads the current value
        /// of any exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
    }
}
