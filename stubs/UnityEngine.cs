// Stand-in for the Unity engine: only the members that the scripts, the example and the tests call.
// Engine keeps the current scene's objects and runs its frames; the example builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public float wait;
        }

        public static string pendingScene;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Drops the scene's objects and coroutines before the host builds the next scene.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            pendingScene = null;
        }

        /// <summary>
        /// Awake and Start for what became active, until none is left, then Update, then coroutines.
        /// </summary>
        public static void Frame(float length)
        {
            Time.deltaTime = length * Time.timeScale;
            bool ran = true;
            while (ran)
            {
                ran = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.awoken && b.gameObject.activeInHierarchy)
                    {
                        b.awoken = ran = true;
                        Send(b, "Awake");
                    }
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                    {
                        b.started = ran = true;
                        Send(b, "Start");
                    }
                }
            }
            // Only Update runs each frame here; Unity also calls FixedUpdate and LateUpdate.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && (r.wait -= Time.deltaTime) < 0.0001f)
                {
                    Step(r);
                }
            }
        }

        /// <summary>
        /// Calls a message by name, public or not, and logs what it throws as Unity does.
        /// </summary>
        public static void Send(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, Methods);
            if (m != null)
            {
                Try(() => m.Invoke(target, args));
            }
        }

        public static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
            }
        }

        internal static void Start(MonoBehaviour owner, string name)
        {
            Routine r = new Routine { owner = owner, name = name };
            Try(() => r.steps = (IEnumerator)owner.GetType().GetMethod(name, Methods).Invoke(owner, null));
            routines.Add(r);
            Step(r);
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Try(() => more = r.steps.MoveNext());
            if (more)
            {
                // Only WaitForSeconds delays a step here; any other yielded value resumes on the
                // next frame, while Unity waits on, for example, a yielded coroutine until it
                // ends.
                r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            }
            else
            {
                routines.Remove(r);
            }
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type);
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no component receives is silently dropped here, while Unity's default
            // SendMessage logs an error.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                Engine.Send(b, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no object has gives null here, even one that is not defined, for which
            // Unity throws.
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName)
        {
            Engine.Start(this, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        /// <summary>
        /// localPosition and localRotation are the same fields as position and rotation, so
        /// parenting never moves anything, unlike Unity, where the local values are relative to the
        /// parent.
        /// </summary>
        public Vector3 localPosition { get { return position; } set { position = value; } }
        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            // Looks only at direct children by exact name; Unity's Find also takes paths such as
            // "a/b".
            return children.Find(c => c.name == name);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            // Angles are kept as given, so -80 stays -80, while Unity's eulerAngles come back
            // between 0 and 360.
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Ray { }

    public struct RaycastHit { }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Kept in memory for the whole run, across scenes.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return prefs.GetValueOrDefault(key) is int value ? value : 0;
        }

        public static string GetString(string key)
        {
            return prefs.GetValueOrDefault(key) as string ?? "";
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Prints the link instead of opening it.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Quit");
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing { get; private set; }

        /// <summary>
        /// Any clip name gets a new state here; Unity returns null for a clip that the component
        /// lacks.
        /// </summary>
        public AnimationState this[string clip] => states.TryGetValue(clip, out AnimationState s) ? s : states[clip] = new AnimationState();

        public void Play(string clip)
        {
            // Only records the name; nothing is animated.
            playing = clip;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The host builds the named scene once the current frame or command is done.
        /// </summary>
        public static void LoadScene(string name)
        {
            Engine.pendingScene = name;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour { }
}
