// Stands in for the Unity engine's physics, sound, effects, UI and static services, with only the
// members the game's scripts call and what the host needs to drive them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    /// <summary>
    /// A sphere around the object's position.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;

        /// <summary>
        /// With no speaker here, the sound is a line on the screen.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("sound: " + gameObject.name);
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;

        /// <summary>
        /// The water reaches every active object that has a collider.
        /// </summary>
        public void Play()
        {
            foreach (Collider collider in World.Live<Collider>())
            {
                World.SendMessage(collider.gameObject, "OnParticleCollision", gameObject);
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> buttonsDown = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        /// <summary>
        /// For the host: holds an axis at a value until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>
        /// For the host: the button is down for the next frame only.
        /// </summary>
        public static void PressButton(string buttonName)
        {
            buttonsDown.Add(buttonName);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Environment.Exit(0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }
}
