// Stand-in for the Unity engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// OnDestroy is called at once and nothing is removed in this stub, unlike Unity, which
        /// destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => SendMessage(obj, "OnDestroy");

        // Unity calls these by name, whatever their access.
        internal static void SendMessage(Object target, string methodName) =>
            target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);
            SendMessage(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// includeInactive is ignored because this stub has no active state; Unity leaves inactive
        /// children out when it is false.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            _components.OfType<T>().Concat(transform.Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(true))).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public sealed class Transform : Component
    {
        private Transform _parent;

        internal readonly List<Transform> Children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.Children.Remove(this);
                _parent = value;
                _parent?.Children.Add(this);
            }
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear
    }

    public sealed class ParticleSystem : Component
    {
        private bool _emissionEnabled = true;

        public EmissionModule emission => new EmissionModule(this);
        public int particleCount { get; private set; }

        public void Emit(int count) => particleCount += count;

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Clear(withChildren);

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                system.particleCount = 0;
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) => _system = system;

            public bool enabled { get => _system._emissionEnabled; set => _system._emissionEnabled = value; }
        }
    }

    public sealed class ParticleSystemRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material trailMaterial { get; set; }
    }

    public sealed class Material : Object
    {
    }
}
