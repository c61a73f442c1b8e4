// Stand-in for Unity's canvas components: Canvas, CanvasRenderer (the alpha a graphic's cross-fade sets) and
// CanvasGroup (alpha, interactable and raycast blocking that the UI controls below it honour).
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasRenderer : Component
    {
        float m_Alpha = 1f;

        public float GetAlpha() { return m_Alpha; }
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        /// <summary>Walks from <paramref name="t"/> up through the parents: false as soon as an enabled group
        /// fails <paramref name="test"/>; a group that ignores parent groups ends the walk at its level.</summary>
        internal static bool Allows(Transform t, Func<CanvasGroup, bool> test)
        {
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !test(g)) return false;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) return true;
            }
            return true;
        }
    }
}
