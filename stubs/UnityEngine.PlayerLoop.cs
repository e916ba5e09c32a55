// Stand-in for the Unity engine's player loop: the host (example program, tests) runs frames
// through it. It sends Awake, Start, Update and LateUpdate to the live behaviours, found by name by
// reflection (private or public, declared in the class or a base) as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// One frame: advances Time (frameCount, deltaTime, time) and Input, then sends Start
        /// (once, before the first Update), Update and LateUpdate to each enabled behaviour on an
        /// active object, and advances playing audio. An exception from a behaviour is passed on.
        /// </summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();

            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                StartIfNeeded(behaviour);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (StartIfNeeded(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (StartIfNeeded(behaviour))
                {
                    Call(behaviour, "LateUpdate");
                }
            }

            foreach (GameObject gameObject in GameObject.s_live.ToArray())
            {
                foreach (AudioSource source in gameObject.GetComponents<AudioSource>())
                {
                    if (source.isPlaying && source.isActiveAndEnabled)
                    {
                        source.time += deltaTime * source.pitch;
                    }
                }
            }
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame(deltaTime);
            }
        }

        /// <summary>
        /// Draws the gizmos as the scene view would through the given camera: clears Gizmos.Lines,
        /// sets Camera.current, and sends OnDrawGizmos and OnDrawGizmosSelected (every object counts
        /// as selected) to each enabled behaviour on an active object.
        /// </summary>
        public static void DrawGizmos(Camera camera)
        {
            Gizmos.Lines.Clear();
            Camera.current = camera;
            try
            {
                foreach (MonoBehaviour behaviour in LiveBehaviours())
                {
                    if (behaviour.isActiveAndEnabled)
                    {
                        Gizmos.color = Color.white;
                        Call(behaviour, "OnDrawGizmos");
                        Gizmos.color = Color.white;
                        Call(behaviour, "OnDrawGizmosSelected");
                    }
                }
            }
            finally
            {
                Camera.current = null;
                Gizmos.color = Color.white;
            }
        }

        /// <summary>
        /// Destroys every object (sending OnDestroy) and resets Time, Input, Gizmos, the quality
        /// level, Camera.current and EventSystem.current: a fresh scene, for use between tests.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.s_live.ToArray())
            {
                if (gameObject.transform.parent is null)
                {
                    Object.Destroy(gameObject);
                }
            }
            GameObject.s_live.Clear();
            Time.Reset();
            Input.Reset();
            Gizmos.Reset();
            QualitySettings.Reset();
            Camera.current = null;
            EventSystem.current = null;
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour._awoken)
            {
                behaviour._awoken = true;
                Call(behaviour, "Awake");
            }
        }

        // Awake for the behaviours of an object that has become active, and of its children.
        internal static void AwakeHierarchy(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Awake(behaviour);
            }
            foreach (Transform child in gameObject.transform.ChildList.ToArray())
            {
                AwakeHierarchy(child.gameObject);
            }
        }

        internal static void Destroyed(MonoBehaviour behaviour)
        {
            if (behaviour._awoken && !behaviour._destroyed)
            {
                Call(behaviour, "OnDestroy");
            }
        }

        // The live behaviours, in creation order; those on active objects are awake.
        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.s_live.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    if (gameObject.activeInHierarchy)
                    {
                        Awake(behaviour);
                    }
                    behaviours.Add(behaviour);
                }
            }
            return behaviours;
        }

        // True when the behaviour runs this frame; sends it Start first if it has not had it.
        private static bool StartIfNeeded(MonoBehaviour behaviour)
        {
            if (behaviour._destroyed || !behaviour.isActiveAndEnabled)
            {
                return false;
            }
            Awake(behaviour);
            if (!behaviour._started)
            {
                behaviour._started = true;
                Call(behaviour, "Start");
            }
            return !behaviour._destroyed && behaviour.isActiveAndEnabled;
        }

        private static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            MethodInfo method;
            if (s_methods.TryGetValue((type, methodName), out method))
            {
                return method;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    break;
                }
            }
            s_methods[(type, methodName)] = method;
            return method;
        }
    }
}
