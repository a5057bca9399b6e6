// Plain stand-in for Unity's frame loop: the loaded scene, its frames, the clock and the keys held down.
// The host builds each scene in code, as its scene file would hold it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<int> buildScene; // builds the scene at a build index
        public static List<GameObject> scene = new List<GameObject>();
        public static int loadedLevel = -1;
        public static bool quit;
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(); // held for one frame
        internal static int pendingLevel = -1;
        private static HashSet<Component> started = new HashSet<Component>();

        public static void Load(int level)
        {
            scene = new List<GameObject>();
            started.Clear();
            loadedLevel = level;
            buildScene(level);
        }

        // Start once before a behaviour's first Update, then Update, for the active behaviours of
        // the scene; the clock moves a fixed 1/60 s.
        public static void Frame()
        {
            Time.deltaTime = 1 / 60f;
            Time.time += Time.deltaTime;
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject gameObject in scene.ToArray())
            {
                foreach (Component component in gameObject.Components())
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled && gameObject.activeInHierarchy)
                    {
                        live.Add(behaviour);
                    }
                }
            }
            foreach (Behaviour behaviour in live)
            {
                if (started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (Behaviour behaviour in live)
            {
                Call(behaviour, "Update");
            }
            keysDown.Clear();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
        }

        internal static void Call(Object target, string method)
        {
            MethodInfo found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
