// Stand-in for the Unity engine: the player loop, time, input, the console and the camera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Unity's own side: runs frames over the scene and sets serialized fields as scene loading does.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> coroutines = new();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame depending on elapsed time.
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Send(behaviour, "FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Send(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutines.Contains(coroutine) || Time.time < coroutine.resumeTime) continue;
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeSelf || !coroutine.Step())
                    coroutines.Remove(coroutine);
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Send(behaviour, "LateUpdate");
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
            Input.Reset();
            Time.time = 0f;
        }

        public static void Set(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members) ?? type.GetField($"<{name}>k__BackingField", Members);
                if (field == null) continue;
                field.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// The components of type T on the active objects, copied so a frame can add or destroy objects.
        /// </summary>
        internal static List<T> Active<T>() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>
        /// Calls a message such as Update on the behaviour when its class, or a base class, declares it.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (behaviour.destroyed) return;
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, Members);
                if (method == null) continue;
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }

        /// <summary>
        /// Serialized UnityEvent fields are never null after deserialization.
        /// </summary>
        internal static void GiveEventInstances(MonoBehaviour behaviour)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Members))
                    if (field.FieldType == typeof(UnityEvent) && field.GetValue(behaviour) == null)
                        field.SetValue(behaviour, new UnityEvent());
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime is fixed at 0.02 in this stub, unlike Unity, where it is the measured time of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Mouse input, fed by the caller between frames.
    /// </summary>
    public static class Input
    {
        private static readonly bool[] _held = new bool[3], _down = new bool[3], _up = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => _held[button];
        public static bool GetMouseButtonDown(int button) => _down[button];
        public static bool GetMouseButtonUp(int button) => _up[button];

        public static void MoveMouse(Vector3 screenPoint) => mousePosition = screenPoint;

        public static void Press(int button) => _held[button] = _down[button] = true;

        public static void Release(int button)
        {
            _held[button] = false;
            _up[button] = true;
        }

        internal static void EndFrame()
        {
            Array.Clear(_down);
            Array.Clear(_up);
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(_held);
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// An orthographic camera over a screen of 800 by 600 pixels.
    /// </summary>
    public class Camera : MonoBehaviour
    {
        /// <summary>
        /// The screen is fixed at 800 by 600 in this stub, whereas Unity uses the real screen size.
        /// The conversions below also ignore the camera's rotation, which Unity takes into account.
        /// </summary>
        private const float Width = 800f, Height = 600f;

        public float orthographicSize = 5f;

        /// <summary>
        /// This stub returns the first tagged object even if it is inactive, unlike Unity, which
        /// returns only an enabled camera.
        /// </summary>
        public static Camera main => Engine.objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();

        private float UnitsPerPixel => 2f * orthographicSize / Height;

        public Vector3 ScreenToWorldPoint(Vector3 screen) => new(
            transform.position.x + (screen.x - Width / 2) * UnitsPerPixel,
            transform.position.y + (screen.y - Height / 2) * UnitsPerPixel,
            transform.position.z + screen.z);

        public Vector3 WorldToScreenPoint(Vector3 world) => new(
            (world.x - transform.position.x) / UnitsPerPixel + Width / 2,
            (world.y - transform.position.y) / UnitsPerPixel + Height / 2,
            world.z - transform.position.z);
    }
}
