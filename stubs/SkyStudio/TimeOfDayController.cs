// Stand-in for Sky Studio's TimeOfDayController: the time of day (0..1) that drives the sky, advanced by
// automaticIncrementSpeed each second of scaled time. Nothing is drawn.
using UnityEngine;

namespace Funly.SkyStudio
{
    public class TimeOfDayController : MonoBehaviour
    {
        /// <summary>Fraction of the day added per second.</summary>
        public float automaticIncrementSpeed = 0.01f;
        float m_TimeOfDay;

        /// <summary>The time of day, 0 at midnight up to 1, where it wraps.</summary>
        public float timeOfDay { get { return m_TimeOfDay; } }

        /// <summary>Sets the time; the whole days are dropped.</summary>
        public float skyTime
        {
            get { return m_TimeOfDay; }
            set { m_TimeOfDay = Mathf.Repeat(value, 1f); }
        }

        void Update()
        {
            skyTime = m_TimeOfDay + automaticIncrementSpeed * Time.deltaTime;
        }
    }
}
