// Stand-in for the Unity engine (namespace UnityEngine): Unity can't be had here. It holds the
// members that the game's scripts call, written from those callers, and the player's part that
// Unity does and no script calls (EngineLoop: a frame, a mouse press, a tap).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            // Each part uses the default float format, so 1 prints as 1; Unity rounds each part to
            // a fixed number of decimals.
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Object
    {
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                EngineLoop.s_DestroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            // Unlike Unity, no OnDestroy runs here. A Transform is also removed like any other
            // component, whereas Unity refuses to destroy a Transform.
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
                go.DestroyHierarchy();
            else if (obj is Component)
                ((Component)obj).DestroyComponent();
            else
                obj.m_Destroyed = true;
        }

        // Copies a GameObject with its children and their components; references inside the copy
        // point at the copied objects.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here; Unity also takes a component, copying its
            // whole object and returning the copied component.
            GameObject go = original as GameObject;
            if (go == null)
                throw new ArgumentException("Instantiate takes a GameObject");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = go.CloneHierarchy(map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopySerializedFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = go.name + "(Clone)";
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localScale = go.transform.localScale;
            copy.Register();
            return copy;
        }

        // Unity copies the serialized fields: the public ones of plain or object types, and lists
        // and arrays of them. Private fields keep the values the new script starts with.
        private static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unlike Unity, a public field marked NonSerialized is copied too, and a plain class
            // object is shared with the original instead of being copied.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;
        // Prefabs are assets: they are not in the scene, so no script of theirs runs.
        internal bool m_InScene;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            m_InScene = !Resources.s_BuildingAsset;
            if (m_InScene)
                EngineLoop.s_Roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake runs on activation; Unity also calls OnEnable, and OnDisable on
            // deactivation, which this stub never calls.
            m_ActiveSelf = value;
            if (value)
                EngineLoop.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T comp = new T();
            comp.m_GameObject = this;
            m_Components.Add(comp);
            if (m_InScene)
                EngineLoop.AwakeHierarchy(this);
            return comp;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in m_Components)
            {
                if (c is T)
                    return c as T;
            }
            return null;
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            EngineLoop.s_Roots.Remove(copy);
            copy.layer = layer;
            copy.m_ActiveSelf = m_ActiveSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            for (int i = 1; i < m_Components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(m_Components[i].GetType());
                c.m_GameObject = copy;
                Behaviour b = m_Components[i] as Behaviour;
                if (b != null)
                    ((Behaviour)c).enabled = b.enabled;
                copy.m_Components.Add(c);
                map[m_Components[i]] = c;
            }
            foreach (Transform child in transform.m_Children)
            {
                GameObject childCopy = child.gameObject.CloneHierarchy(map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        internal void Register()
        {
            m_InScene = true;
            if (transform.parent == null && !EngineLoop.s_Roots.Contains(this))
                EngineLoop.s_Roots.Add(this);
            foreach (Transform child in transform.m_Children)
                child.gameObject.Register();
            if (transform.parent == null)
                EngineLoop.AwakeHierarchy(this);
        }

        internal void DestroyHierarchy()
        {
            if (m_Destroyed)
                return;
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.DestroyHierarchy();
            foreach (Component c in m_Components)
                c.m_Destroyed = true;
            m_Destroyed = true;
            if (transform.m_Parent != null)
                transform.m_Parent.m_Children.Remove(transform);
            EngineLoop.s_Roots.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return m_GameObject.GetComponent<T>();
        }

        internal void DestroyComponent()
        {
            m_Destroyed = true;
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        // The object keeps its place in the world, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            else
                EngineLoop.s_Roots.Remove(gameObject);
            m_Parent = newParent;
            if (newParent != null)
                newParent.m_Children.Add(this);
            else if (gameObject.m_InScene)
                EngineLoop.s_Roots.Add(gameObject);
            position = world;
            if (gameObject.m_InScene)
                EngineLoop.AwakeHierarchy(gameObject);
        }

        public Vector3 position
        {
            // World position only adds up the parents' localPositions; unlike Unity, parent scale
            // does not stretch it, and there is no rotation.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator m_Routine;
        internal MonoBehaviour m_Owner;
        internal object m_Current;
        internal float m_ResumeTime;
        internal bool m_Done;

        // Runs the routine to its next yield; a WaitForSeconds starts counting from now.
        internal void Advance()
        {
            if (!m_Routine.MoveNext())
            {
                m_Done = true;
                return;
            }
            m_Current = m_Routine.Current;
            WaitForSeconds wait = m_Current as WaitForSeconds;
            if (wait != null)
                m_ResumeTime = Time.realtimeSinceStartup + wait.m_Seconds;
        }

        internal bool Ready()
        {
            if (m_Current == null)
                return true;
            if (m_Current is WaitForSeconds)
                return Time.realtimeSinceStartup >= m_ResumeTime - 0.0001f;
            if (m_Current is WaitUntil)
                return ((WaitUntil)m_Current).m_Predicate();
            if (m_Current is Coroutine)
                return ((Coroutine)m_Current).m_Done;
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Routine = routine;
            co.m_Owner = this;
            // The routine runs to its first yield even on an inactive object, where Unity refuses
            // to start it. A routine started in Update that yields null resumes in the same
            // frame's StepCoroutines, whereas Unity waits for the next frame.
            co.Advance();
            if (!co.m_Done)
                EngineLoop.s_Coroutines.Add(co);
            return co;
        }

        // Awake, Start and Update are found by name, as Unity does.
        internal void Call(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                m.Invoke(this, null);
        }
    }

    public static class Time
    {
        // A fixed step a frame: 30 frames make a second.
        public const float FrameStep = 1f / 30f;

        public static float deltaTime
        {
            // Every frame lasts exactly 1/30 second, and realtimeSinceStartup moves only when
            // EngineLoop.Frame adds that step; in Unity both follow the time that really passes
            // between frames.
            get { return FrameStep; }
        }

        public static float realtimeSinceStartup;
    }

    public static class Input
    {
        internal static bool s_MouseDown;

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can be pressed here, so buttons 1 and 2 always give false.
            return button == 0 && s_MouseDown;
        }
    }

    public static class LayerMask
    {
        private static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Main" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Layers, layerName);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the program ends, unlike Unity,
        /// which saves them on the device. Ints and strings share one store, so GetInt parses a
        /// string set with SetString, whereas Unity keeps the types apart and returns the default.
        /// </summary>
        private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            int result;
            return s_Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value.ToString();
        }

        public static string GetString(string key)
        {
            string value;
            return s_Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
        }
    }

    public static class Resources
    {
        internal static bool s_BuildingAsset;
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        // The prefab registered for the path; else the text table of that path shipped with the
        // game (Resources/<path>.txt beside the program); else a blank placeholder for missing art.
        public static Object Load(string path)
        {
            Object asset;
            if (s_Assets.TryGetValue(path, out asset))
                return asset;
            s_BuildingAsset = true;
            try
            {
                asset = Prefabs.Build(path);
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (asset == null && File.Exists(file))
                    asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                // Unity gives null for a path with no asset; here a blank GameObject comes back
                // instead.
                if (asset == null)
                    asset = new GameObject(Path.GetFileName(path));
            }
            finally
            {
                s_BuildingAsset = false;
            }
            s_Assets[path] = asset;
            return asset;
        }
    }

    // The player's part, which Unity does and no script calls.
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        public static IList<GameObject> RootObjects
        {
            get { return s_Roots.AsReadOnly(); }
        }

        // One frame: start the new behaviours, update them, step the coroutines, remove what was
        // destroyed. Time advances a fixed step. What was destroyed between frames goes first.
        public static void Frame()
        {
            FlushDestroyed();
            Time.realtimeSinceStartup += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.m_Destroyed || !b.enabled || !b.gameObject.activeInHierarchy || b.m_Started)
                    continue;
                b.m_Started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.m_Destroyed && b.enabled && b.m_Started && b.gameObject.activeInHierarchy)
                    b.Call("Update");
            }
            StepCoroutines(false);
            StepCoroutines(true);
            FlushDestroyed();
            Input.s_MouseDown = false;
        }

        public static void RunSeconds(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
                Frame();
        }

        // A press of the mouse button, seen by the next frame.
        public static void PressMouseButton()
        {
            Input.s_MouseDown = true;
        }

        // A tap on an object: its scripts' OnClick run, as NGUI's camera sends it.
        public static void Tap(GameObject go)
        {
            // Any active object receives the tap, with or without a collider, whereas NGUI's
            // camera only reaches objects whose collider a ray hits.
            if (go == null || !go.activeInHierarchy)
                return;
            foreach (Component c in new List<Component>(go.m_Components))
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                    ((MonoBehaviour)c).Call("OnClick");
            }
        }

        // Clears the scene: every object is destroyed and every coroutine stopped.
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray())
                go.DestroyHierarchy();
            s_DestroyQueue.Clear();
            s_Coroutines.Clear();
            Input.s_MouseDown = false;
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.m_InScene || !go.activeInHierarchy)
                return;
            foreach (Component c in new List<Component>(go.m_Components))
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.m_Awoken)
                {
                    b.m_Awoken = true;
                    b.Call("Awake");
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                AwakeHierarchy(child.gameObject);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in s_Roots.ToArray())
                Collect(root, list);
            return list;
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour)
                    list.Add((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.m_Children)
                Collect(child.gameObject, list);
        }

        // A coroutine stops with its script's object, as when Unity deactivates or destroys it.
        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    s_Coroutines.Remove(co);
                    continue;
                }
                if ((co.m_Current is WaitForEndOfFrame) != endOfFrame || !co.Ready())
                    continue;
                co.Advance();
                if (co.m_Done)
                    s_Coroutines.Remove(co);
            }
        }

        private static void FlushDestroyed()
        {
            foreach (Object obj in s_DestroyQueue.ToArray())
                Object.DestroyImmediate(obj);
            s_DestroyQueue.Clear();
        }
    }
}
