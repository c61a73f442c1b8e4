/*
 * Runs the lockpicking minigame for one GalmeNixLockpickable at a time.
 * GalmeNixLockpickable.Interact hands its lock to OnBegins, which stores the lock and shows the
 * lock camera. From then on, each Update maps the lockpick's yaw to a 0..1 position, and OnTry
 * turns the rod as far as that position fits the lock's hidden range, wearing the pick down on
 * misses. When the rod reaches its stop, control goes to OnUnlocked and then WinIt. Cancel input
 * goes to QuitIt, and a worn-out pick goes to BreakNew. The flags isQuitting, isBroken and canQuit
 * gate the input, and Start must find the sounds, the damage animation and the player first.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaTia
{
    /// <summary>
    /// Main class that handles unlocking system
    /// </summary>
    ///  
    public class GalmeNixLockpickMaster : MonoBehaviour
    {
        #region Instance fields
        public AudioSource TurnSound;

        [SerializeField]
        private KeyCode defaultUnlockKey = KeyCode.E;

        /// <summary>
        /// The lock being picked, set by OnBegins and never cleared, so Update keeps refreshing the
        /// pick counter after a session ends while the Lockpicking check stops everything else.
        /// </summary>
        private GalmeNixLockpickable instance;
        private CursorLockMode detectedCursorLock;
        private bool detectedCursorVisibility;
        private Vector3 velocity;

        /// <summary>
        /// When true, Update acts as if the rotate_lock button were held.
        /// </summary>
        private bool turn;

        // Override values
        private bool overridePos;
        /// <summary>
        /// One-shot position in 0..1 written by SetPosition; the next rotating frame uses it
        /// instead of the lockpick's yaw and clears overridePos.
        /// </summary>
        private float overridePosVal;

        [SerializeField]
        private Camera lockpickRenderCamera;

        [SerializeField]
        private GameObject lockRoot;
        [SerializeField]
        private GameObject lockpick;
        [SerializeField]
        private GameObject rod;

        [SerializeField, Range(0.5f, 1f)]
        private float screenArea;
        [SerializeField]
        private bool rotationEffect;
        [SerializeField, Range(0.5f, 2f)]
        private float rotationEffectStrength;

        [SerializeField]
        private UnityEvent onBegin;
        [SerializeField]
        private UnityEvent onTryFail;
        [SerializeField]
        private UnityEvent onCancel, onUnlock, onPickDamage;

        public LockpickSounds LPSounds;
        public Animation LockDamageAnim;

        private Vector3 lockpickPos;
        private Vector3 lockpickMax;

        #endregion

        #region Instance properties
        public Camera LockpickRenderCamera
        {
            get
            {
                return this.lockpickRenderCamera;
            }
        }

        public GameObject LockRoot
        {
            get
            {
                return this.lockRoot;
            }
        }

        public GameObject Lockpick
        {
            get
            {
                return this.lockpick;
            }
        }

        public GameObject Rod
        {
            get
            {
                return this.rod;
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

            set
            {
                this.onCancel = value;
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

        public float ScreenArea
        {
            get
            {
                return this.screenArea;
            }

            set
            {
                // Clamps to 0..1, so code can set values below the inspector's 0.5 minimum.
                this.screenArea = Mathf.Clamp01(value);
            }
        }

        public bool RotationEffect
        {
            get
            {
                return this.rotationEffect;
            }

            set
            {
                this.rotationEffect = value;
            }
        }

        public float RotationEffectStrength
        {
            get
            {
                return this.rotationEffectStrength;
            }

            set
            {
                this.rotationEffectStrength = value;
            }
        }

        public bool Turn
        {
            get => turn;
            set => turn = value;
        }

        public float LockpickHealth
        {
            // Forwards to the current lock, so this throws a NullReferenceException until OnBegins
            // has set instance.
            get => instance.LockpickHealth;
            set => instance.LockpickHealth = value;
        }

        #endregion

        #region Instance methods


        public int damage = 4;

        /// <summary>
        /// Takes the sounds from this object and the damage animation and player from tagged
        /// objects; Update and the coroutines dereference all three without checks.
        /// </summary>
        void Start()
        {
            LPSounds = this.gameObject.GetComponent<LockpickSounds>();
            LockDamageAnim = GameObject.FindGameObjectWithTag("LockDamageAnim").GetComponent<Animation>();
            PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

            if(PS.GM.currentLoc == 0)
            {
                this.damage = 0;
            }
            else
            {
                this.damage = 8;
            }
        }
        /// <summary>
        /// Cancel input is ignored until canQuit turns true here, 0.25 s after OnBegins starts this
        /// coroutine.
        /// </summary>
        public IEnumerator WaitQuit()
        {
            this.canQuit = false;
            yield return new WaitForSeconds(0.25f);
            this.canQuit = true;
        }

        public void Cancel()
        {
            this.OnCancelation();
        }

        public void SetPosition(float pos)
        {
            // Clamped so the override stays inside the 0..1 scale that OnTry compares against the
            // lock's range.
            this.overridePosVal = Mathf.Clamp01(pos);
            this.overridePos = true;
        }

        /// <summary>
        /// Ends the session as a failure. It restores the cursor state held in the detected fields,
        /// hides the lock camera, clears the lock's Lockpicking flag via OnFailed and then raises
        /// this master's OnTryFail.
        /// </summary>
        public void OnTryFailed()
        {
            Cursor.lockState = this.detectedCursorLock;
            Cursor.visible = this.detectedCursorVisibility;
            this.LockpickRenderCamera.gameObject.SetActive(false);
            this.instance.OnFailed();
            this.OnTryFail.Invoke();
        }

        public void OnCancelation()
        {
            StartCoroutine(QuitIt());
        }
        private float QuitRotateSpeed = 10f;
        private bool canQuit;
        public bool isQuitting;
        /// <summary>
        /// While isQuitting is true, Update skips turning, swings the rod toward 95° and stops the
        /// wrench. After 0.3 s the lock's session is cleared and the poses are reset before
        /// OnCancel fires. canQuit stays false until the next OnBegins restarts WaitQuit.
        /// </summary>
        public IEnumerator QuitIt()
        {
            this.canQuit = false;
            QuitRotateSpeed = 10f;

            isQuitting = true;
            LPSounds.Turning.volume = 0;
            LPSounds.TurnScrew.volume = 0;
            PS.LockpickingInfo.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            this.instance.OnCancelation();

            this.Lockpick.transform.localEulerAngles = new Vector3(0, -90, 0);
            this.Rod.transform.localEulerAngles = new Vector3(0, 5, 0);
            this.LockpickRenderCamera.gameObject.SetActive(false);
            isQuitting = false;
            LPSounds.Turning.volume = 0;
            LPSounds.TurnScrew.volume = 0;
            this.OnCancel.Invoke();
        }

        /// <summary>
        /// Same shape as QuitIt with a 0.75 s pause. Because isQuitting is set, Update cannot call
        /// OnTry again, so the unlock is reported once; the lock's OnUnlocked runs before this
        /// master's OnUnlock.
        /// </summary>
        public IEnumerator WinIt()
        {
            this.canQuit = false;
            QuitRotateSpeed = 0.25f;

            isQuitting = true;
            PS.LockpickingInfo.SetActive(false);
            yield return new WaitForSeconds(0.75f);
            this.instance.OnUnlocked();
            this.LockpickRenderCamera.gameObject.SetActive(false);
            isQuitting = false;
            LPSounds.Turning.volume = 0;
            LPSounds.TurnScrew.volume = 0;
            this.OnUnlock.Invoke();
            this.Lockpick.transform.localEulerAngles = new Vector3(0, -90, 0);
            this.Rod.transform.localEulerAngles = new Vector3(0, 5, 0);
        }
        #region RotateTime
        private float rotateTime;
        private Quaternion targetRotation;
        #endregion
        /// <summary>
        /// Called from Update once OnTry reports the rod at its stop; it silences the turning
        /// loops, plays the unlock sound and leaves the rest to WinIt.
        /// </summary>
        public void OnUnlocked()
        {
            LPSounds.Turning.volume = 0;
            LPSounds.TurnScrew.volume = 0;
            LPSounds.Unlocked.Play();
            StartCoroutine(WinIt());
        }

        /// <summary>
        /// The lock sets its own Lockpicking flag only after this returns, and Update does nothing
        /// until then. This puts the pick at -10° and starts the wrench before OnBegin fires.
        /// </summary>
        public void OnBegins(GalmeNixLockpickable instance)
        {
            this.instance = instance;
            this.LockpickRenderCamera.gameObject.SetActive(true);

            this.targetRotation = Quaternion.Euler(0, -90, 0);
            LPSounds.wrench_rotation.working = true;
            this.Lockpick.transform.localEulerAngles = new Vector3(0, -10, 0);

            StartCoroutine(WaitQuit());

            this.OnBegin.Invoke();
        }

        /// <summary>
        /// Reached through the lock's DamagePick; raises this master's OnPickDamage first, then the
        /// lock's own event.
        /// </summary>
        public void OnPickDamaged()
        {
            this.OnPickDamage.Invoke();
            this.instance.OnPickDamaged();
        }
        /// <summary>
        /// Pick durability in points. OnTry removes 12 per damaging hit outside the tutorial, and
        /// Update breaks the pick at 0 or below; from 100 the ninth hit breaks it (100 - 8*12 = 4,
        /// then -8).
        /// </summary>
        public float blt_health = 100f;

        public void BreakWait()
        {
            StartCoroutine(BreakNew());
        }
        /// <summary>
        /// True for the 1.6 s of BreakNew, which blocks cancel, turning and a second break
        /// meanwhile.
        /// </summary>
        bool isBroken = false;
        /// <summary>
        /// Consumes one pick. It restores health to 100 at once, so Update's health check cannot
        /// fire again, lowers the item count and the player's carried weight by one item, and quits
        /// the session when no picks remain.
        /// </summary>
        public IEnumerator BreakNew()
        {
            this.isBroken = true;
            this.blt_health = 100f;
            this.LPSounds.blt_itemID_script.item_amount -= 1;
            this.PS.currentWeight -= this.LPSounds.blt_itemID_script.item_weight;

            this.LPSounds.Play_Break_Anims();

            if(this.LPSounds.blt_itemID_script.item_amount <= 0)
            {
                StartCoroutine(QuitIt());
            }
            yield return new WaitForSeconds(1.6f);
            this.isBroken = false;
        }
        /// <summary>
        /// Returns true when the rod already stands at 89° or more. This is checked before the rod
        /// moves, so the unlock is reported on the frame after the rod gets there; otherwise the
        /// rod turns toward 90*delta.
        /// </summary>
        private bool OnTry(float position)
        {
            // delta is 1 inside [Min, Max], ramps linearly across FeatheringRange on each side and
            // is 0 elsewhere. With Min 0.4, Max 0.7 and feathering 0.1, position 0.35 gives
            // (0.35-0.3)/0.1 = 0.5, so the rod can reach only 45°. A feathering of 0 makes both
            // ramp tests impossible, so no division by zero occurs.
            float delta = 0;

            if (position > instance.CurrentRange.Min - this.instance.FeatheringRange && position < instance.CurrentRange.Min)
            {
                delta = (position - (this.instance.CurrentRange.Min - this.instance.FeatheringRange)) / this.instance.FeatheringRange;
            }
            else if (position >= instance.CurrentRange.Min && position <= instance.CurrentRange.Max)
            {
                delta = 1;
            }
            else if (position > instance.CurrentRange.Max && position < instance.CurrentRange.Max + instance.FeatheringRange)
            {
                delta = ((instance.CurrentRange.Max + this.instance.FeatheringRange) - position) / this.instance.FeatheringRange;
            }
            delta = Mathf.Clamp01(delta);

            if (this.Rod.transform.localEulerAngles.y >= (90 - 1))
            {
                return true;
            }

            // Current and target both lie on the y axis, so the magnitude step of 1 is what limits
            // RotateTowards: the rod moves at most one degree per call.
            this.Rod.transform.localEulerAngles = Vector3.RotateTowards(
                this.Rod.transform.localEulerAngles,
                new Vector3(0, 90 * delta, 0),
                1,
                Time.deltaTime * 50f);

            // Damage applies only outside the full range (delta below 1), once the rod is within
            // 5° of its capped target, and not while a DamagePick or the damage animation runs.
            // With delta 0 the target is 0°, so the test passes immediately.
            if (instance.damageCoroutine == null &&
                delta != 1 &&
                this.Rod.transform.localEulerAngles.y >= ((90 * delta) - 5) &&
                    !this.LockDamageAnim.isPlaying)
            {
                this.LockDamageAnim.Play("lock_modern_damage");

                if (this.LPSounds.lockpick_script.is_tutorial == false)
                {
                    this.blt_health -= 12f;
                }
                this.LPSounds.TriggerStop();
                // Started on the lock; DamagePick nulls damageCoroutine after 0.6 s, which reopens
                // this check.
                instance.damageCoroutine = instance.StartCoroutine(this.instance.DamagePick());
            }

            return false;
        }


        /// <summary>
        /// Order matters: the break check, then cancel input, then turning. Turning returns early,
        /// so the rod return and the rotation effect below run only on frames without turning.
        /// </summary>
        void Update()
        {
            if (this.instance == null)
                return;

            this.LPSounds.AmTxt.text = this.LPSounds.blt_itemID_script.item_amount.ToString();

            if (!this.instance.Lockpicking)
                return;

            float scrArea = (Screen.width * (1f - this.ScreenArea)) / 2;

            if (this.blt_health <= 0f && isBroken == false)
            {
                this.BreakWait();
            }

            if (this.PS.rewiredPlayer.GetButtonDown("interact") || Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.canQuit == true)
                    if (isBroken == false)
                        this.Cancel();
            }

            // Holding the rotate input while quitting or broken falls through to the release code
            // below.
            if (this.PS.rewiredPlayer.GetButton("rotate_lock") || turn == true)
            {
                if (isQuitting == false)
                    if (isBroken == false)
                    {
                        if(LPSounds.Turning.volume < 0.6f)
                        {
                            LPSounds.Turning.volume += Time.deltaTime * 4;
                        }

                        float pos;

                        if (this.overridePos)
                        {
                            pos = this.overridePosVal;
                            this.overridePos = false;
                        }
                        else
                        {
                            // Maps the pick's yaw, read back as 0..360, from -90..90 onto 0..1:
                            // yaw 315 (-45°) gives (315-270)/180 = 0.25, yaw 0 gives 0.5 and yaw
                            // 45 gives 135/180 = 0.75.
                            pos = this.Lockpick.transform.localEulerAngles.y > 90 ? (this.Lockpick.transform.localEulerAngles.y - 270) / 180 : (this.Lockpick.transform.localEulerAngles.y + 90) / 180;
                        }

                        if (this.OnTry(pos))
                        {
                            this.OnUnlocked();
                        }

                        return;
                    }
            }
                // Not turning: the turning sound fades out faster than it faded in.
                if (LPSounds.Turning.volume > 0)
                {
                    LPSounds.Turning.volume -= Time.deltaTime * 6;
                }

                // The rod falls back toward 0°, except while the damage animation plays or a quit
                // or win is under way.
                if (!this.isQuitting && !this.LockDamageAnim.isPlaying)
                {
                    this.Rod.transform.localEulerAngles = Vector3.RotateTowards(
                        this.Rod.transform.localEulerAngles,
                        new Vector3(0, 0, 0),
                        1,
                        Time.deltaTime * 45f);
                }
                
                // During QuitIt or WinIt the rod swings to 95° instead and the wrench stops.
                if(isQuitting == true)
                {
                    this.Rod.transform.localEulerAngles = Vector3.RotateTowards(
                        this.Rod.transform.localEulerAngles,
                        new Vector3(0, 95, 0),
                        1,
                        Time.deltaTime * 45f);

                    LPSounds.wrench_rotation.working = false;
                }
            


            if (this.RotationEffect)
            {
                // Tilts the lock by the mouse offset from screen centre, normalised per axis and
                // scaled by strength × 1.5 degrees; with strength 1 and the mouse at the right
                // edge, the yaw is 1.5°.
                var pos = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0);
                this.LockRoot.transform.localEulerAngles = new Vector3(
                    (-pos.y / (Screen.height / 2)) * this.RotationEffectStrength * 1.5f,
                    (pos.x / (Screen.width / 2)) * this.RotationEffectStrength * 1.5f,
                    0);
            }
        }
        #endregion

        /// <summary>
        /// Found by tag in Start; supplies the Rewired input, the info panel and the carried
        /// weight.
        /// </summary>
        public PlayerScript PS;
    }
}
