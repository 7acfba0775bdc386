// Stand-in for the Unity engine: Object, GameObject, Component, Transform and MonoBehaviour, with
// Unity's null for destroyed objects, active state, tags, Find, Instantiate and Destroy. Only the
// members that the game, player/ and tests/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName = "";
        internal bool mbDestroyed;

        public virtual string name { get => mName; set => mName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.mbDestroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool lbA = a, lbB = b;
            return !lbA || !lbB ? lbA == lbB : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Removes the object at the end of the frame in which the delay runs out.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.mDestroys.Add((Time.time + t, obj));
        }

        /// <summary>Clones a prefab with its children and components into the scene; references
        /// inside the prefab point at the clones.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here; passing a Component throws an
            // InvalidCastException, unlike Unity, which clones the component's whole object.
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneInto(null, map);
            foreach (Object o in map.Values)
                if (o is Component comp && !(comp is Transform)) comp.RemapFields(map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.mRoots.Add(clone);
            clone.WakeUp();
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mbActiveSelf = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { mGameObject = this };
            mComponents.Add(transform);
            Engine.mRoots.Add(this);
        }

        public bool activeSelf => mbActiveSelf;
        public bool activeInHierarchy => mbActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => Engine.mRoots.Contains(transform.Root.gameObject);
        public GUIText guiText => GetComponent<GUIText>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnDisable or OnEnable on the
            // behaviours, which this stub never calls.
            mbActiveSelf = value;
            if (value) WakeUp();
        }

        public T GetComponent<T>() where T : class => mComponents.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return new T[0];
            return mComponents.OfType<T>().Concat(transform.mChildren.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { mGameObject = this };
            mComponents.Add(c);
            WakeUp();
            return c;
        }

        /// <summary>Calls Awake once on each behaviour that is now active in the scene.</summary>
        internal void WakeUp()
        {
            if (Engine.mbLoading || !activeInHierarchy || !InScene) return;
            foreach (var b in mComponents.OfType<MonoBehaviour>().ToList())
                if (!b.mbAwake) { b.mbAwake = true; b.SendMessage("Awake"); }
            foreach (Transform child in transform.mChildren.ToList()) child.gameObject.WakeUp();
        }

        internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { tag = tag, mbActiveSelf = mbActiveSelf };
            Engine.mRoots.Remove(clone);
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.mLocalPosition = transform.mLocalPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.rotation = transform.rotation;
            foreach (Component c in mComponents.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                foreach (FieldInfo f in Component.FieldsOf(c.GetType())) f.SetValue(copy, f.GetValue(c));
                copy.mGameObject = clone;
                if (copy is MonoBehaviour mb) { mb.mbAwake = mb.mbStarted = false; }
                clone.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.mChildren)
            {
                GameObject childClone = child.gameObject.CloneInto(clone.transform, map);
                childClone.transform.mParent = clone.transform;
                clone.transform.mChildren.Add(childClone.transform);
            }
            return clone;
        }

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            new[] { this }.Concat(transform.mChildren.SelectMany(t => t.gameObject.SelfAndDescendants()));

        /// <summary>The first active object in the scene with this name.</summary>
        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that no object carries gives an empty array here, unlike Unity, which throws when
        /// the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public virtual Transform transform => mGameObject.transform;
        public override string name { get => mGameObject.name; set => mGameObject.name = value; }
        public string tag => mGameObject.tag;
        public GUIText guiText => mGameObject.guiText;
        public GUITexture guiTexture => mGameObject.guiTexture;
        public AudioSource audio => GetComponent<AudioSource>();
        public T GetComponent<T>() where T : class => mGameObject.GetComponent<T>();

        internal static IEnumerable<FieldInfo> FieldsOf(Type t)
        {
            for (; t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t != typeof(MonoBehaviour) && t != typeof(Behaviour)) yield return f;
        }

        internal void RemapFields(Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(GetType()))
            {
                object v = f.GetValue(this);
                if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(this, mapped);
                else if (v is Object[] arr && arr.Any(e => e != null && map.ContainsKey(e)))
                {
                    var copy = (Object[])arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                    f.SetValue(this, copy);
                }
            }
        }
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public override Transform transform => this;
        internal Transform Root => mParent == null ? this : mParent.Root;

        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Vector3 position
        {
            // The world position is just the sum of the ancestors' local positions, unlike Unity,
            // which also applies each parent's rotation and scale.
            get => mParent == null ? mLocalPosition : mParent.position + mLocalPosition;
            set => mLocalPosition = mParent == null ? value : value - mParent.position;
        }

        /// <summary>Setting the parent keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get => mParent;
            set
            {
                Vector3 world = position;
                if (mParent != null) mParent.mChildren.Remove(this);
                else Engine.mRoots.Remove(gameObject);
                mParent = value;
                if (value != null) value.mChildren.Add(this);
                else Engine.mRoots.Add(gameObject);
                position = world;
                gameObject.WakeUp();
            }
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string name) => mChildren.FirstOrDefault(t => t.name == name);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mbAwake, mbStarted;

        public static void print(object message) => Debug.Log(message);

        internal object SendMessage(string method) => Engine.Call(this, method);

        public void Invoke(string methodName, float time) => Engine.mInvokes.Add((Time.time + time, this, methodName));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { mOwner = this, mRoutine = routine };
            Engine.mCoroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal float mfResumeAt;
        internal long mlFrame;
        internal bool mbDone;

        internal void Step()
        {
            try { if (!mOwner || !mRoutine.MoveNext()) { mbDone = true; return; } }
            catch (Exception e) { Console.WriteLine("Exception: " + e); mbDone = true; return; }
            mlFrame = Engine.mlFrame;
            // Any yielded value other than WaitForSeconds, a nested Coroutine included, only
            // resumes in a later frame, unlike Unity, which waits for the nested coroutine to
            // finish.
            mfResumeAt = mRoutine.Current is WaitForSeconds w ? Time.time + w.mfSeconds : Time.time;
        }
    }

    public class WaitForSeconds
    {
        internal float mfSeconds;
        public WaitForSeconds(float seconds) { mfSeconds = seconds; }
    }
}
