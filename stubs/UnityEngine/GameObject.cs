// Stand-in for Unity's GameObject: name, Transform, components, active state, Find and
// SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>
        /// inScene false makes a prefab template: no lifecycle, not found by Find.
        /// </summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (inScene)
            {
                Engine.Register(this);
            }
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only runs Awake on newly active behaviours; unlike Unity, no OnEnable or OnDisable
            // is called.
            active = value;
            Engine.AwakeTree(this);
        }

        internal void SetActiveRaw(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = Attach(componentType);
            // Awake only; Unity also calls OnEnable on an enabled behaviour added to an active
            // object.
            if (component is MonoBehaviour behaviour && inScene && activeInHierarchy)
            {
                Engine.Awake(behaviour);
            }
            return component;
        }

        /// <summary>
        /// Creates the component (its parameterless constructor, else an uninitialized object) and
        /// adds it without running Awake.
        /// </summary>
        internal Component Attach(Type componentType)
        {
            ConstructorInfo constructor = componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            Component component = (Component)(constructor != null ? constructor.Invoke(null) : FormatterServices.GetUninitializedObject(componentType));
            component.go = this;
            components.Add(component);
            if (inScene && component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method (any visibility, no arguments) on every behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // A method name that no behaviour has is ignored silently here, while Unity's
            // SendMessage reports an error for a missing receiver by default.
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Engine.Call(component, methodName);
                }
            }
        }

        /// <summary>
        /// An active object by name, or by path "a/b" (the end of its path; "/a/b" from a root).
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject gameObject in Engine.Objects())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                Transform transform = gameObject.transform;
                int i = parts.Length - 1;
                while (i >= 0 && !(transform is null) && transform.name == parts[i])
                {
                    transform = transform.parent;
                    i--;
                }
                if (i < 0 && (!name.StartsWith("/") || transform is null))
                {
                    return gameObject;
                }
            }
            return null;
        }
    }
}
