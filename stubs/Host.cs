// Stand-in for the Unity engine's player loop: the host-side members that Unity has no name for
// (run a frame, hold an axis, press a key, set a field as a scene file does, empty the scene, print
// it), all in this one place.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static double now;

        public static string levelAsked;
        public static bool quitAsked;

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.keysDown.Clear();
            now = 0.0;
            levelAsked = null;
            quitAsked = false;
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary>
        /// Sets a field of any access, as a scene file sets the serialized ones.
        /// </summary>
        public static void SetField(Component target, string fieldName, object value)
        {
            // Unlike a Unity scene file, which sets only serialized fields, this sets any instance
            // field by name, and a name that does not exist fails with a null reference.
            target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);
        }

        /// <summary>
        /// Moves and turns the bodies, sends the contacts that begin, calls Start once then Update,
        /// resumes the coroutines that are due, removes destroyed objects and clears key presses.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            now += seconds;
            List<GameObject> live = objects.FindAll(o => o.activeSelf);
            foreach (GameObject gameObject in live)
            {
                Rigidbody body = gameObject.GetComponent<Rigidbody>();
                if (body != null)
                {
                    Transform transform = gameObject.transform;
                    // Bodies move here only by their velocity and spin, with no gravity or
                    // collision response, unlike Unity's Rigidbody.
                    transform.position = transform.position + body.velocity * seconds;
                    if (body.spin != 0f)
                    {
                        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, transform.rotation.eulerAngles.z + body.spin * seconds));
                    }
                }
            }
            SendContacts(live);
            foreach (GameObject gameObject in live)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour)
                    {
                        if (!component.started)
                        {
                            component.started = true;
                            component.Call("Start", null);
                        }
                        component.Call("Update", null);
                    }
                }
            }
            // A coroutine started in this frame's Update that yielded null or a zero wait is
            // already due here, so it resumes in the same frame, where Unity waits for the next
            // one.
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.resumeAt <= now + 1e-4)
                {
                    routines.Remove(routine);
                    if (!routine.owner.gameObject.destroyed)
                    {
                        Resume(routine);
                    }
                }
            }
            objects.RemoveAll(o => o.destroyed);
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            Input.keysDown.Clear();
        }

        internal static void Resume(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                routine.resumeAt = now + (wait == null ? 0f : wait.seconds);
                routines.Add(routine);
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter, or OnCollisionEnter when neither is a trigger, to both objects of
        /// each pair of colliders that starts to overlap.
        /// </summary>
        private static void SendContacts(List<GameObject> live)
        {
            List<Collider> colliders = live.ConvertAll(o => o.GetComponent<Collider>()).FindAll(c => c != null);
            HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // Contact is a distance test between spheres and needs no Rigidbody on either
                    // side, whereas Unity sends these messages only when a Rigidbody is involved.
                    if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }
                    overlapping.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            touching = overlapping;
        }

        /// <summary>
        /// A line for each active object: name, position, rotation about z and its engine
        /// components' state.
        /// </summary>
        public static string Describe()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject gameObject in objects.FindAll(o => o.activeSelf))
            {
                Vector3 position = gameObject.transform.position;
                text.Append(Format("{0} ({1:0.##}, {2:0.##}) z={3:0.#}", gameObject.name, position.x, position.y,
                    gameObject.transform.rotation.eulerAngles.z));
                foreach (Component component in gameObject.components)
                {
                    if (component is Rigidbody body)
                    {
                        text.Append(Format(" velocity=({0:0.##}, {1:0.##})", body.velocity.x, body.velocity.y));
                    }
                    else if (component is Animator animator)
                    {
                        foreach (KeyValuePair<string, object> parameter in animator.parameters)
                        {
                            text.Append(" " + parameter.Key + "=" + parameter.Value);
                        }
                        text.Append(Format(" speed={0:0.##}", animator.speed));
                    }
                    else if (component is Image image)
                    {
                        text.Append(Format(" fill={0:0.##}", image.fillAmount));
                    }
                    else if (component is Text label)
                    {
                        text.Append(" text=\"" + label.text + "\"");
                    }
                    else if (component is Renderer renderer)
                    {
                        Vector2 offset = renderer.material.mainTextureOffset;
                        text.Append(Format(" offset=({0:0.##}, {1:0.##})", offset.x, offset.y));
                    }
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        private static string Format(string format, params object[] values)
        {
            return string.Format(CultureInfo.InvariantCulture, format, values);
        }
    }
}
