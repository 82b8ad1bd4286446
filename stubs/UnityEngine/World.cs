// Stands in for the Unity engine's player loop: the scene's objects, the pending Invoke calls and
// one frame step, which the host calls with a delta time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Loads an empty scene: no objects, no pending calls, time and input back at zero.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.buttonsDown.Clear();
            Time.time = 0f;
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of the object that has it.
        /// </summary>
        internal static void SendMessage(GameObject target, string methodName, object value)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, methodName, value);
            }
        }

        private static void Call(MonoBehaviour script, string methodName, object value)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        private static void Touch(List<(Collider, Collider)> pairs, string methodName)
        {
            foreach ((Collider a, Collider b) in pairs)
            {
                SendMessage(a.gameObject, methodName, b);
                SendMessage(b.gameObject, methodName, a);
            }
        }

        /// <summary>
        /// One frame: Start once and Update for each enabled script on an active object, the Invoke
        /// calls that are due, rigidbodies moved, trigger messages sent; a pressed button is let go.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started && script.enabled && script.gameObject.activeSelf)
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started && script.enabled && script.gameObject.activeSelf)
                {
                    Call(script, "Update", null);
                }
            }
            foreach (var call in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(call);
                Call(call.target, call.methodName, null);
            }
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                body.transform.position = body.transform.position + body.velocity * deltaTime;
            }
            List<Collider> colliders = Live<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((colliders[i].transform.position - colliders[j].transform.position).n.Length() < colliders[i].radius + colliders[j].radius)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            Touch(touching.Except(now).ToList(), "OnTriggerExit");
            Touch(now.Except(touching).ToList(), "OnTriggerEnter");
            touching = now;
            Input.buttonsDown.Clear();
        }
    }
}
