// Stand-in for Unity's Post Processing Stack v2 package (UnityEngine.Rendering.PostProcessing; nothing is drawn):
// volumes with their weight and profile, profiles holding effect settings, and the settings' parameters.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public class ParameterOverride<T>
    {
        public T value;
    }

    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = false };
    }

    public sealed class Bloom : PostProcessEffectSettings { }
    public sealed class MotionBlur : PostProcessEffectSettings { }
    public sealed class ScreenSpaceReflections : PostProcessEffectSettings { }
    public sealed class ChromaticAberration : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>Adds a setting of that type, switched on (as the package does).</summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            T setting = CreateInstance<T>();
            setting.name = typeof(T).Name;
            setting.enabled.value = true;
            settings.Add(setting);
            return setting;
        }

        /// <summary>The profile's setting of exactly that type, if it holds one.</summary>
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = GetSetting<T>();
            return outSetting != null;
        }

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings s in settings)
                if (s != null && s.GetType() == typeof(T)) return (T)s;
            return null;
        }
    }

    /// <summary>A volume: its profile is the shared one here (the package would copy it on first read).</summary>
    public sealed class PostProcessVolume : MonoBehaviour
    {
        PostProcessProfile m_Profile;

        public PostProcessProfile sharedProfile;
        [Range(0f, 1f)] public float weight = 1f;

        public PostProcessProfile profile
        {
            get
            {
                if (m_Profile == null) m_Profile = sharedProfile != null ? sharedProfile : ScriptableObject.CreateInstance<PostProcessProfile>();
                return m_Profile;
            }
            set { m_Profile = value; }
        }
    }
}
