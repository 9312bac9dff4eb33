// Stand-in for the Unity engine's core (UnityEngine): objects, components, Unity's messages, coroutines,
// time, PlayerPrefs and input, and Engine, the driver with which the example and the tests run the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // The rotation argument is ignored here, unlike Unity, which applies it to the clone;
            // copying and waking go through Engine.Clone.
            return Engine.Clone(original, position, parent);
        }

        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Empty in this stub, while Unity marks the object to survive scene changes; LoadScene
        /// here unloads nothing, so every object survives anyway.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Objects.SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }

            if (!value && activeInHierarchy)
            {
                Engine.Toggle(this, false);
            }

            active = value;

            if (value && activeInHierarchy && Engine.building == 0)
            {
                Engine.Toggle(this, true);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Engine.Attach(this, component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// A method that no component has is skipped silently here, where Unity by default logs an
        /// error when a message finds no receiver; the value is passed only to a method that takes
        /// a parameter.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Send(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void Awaken()
        {
        }
    }

    public sealed class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// forward is a plain field here, set and copied on its own, whereas Unity derives it from
        /// the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);

        /// <summary>
        /// Reparenting keeps localPosition, so the world position moves with the new parent, unlike
        /// Unity's parent setter, which keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only the parents' positions are added; Unity also applies their rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Always identity in this stub; Unity returns the transform's actual world rotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return Quaternion.identity; }
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.Step(coroutine);
            Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int frame;
        internal float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so adding a component never adds the component it requires.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    /// <summary>
    /// These fields are writable here and set by Engine.Frame, which advances a fixed 1/60 second
    /// times timeScale per frame; in Unity time and deltaTime are read-only and follow the real
    /// clock.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    /// <summary>
    /// Neither targetFrameRate nor QualitySettings.vSyncCount has any effect in this stub; a frame
    /// runs only when Engine.Frame is called.
    /// </summary>
    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        internal static bool key, lastKey, mouse, lastMouse;
        public static Vector3 mousePosition;

        /// <summary>
        /// Every key shares one state, and so does every mouse button: the KeyCode and button
        /// arguments are ignored, unlike Unity, which tracks each separately; Engine.Key and
        /// Engine.Pointer set the state and Frame copies it into the previous-frame flags.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Input.key && !lastKey; }
        public static bool GetKeyUp(KeyCode key) { return !Input.key && lastKey; }
        public static bool GetMouseButtonDown(int button) { return mouse && !lastMouse; }
        public static bool GetMouseButtonUp(int button) { return !mouse && lastMouse; }
        public static bool GetMouseButton(int button) { return mouse; }
    }

    /// <summary>
    /// Values live in PlayerPrefs.txt in the working directory as tab-separated key, type and value
    /// lines, read on first access and written only by Save or Engine.Quit, whereas Unity keeps
    /// them in the platform's own storage.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
                    {
                        string[] parts = line.Split('\t');
                        values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[1] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is T found ? found : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteAll()
        {
            // Only the values in memory are cleared; the file keeps its lines until the next Save.
            values = new Dictionary<string, object>();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "\t" + (pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }
    }

    // Not part of Unity: the engine's own loop, which the example and the tests drive.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Queue<string> sceneQueue = new Queue<string>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int building;
        private static int frame;

        public static readonly List<Exception> Errors = new List<Exception>();

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(g => g.activeInHierarchy).ToList(); }
        }

        public static void NewWorld()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            sceneQueue.Clear();
            scenes.Clear();
            Errors.Clear();
            SceneManager.sceneLoaded = null;
            Advertisement.initialized = false;
            PlayerPrefs.Unload();
            Time.timeScale = 1;
            Time.time = 0;
            Input.key = Input.lastKey = Input.mouse = Input.lastMouse = false;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void Prefab(GameObject prefab)
        {
            prefab.prefab = true;
        }

        public static void Key(bool down)
        {
            Input.key = down;
        }

        public static void Pointer(bool down, Vector3 position)
        {
            Input.mouse = down;
            Input.mousePosition = position;
        }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int first = objects.Count;
            building++;
            try
            {
                scenes[name]();
            }
            finally
            {
                building--;
            }
            foreach (GameObject g in objects.Skip(first).ToList())
            {
                Wake(g);
            }
            Debug.Log("[engine] scene " + name + " loaded");
            SceneManager.sceneLoaded?.Invoke(new Scene { name = name }, mode);
        }

        /// <summary>
        /// FixedUpdate runs exactly once per frame here, right before Update, while Unity runs it
        /// zero or more times per frame on its own fixed timestep.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            while (sceneQueue.Count > 0)
            {
                LoadScene(sceneQueue.Dequeue(), LoadSceneMode.Additive);
            }

            List<MonoBehaviour> pending;
            while ((pending = Live().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in pending)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            List<MonoBehaviour> live = Live();
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in live.Where(b => b.isActiveAndEnabled))
                {
                    Send(behaviour, message);
                }
            }

            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                else if (!coroutine.done && coroutine.frame < frame && Time.time >= coroutine.resumeAt - 0.0001f)
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Object obj in destroyQueue.ToList())
            {
                Remove(obj);
            }
            destroyQueue.Clear();

            Input.lastKey = Input.key;
            Input.lastMouse = Input.mouse;
        }

        public static void Quit()
        {
            List<MonoBehaviour> live = Live();
            live.ForEach(b => Send(b, "OnApplicationQuit"));
            live.ForEach(b => Send(b, "OnDisable"));
            PlayerPrefs.Save();
            Debug.Log("[engine] quit, PlayerPrefs written");
        }

        private static List<MonoBehaviour> Live()
        {
            return Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();
        }

        internal static void Step(Coroutine coroutine)
        {
            try
            {
                coroutine.done = !coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Fail(e);
            }
            coroutine.frame = frame;
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            if (!(component is MonoBehaviour) || component.destroyed)
            {
                return;
            }
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            object[] parameters = new object[method.GetParameters().Length];
            Array.Copy(args, parameters, Math.Min(args.Length, parameters.Length));
            try
            {
                method.Invoke(component, parameters);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        private static void Fail(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("[engine] exception: " + e);
        }

        internal static void Attach(GameObject gameObject, Component component)
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
            if (building == 0 && gameObject.activeInHierarchy)
            {
                WakeOne(component);
            }
        }

        private static void Wake(GameObject gameObject)
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.components.ToList().ForEach(WakeOne);
            }
        }

        private static void WakeOne(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                component.Awaken();
                Send(component, "Awake");
            }
            if (component is Behaviour behaviour && behaviour.enabled)
            {
                Send(component, "OnEnable");
            }
        }

        internal static void Toggle(GameObject gameObject, bool on)
        {
            if (!gameObject.active)
            {
                return;
            }
            if (on)
            {
                Wake(gameObject);
            }
            else
            {
                foreach (Behaviour behaviour in gameObject.GetComponents<Behaviour>().Where(b => b.enabled && b.awoken))
                {
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Toggle(child.gameObject, on);
            }
        }

        private static void Remove(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    Toggle(gameObject, false);
                }
                Kill(gameObject);
                gameObject.transform.parent = null;
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour.isActiveAndEnabled && behaviour.awoken)
                {
                    Send(component, "OnDisable");
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        private static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ForEach(child => Kill(child.gameObject));
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            building++;
            GameObject clone = Copy(original, parent, copies, made);
            building--;
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;

            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Value is Component && !(p.Value is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object copy) ? copy : value);
                    }
                }
            }
            made.ForEach(Wake);
            return clone;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies, List<GameObject> made)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.forward = original.transform.forward;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            made.Add(copy);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                Attach(copy, added);
                copies[component] = added;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies, made);
            }
            return copy;
        }
    }
}
