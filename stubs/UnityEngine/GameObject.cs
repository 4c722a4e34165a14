// Stand-in for Unity's GameObject (headless engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPlaceholder;   // made up by the placeholder scene (see Placeholders)
        internal bool isAsset;         // a Resources "prefab": not in the live scene, gets no messages
        bool active = true;
        readonly Transform ownTransform;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null, false)
        {
        }

        internal GameObject(string name, Transform parent, bool placeholder)
        {
            this.name = name;
            isPlaceholder = placeholder;
            ownTransform = (Transform)EngineLoop.Construct(typeof(Transform), this);
            if ((object)parent != null)
            {
                isAsset = parent.gameObject.isAsset;
                layer = parent.gameObject.layer;
                ownTransform.AttachTo(parent);
            }
            else
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = ownTransform.parent;
                return active && ((object)p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            EngineLoop.ChangeHierarchy(this, delegate { active = value; });
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name + " to " + name);
                return null;
            }
            Component c = EngineLoop.Construct(componentType, this);
            components.Add(c);
            if (isPlaceholder)
            {
                Placeholders.FillFields(c);
            }
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        // On a placeholder a missing component is added, as the scene would have had it.
        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // Unity's GetComponent only looks for a component and returns null when the object has
            // none of that type. Here, a placeholder instead gets the component created through
            // AddComponent, provided Placeholders.CanAdd allows it.
            if ((object)c == null && isPlaceholder && !destroyed && Placeholders.CanAdd(type))
            {
                c = AddComponent(type);
            }
            return c;
        }

        internal Component FindComponent(Type type)
        {
            if (type.IsInstanceOfType(ownTransform))
            {
                return ownTransform;
            }
            for (int i = 0; i < components.Count; i++)
            {
                if (!components[i].destroyed && type.IsInstanceOfType(components[i]))
                {
                    return components[i];
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, true, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive, false);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            if (ownTransform is T)
            {
                list.Add((T)(object)ownTransform);
            }
            for (int i = 0; i < components.Count; i++)
            {
                if (!components[i].destroyed && components[i] is T)
                {
                    list.Add((T)(object)components[i]);
                }
            }
            if (selfOnly)
            {
                return;
            }
            for (int i = 0; i < ownTransform.childCount; i++)
            {
                ownTransform.GetChild(i).gameObject.Collect(list, includeInactive, false);
            }
        }

        // "/A/B" from the root, "A/B" anywhere; missing objects along the path become placeholders.
        public static GameObject Find(string name)
        {
            // Unity's GameObject.Find returns null when no active object matches, but this stub
            // passes every lookup to Placeholders.FindPath.
            return Placeholders.FindPath(name);
        }
    }
}
