// Stand-in for Unity's animation components (nothing is posed): the legacy Animation's states, made on demand
// for any name, advance in scaled time and stop at their clip's length (a blank clip after one frame); the
// Animator remembers the state it was told to play and calls OnAnimatorIK each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public struct Keyframe
    {
        public float time;

        public Keyframe(float time, float value) { this.time = time; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        /// <summary>Seconds: the last key of its curves (0 for a blank clip).</summary>
        public float length { get; private set; }

        /// <summary>Only the curve's extent is kept: it makes the clip that long.</summary>
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            foreach (Keyframe k in curve.keys) length = Mathf.Max(length, k.time);
        }
    }

    public sealed class AnimationState
    {
        internal int m_StartFrame = -1;

        internal AnimationState(string name) { this.name = name; }

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        /// <summary>True while it plays.</summary>
        public bool enabled { get; set; }

        public float length { get { return clip != null ? clip.length : 0f; } }

        /// <summary>time / length; a blank clip (length 0) is at its end (1) once it has played a frame.</summary>
        public float normalizedTime
        {
            get { return length > 0f ? time / length : time > 0f || enabled && m_StartFrame != Time.frameCount ? 1f : 0f; }
            set { time = value * length; }
        }

        internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }
    }

    public sealed class Animation : Behaviour, IEngineTick, IEngineActivation
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        public bool isPlaying { get { return m_States.Any(s => s.enabled); } }

        public bool IsPlaying(string name)
        {
            AnimationState s = m_States.FirstOrDefault(x => x.name == name);
            return s != null && s.enabled;
        }

        /// <summary>The state of that name, made on demand (with the default clip when the names match).</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = m_States.FirstOrDefault(x => x.name == name);
                if (s == null)
                {
                    s = new AnimationState(name) { clip = clip != null && clip.name == name ? clip : null };
                    m_States.Add(s);
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play() { return clip != null && Play(clip.name); }

        /// <summary>Plays the state from its start (unless it is playing already) and stops the others.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            foreach (AnimationState other in m_States)
                if (other != s && other.enabled) Halt(other);
            if (!s.enabled)
            {
                if (s.time >= s.length) s.time = 0f;
                s.enabled = true;
                s.m_StartFrame = Time.frameCount;
            }
            return true;
        }

        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in m_States) Halt(s);
        }

        static void Halt(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        /// <summary>As Unity, the default clip starts when the component becomes active.</summary>
        void IEngineActivation.OnEngineActivated()
        {
            if (playAutomatically && !isPlaying) Play();
        }

        void IEngineActivation.OnEngineDeactivated() { Stop(); }

        void IEngineTick.EngineTick()
        {
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled || s.m_StartFrame == Time.frameCount) continue;
                s.time += Time.deltaTime * s.speed;
                if (!s.Loops && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) s.enabled = false;
            }
        }
    }

    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        /// <summary>Whether this is the state of that name (also as "Layer.State").</summary>
        public bool IsName(string name) { return m_Name != null && (name == m_Name || name.EndsWith("." + m_Name)); }
    }

    /// <summary>Remembers the state it was told to play and, each frame while enabled, sends OnAnimatorIK to its
    /// object as the IK pass does.</summary>
    public sealed class Animator : Behaviour, IEngineTick
    {
        string m_State;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }

        /// <summary>Nothing is posed here, so the IK goals and look-at are not kept: nothing in the game reads them back.</summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }

        void IEngineTick.EngineTick()
        {
            World.SendMessage(gameObject, "OnAnimatorIK", 0, true);
        }
    }
}
