// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): no rendering, just the behaviour the game's scripts rely on. A destroyed object
// equals null; messages go to scripts as Unity sends them (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Acts at the end of the frame, or once t seconds of game time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroyQueue.Add((obj, Time.time + t));

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).transform.Root.gameObject.keptOnLoad = true;

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Components on active objects of the scene only.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(Engine.Live).SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool keptOnLoad;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            bool isRect = components.Contains(typeof(RectTransform));
            Engine.Attach(this, isRect ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy => activeSelfFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            bool wasLive = Engine.Live(this);
            activeSelfFlag = value;
            Engine.Refresh(this, wasLive);
        }

        /// <summary>
        /// Only compares strings, so a tag that is not defined simply gives false in this stub,
        /// where Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, component);
            Engine.FillSerialized(component);
            if (Engine.Live(this) && !Engine.loading)
                Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree(includeInactive).SelectMany(t => t.gameObject.components).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        /// <summary>
        /// Active objects of the scene only.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && Engine.Live(go));

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(go => go.tag == tag && Engine.Live(go)).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && Engine.Live(gameObject) && !Engine.loading)
                {
                    if (value)
                        Engine.Enable(mb);
                    else
                        Engine.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
