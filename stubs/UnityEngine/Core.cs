// Stand-in for the Unity engine: objects, components, the scripts' life and the frame loop.
// No renderer: a frame runs the scripts, their coroutines and the pending destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed, kept;

        /// <summary>
        /// Only a GameObject can be passed here; a component fails the cast, unlike Unity, which
        /// clones the component's object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone((GameObject)(Object)original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Clone((GameObject)(Object)original, null);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            return (T)(Object)copy;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            Transform from = original.transform, to = copy.transform;
            to.parent = parent;
            to.localPosition = parent == null ? from.position : from.localPosition;
            to.localRotation = parent == null ? from.rotation : from.localRotation;
            to.localScale = from.localScale;
            copy.activeSelf = original.activeSelf;
            foreach (Component c in original.components.Skip(1))
                copy.Add(c.Copy());
            foreach (Transform child in from.children)
                Clone(child.gameObject, to);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf = true;
        public GameObject gameObject => this;
        internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// The name is matched whole; a path with slashes is not walked through the hierarchy, as
        /// Unity does.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            // Awake runs as the script is added, even on an inactive object, unlike Unity, which
            // waits until the object is active.
            if (c is MonoBehaviour b) { b.routines = new List<KeyValuePair<IEnumerator, float>>(); b.started = false; Engine.Call(b, "Awake", null); }
            return c;
        }

        // Calls the method of that name, private ones too, on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; up?.children.Add(this); }
        }

        public Quaternion rotation => up == null ? localRotation : up.rotation * localRotation;
        internal Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * Vector3.Scale(up.lossyScale, localPosition);
            set
            {
                if (up == null) { localPosition = value; return; }
                Vector3 v = up.rotation.inverse * (value - up.position), s = up.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }

    public class MonoBehaviour : Component
    {
        internal List<KeyValuePair<IEnumerator, float>> routines;
        internal bool started;

        // Runs the IEnumerator method of that name at once, up to its first yield.
        public void StartCoroutine(string methodName) => Step((IEnumerator)Engine.Call(this, methodName, null));

        internal void Step(IEnumerator routine)
        {
            // A yielded IEnumerator is not run: the routine resumes on the next frame, unlike
            // Unity, which runs it to its end first.
            if (routine.MoveNext())
                routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime => timeScale / 60f;
        public static float unscaledDeltaTime => 1 / 60f;
    }

    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    // For the host: registers and loads scenes, presses the mouse and runs frames, 60 a second.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static bool pressed;

        public static void AddScene(int index, Action build) => scenes[index] = build;

        internal static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => !o.kept && o.transform.parent == null).ToList())
                Kill(o);
            Application.loadedLevel = index;
            scenes[index]();
        }

        public static void Mouse(bool pressed, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.down = pressed && !Engine.pressed;
            Input.up = !pressed && Engine.pressed;
            Engine.pressed = pressed;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.gameObject.activeInHierarchy && b.started))
                Call(b, "Update", null);
            foreach (MonoBehaviour b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.gameObject.activeInHierarchy) b.routines.Clear();
                foreach (KeyValuePair<IEnumerator, float> r in b.routines.Where(r => r.Value <= Time.time).ToList())
                {
                    b.routines.Remove(r);
                    b.Step(r.Key);
                }
            }
            Input.down = Input.up = false;
            foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                // Nothing here calls OnDestroy, unlike Unity.
                if (d.Key is GameObject o) Kill(o);
                else if (d.Key is Component c) c.gameObject.components.Remove(c);
            }
        }

        static void Kill(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            foreach (Transform child in o.transform.children.ToList())
                Kill(child.gameObject);
            o.transform.parent = null;
        }

        static MethodInfo Method(object target, string name) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal static object Call(object target, string name, object value)
        {
            MethodInfo m = Method(target, name);
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static bool Send(GameObject o, string name, object value)
        {
            List<MonoBehaviour> receivers = o.components.OfType<MonoBehaviour>().Where(b => Method(b, name) != null).ToList();
            foreach (MonoBehaviour b in receivers)
                Call(b, name, value);
            return receivers.Count > 0;
        }
    }
}
