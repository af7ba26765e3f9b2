// Stand-in for the Unity engine (UnityEngine.CoreModule): only the members the plugins call, plus
// what starting them and reading the result needs. There is no scene, renderer or native side.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // The engine's value, so a plugin built here sets the same flags in the game.
    public enum HideFlags { HideAndDontSave = 61 }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1f, 1f, 1f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public class Object
    {
        private bool _destroyed;

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // No scene is ever unloaded here, so every object already outlives loads.
        public static void DontDestroyOnLoad(Object target) { }

        public static void DestroyImmediate(Object obj)
        {
            obj._destroyed = true;
            if (obj is GameObject go) go.transform._destroyed = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x._destroyed, yNull = (object)y == null || y._destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localScale { get; set; }
    }

    public sealed class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { name = name, gameObject = this };
        }

        public Transform transform { get; }

        // Creates the component and calls its Awake, as the engine does when a component is added.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
            return component;
        }
    }
}

namespace UnityEngine.Jobs
{
    // Keeps the transforms it is given. The engine's members are native calls that are never inlined.
    public struct TransformAccessArray
    {
        private List<Transform> _transforms;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TransformAccessArray(Transform[] transforms, int desiredJobCount)
        {
            _transforms = new List<Transform>(transforms);
        }

        public int length => _transforms.Count;

        public Transform this[int index] => _transforms[index];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(Transform transform) => _transforms.Add(transform);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTransforms(Transform[] transforms) => _transforms = new List<Transform>(transforms);
    }
}
