/*
 * Holds one lock's hidden unlock range and its in-session flag. Interact hands the lock to the
 * master found by tag in Start, so Interact must come after Start. The master drives the minigame
 * and calls back OnUnlocked, OnFailed or OnCancelation, each of which ends the session before
 * raising this lock's event. The master reads CurrentRange and FeatheringRange every turning frame
 * and starts DamagePick here to space out pick damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaTia
{
    /// <summary>
    /// Used for unlocking
    /// </summary>
    public class GalmeNixLockpickable : MonoBehaviour
    {
        #region Instance fields
        public const float rodSpeedMultiplier = 100f;
        public const float coroutineDuration = 0.6f;
        public const float damageCheckTreshold = 5f;
        public const float unlockCheckTreshold = 1f;

        /// <summary>
        /// Created lazily by CurrentRange and kept across sessions unless resetPositionOnInit
        /// clears it in Interact.
        /// </summary>
        private UnlockRange currentRange;

        /// <summary>
        /// A higher difficulty gives a narrower range, since the width is 1 - difficulty.
        /// </summary>
        [SerializeField, Range(0.4f, 0.95f)]
        private float difficulty = 0.7f;
        /// <summary>
        /// Width of the partial-credit band on each side of the range, in the same 0..1 units as
        /// the pick position.
        /// </summary>
        [SerializeField, Range(0f, 3f)]
        private float featheringRange = 0.1f;
        [SerializeField]
        private GalmeNixLockpickMaster master;

        [SerializeField, Range(0.25f, 3f)]
        private float rodSpeed = 1f;
        [SerializeField]
        private bool resetPositionOnInit;

        [SerializeField, Range(0f, 2f)]
        private float lockpickHealth = 1f;
        [SerializeField, Range(0f, 1f)]
        private float lockpickDamagePerTry = 0.1f;

        [SerializeField]
        private UnityEvent onBegin;
        [SerializeField]
        private UnityEvent onTryFail;
        [SerializeField]
        private UnityEvent onCancel, onUnlock, onPickDamage;

        /// <summary>
        /// The running DamagePick, or null; the master checks it before applying another hit.
        /// </summary>
        public Coroutine damageCoroutine;

        private bool lockpicking;
        #endregion

        #region Instance properties
        public UnlockRange CurrentRange
        {
            get
            {
                if (this.currentRange == null)
                {
                    // Min is drawn so that Max stays within 1. For example, difficulty 0.7 gives
                    // width 0.3 and Min in [0, 0.7], such as 0.5 to 0.8.
                    float delta = 1 - this.Difficulty;
                    float min = Random.Range(0, 1 - delta);
                    float max = min + delta;
                    this.currentRange = new UnlockRange(min, max);
                }
                return this.currentRange;
            }
        }

        public float Difficulty
        {
            get
            {
                return this.difficulty;
            }
        }

        public float FeatheringRange
        {
            get
            {
                return this.featheringRange;
            }
        }

        public GalmeNixLockpickMaster Master
        {
            get
            {
                return this.master;
            }
        }

        public bool Lockpicking
        {
            get
            {
                return this.lockpicking;
            }
        }

        public UnityEvent OnTryFail
        {
            get
            {
                return this.onTryFail;
            }
        }

        public UnityEvent OnUnlock
        {
            get
            {
                return this.onUnlock;
            }
        }

        public UnityEvent OnCancel
        {
            get
            {
                return this.onCancel;
            }
        }

        public UnityEvent OnBegin
        {
            get
            {
                return this.onBegin;
            }
        }

        public UnityEvent OnPickDamage
        {
            get
            {
                return this.onPickDamage;
            }
        }

        public float RodSpeed
        {
            get
            {
                return this.rodSpeed;
            }

            set
            {
                this.rodSpeed = value;
            }
        }

        public float LockpickDamagePerTry
        {
            get
            {
                return this.lockpickDamagePerTry;
            }

            set
            {
                this.lockpickDamagePerTry = value;
            }
        }

        public float LockpickHealth
        {
            get
            {
                return this.lockpickHealth;
            }

            set
            {
                this.lockpickHealth = value;
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Ignored while a session runs. Master.OnBegins runs before lockpicking turns true, so
        /// both are set by the master's next Update.
        /// </summary>
        public void Interact()
        {
            if (this.lockpicking)
                return;

            if (this.resetPositionOnInit)
            {
                this.currentRange = null;
            }

            this.Master.OnBegins(this);
            this.OnBegin.Invoke();
            this.lockpicking = true;
        }

        void Start()
        {
            // Replaces any master assigned in the inspector; this throws if no object has the tag.
            this.master = GameObject.FindGameObjectWithTag("LockpickMaster").GetComponent<GalmeNixLockpickMaster>();
        }

        public void Cancel()
        {
            this.Master.Cancel();
        }


        /// <summary>
        /// Each end callback clears lockpicking before raising its event, so Interact accepts a new
        /// session from then on.
        /// </summary>
        public void OnUnlocked()
        {
            this.lockpicking = false;
            this.OnUnlock.Invoke();
        }

        public void OnFailed()
        {
            this.lockpicking = false;
            this.OnTryFail.Invoke();
        }

        public void OnCancelation()
        {
            this.lockpicking = false;
            this.OnCancel.Invoke();
        }

        public void OnPickDamaged()
        {
            this.OnPickDamage.Invoke();
        }

        /// <summary>
        /// Notifies the master, which raises its own and then this lock's pick-damage event, and
        /// then holds damageCoroutine non-null for coroutineDuration seconds.
        /// </summary>
        public IEnumerator DamagePick()
        {
            this.Master.OnPickDamaged();
            yield return new WaitForSeconds(coroutineDuration);
            this.damageCoroutine = null;
        }
        #endregion

        #region Nested types
        /// <summary>
        /// A fixed Min and Max pair; CurrentRange always builds it with Min &lt;= Max.
        /// </summary>
        public class UnlockRange
        {
            private float max;
            private float min;

            public float Min
            {
                get
                {
                    return this.min;
                }
            }

            public float Max
            {
                get
                {
                    return this.max;
                }
            }

            public UnlockRange(float min, float max)
            {
                this.min = min;
                this.max = max;
            }
        }
        #endregion
    }
}
