// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: components, activation,
// tags and layers, the GetComponent family, Find, SendMessage, coroutines and Invoke. The lifecycle
// (Awake, OnEnable, Start, Update, ...) is driven by World.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SceneManagement = UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentsList = new List<Component>();
        Transform m_Transform;
        bool m_ActiveSelf = true;
        string m_Tag = "Untagged";
        internal int m_SceneHandle;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            m_SceneHandle = World.CurrentSceneHandle;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            ComponentsList.Add(m_Transform);
            World.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            set { Tags.Check(value); m_Tag = value; }
        }

        public bool CompareTag(string tag) { Tags.Check(tag); return m_Tag == tag; }

        public SceneManagement.Scene scene { get { return World.SceneOf(transform.root.gameObject.m_SceneHandle); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            World.SetActive(this, value);
        }

        internal void SetActiveQuiet(bool value) { m_ActiveSelf = value; }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            return AddComponentQuiet(componentType);
        }

        internal Component AddComponentQuiet(Type componentType)
        {
            // Asking for a Transform here hands back the one the object already has, while Unity
            // refuses a second Transform, logs an error and returns null. Asking for a
            // RectTransform on an object with a plain Transform converts it in place, which
            // matches Unity.
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform = m_Transform.ToRect();
                return m_Transform;
            }
            if (componentType.IsAbstract) throw new ArgumentException("Cannot add a component of abstract type " + componentType.Name);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            ComponentsList.Add(c);
            World.OnComponentAdded(c);
            return c;
        }

        internal void ReplaceTransform(Transform t) { ComponentsList[ComponentsList.IndexOf(m_Transform)] = t; m_Transform = t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in ComponentsList)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in ComponentsList)
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }


        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return ComponentsList.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in SelfAndDescendants())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (GameObject go in SelfAndDescendants())
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents(type));
            return list.ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            for (int i = 0; i < m_Transform.childCount; i++)
                foreach (GameObject go in m_Transform.GetChild(i).gameObject.SelfAndDescendants())
                    yield return go;
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = World.SendMessage(this, methodName, value, false);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    if (go.name == name) return go;
                    continue;
                }
                if (MatchesPath(go, parts, rooted)) return go;
            }
            return null;
        }

        static bool MatchesPath(GameObject go, string[] parts, bool rooted)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (parts[i] == "" && i == 0) return t == null;
                if (t == null || t.name != parts[i]) return false;
                t = t.parent;
            }
            return !rooted || t == null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            Tags.Check(tag);
            return World.LiveObjects().FirstOrDefault(go => go.m_Tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            Tags.Check(tag);
            return World.LiveObjects().Where(go => go.m_Tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    /// <summary>The project's tags (its tag manager). Setting or comparing any other tag throws, as in Unity.</summary>
    internal static class Tags
    {
        static readonly HashSet<string> s_Tags = new HashSet<string>(("Untagged Respawn Finish EditorOnly MainCamera Player GameController " +
            "AICar ATM Bed Blocked Brick Car CarBox CarDoorLocked CarLift CarPDAHack CarPart CarSuspension Car_Alarm Car_Alarm_Arrow " +
            "CardboardTrigger Carrot Computer Concrete CourierCarDoor Destructible DiamondMarker DismantleCar Door ElectricLock " +
            "EnterOtherCar FuseSwitch GameManager GarageLocker Gas_Detector GateSwitch GetOutCar Grass Guard Habit_Script " +
            "HackLaptopTrigger HeistBoard HideoutRadio HidingSpot Inventory Item_ID Ivy_Climb Jewelery_Table JobManager Keys " +
            "LightSwitch Lock1 LockDamageAnim LockedDoorNPC LockpickMaster Loot MailBox MailBox_Retrieve MapCenter " +
            "MediumLockpickBMaster MediumLockpickMaster NPC NightLight OtherCar OtherCarCables OtherCarSteering PDAFail " +
            "Picked_Items_List Pickupable PlayerCarTrigger PlayerMapTrigger PoliceAreaUI Policeman PolicemanSidewalk " +
            "PossesionCollider PossesionTrigger PutOnLift RayfireObject ReadNote Residence_Script Safe SafeMaster SecurityCam " +
            "Security_Panel Shop_Interact SideInfoSpawner SidewalkNPC SitCar SkillManager SteeringWheel Terrain Tools Trunk " +
            "Warning_Spawner WeldDoor Window WindowEnter WindowOpenMaster Wood dialog job_complete_UI").Split(' '));

        internal static void Check(string tag)
        {
            if (tag == null || !s_Tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_EngineActive;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : ""; }
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return m_GameObject.GetComponentInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                World.OnEnabledChanged(this);
            }
        }

        internal void SetEnabledQuiet(bool value) { m_Enabled = value; }

        public bool isActiveAndEnabled { get { return !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        /// <summary>
        /// A plain auto-property: it starts false and changes nothing in this stub, while Unity's
        /// useGUILayout starts true.
        /// </summary>
        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = World.Invoke(this, methodName, value == null ? new object[0] : new[] { value });
            if (result is IEnumerator e)
            {
                // On an inactive object this overload returns null without logging, and only after
                // the method has already been called. Unity logs that the coroutine couldn't be
                // started because the game object is inactive.
                if (!gameObject.activeInHierarchy) return null;
                return Coroutines.Start(this, e, methodName);
            }
            return null;
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.Routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

        // ---- invoke ----

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Only the constructor runs here, while Unity's CreateInstance also calls Awake and
        /// OnEnable on the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }
}
