// Stand-in for the Unity 4 engine, which these machines lack: objects, components, messages and the
// engine's static helpers, with only the members that the scripts, the example and the tests call.
// Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public enum KeyCode
    {
        F
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its tag and its components' field values, places the copy, then
        /// wakes it.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.SetActive(false);
            copy.tag = source.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in source.components)
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// The GameObject leaves the scene at the end of the frame, and its coroutines end.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }
        internal bool activeSelf;

        /// <summary>
        /// The first object of that name, inactive templates included.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.Find(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf)
            {
                component.Wake();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                foreach (Component component in components.ToArray())
                {
                    component.Wake();
                }
            }
        }

        /// <summary>
        /// Calls the method of that name on every component; a string value is converted to the
        /// method's parameter type.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                component.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        private bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.awake = false;
            copy.started = false;
            return copy;
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake", null);
            }
        }

        /// <summary>
        /// Finds a message by name whatever its access, also where a base class declares it protected.
        /// </summary>
        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = null;
            if (parameters.Length == 1)
            {
                Type parameterType = parameters[0].ParameterType;
                arguments = new object[] { value is string && parameterType != typeof(string)
                    ? Convert.ChangeType(value, parameterType, CultureInfo.InvariantCulture) : value };
            }
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs up to the first yield now; Host.Frame resumes it when its wait is over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(new Host.Routine { owner = this, body = routine });
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 up { get { return rotation.up; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Degrees per second about z.
        /// </summary>
        internal float spin;

        /// <summary>
        /// Adds the torque to the spin at once, as for a body of unit inertia; only z turns.
        /// </summary>
        public void AddTorque(float x, float y, float z)
        {
            spin += z;
        }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Component
    {
        internal readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public float speed = 1f;

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }
    }

    /// <summary>
    /// A sphere about its GameObject's position.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// No scene is loaded and nothing quits: the request is printed and kept in Host.
    /// </summary>
    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel " + name);
            Host.levelAsked = name;
        }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Host.quitAsked = true;
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
