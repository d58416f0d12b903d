// Stand-in for Unity's UnityEngine.Object: the name, the rule that a destroyed object equals null,
// Instantiate (a deep copy of an object with its children and component fields), Destroy at the
// end of the frame, and FindObjectOfType over the active objects of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public string name
        {
            get
            {
                Component component = this as Component;
                return component is null || component.gameObject is null ? objectName : component.gameObject.name;
            }
            set
            {
                Component component = this as Component;
                if (component is null || component.gameObject is null)
                {
                    objectName = value;
                }
                else
                {
                    component.gameObject.name = value;
                }
            }
        }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Equals compares references only, so here a destroyed object does not Equals null. In
            // Unity, Equals applies the same destroyed-means-null rule as ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            GameObject gameObject = Original(original);
            return Clone(gameObject, gameObject.transform.position, gameObject.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(Original(original), position, rotation);
        }

        static GameObject Original(Object original)
        {
            GameObject gameObject = original as GameObject;
            // Only a GameObject can be instantiated here, and a component throws
            // ArgumentException. Unity clones the component's whole GameObject and returns the
            // copy's matching component.
            if (IsNull(gameObject))
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            }
            return gameObject;
        }

        /// <summary>
        /// Copies the hierarchy, then the component fields (references into the copied hierarchy
        /// point to the copies), then runs Awake, as Unity does.
        /// </summary>
        static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(new ReferenceComparer());
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, (Component)pair.Value, map);
                }
            }
            Engine.AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActiveRaw(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Attach(component.GetType());
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Every field of the component's own classes (public and private), not the engine's
        /// bookkeeping in Component/Behaviour/MonoBehaviour; a renderer gets its own material.
        /// </summary>
        static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                // Private fields are copied here whether serialized or not. Unity copies only
                // serialized fields and leaves the rest at their initial values.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
            if (source is Behaviour behaviour)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
            if (target is Renderer renderer)
            {
                renderer.OwnMaterialCopy();
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // with the original here. Unity gives the clone its own copy.
            return value;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }

        public static void Destroy(Object obj)
        {
            if (!(obj is null))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Does nothing here. In Unity the object is kept when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject gameObject in Engine.Objects())
            {
                if (gameObject.activeInHierarchy)
                {
                    Component component = gameObject.GetComponent(type);
                    if (!(component is null))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }
}
