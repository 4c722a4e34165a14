// Stand-in for the scene that is not shipped (headless engine stand-in, see README): objects found by path are made up as blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 4;
        static readonly List<Type> filling = new List<Type>();

        // GameObject.Find: "/A/B" from the root, "A/B" from any object named A. As in Unity the first object
        // must be active and the rest of a path is looked up like Transform.Find (inactive children too).
        internal static GameObject FindPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject current = null;
            bool exists = false;
            foreach (GameObject root in EngineLoop.roots)
            {
                exists |= root.name == parts[0] && !root.destroyed;
                if ((object)current == null && !root.destroyed && root.name == parts[0] && root.activeSelf)
                {
                    current = root;
                }
            }
            if ((object)current == null && !path.StartsWith("/"))
            {
                foreach (GameObject root in EngineLoop.roots)
                {
                    current = (object)current == null ? Search(root, parts[0], false) : current;
                    exists |= (object)Search(root, parts[0], true) != null;
                }
            }
            if ((object)current == null)
            {
                if (exists)
                {
                    return null;
                }
                current = new GameObject(parts[0], null, true);
            }
            for (int i = 1; i < parts.Length; i++)
            {
                Transform next = current.transform.FindChild(parts[i]);
                current = (object)next != null ? next.gameObject : new GameObject(parts[i], current.transform, true);
            }
            return current;
        }

        static GameObject Search(GameObject go, string objectName, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelf))
            {
                return null;
            }
            if (go.name == objectName)
            {
                return go;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject found = Search(go.transform.GetChild(i).gameObject, objectName, includeInactive);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform) && !type.ContainsGenericParameters;
        }

        // Fills the unassigned scene references of a component added to a placeholder: GameObject and
        // Component fields get a placeholder child named after the field, AnimationCurve fields a linear curve.
        internal static void FillFields(Component c)
        {
            Type type = c.GetType();
            if (filling.Count >= MaxDepth || IsFilling(type))
            {
                return;
            }
            filling.Add(type);
            try
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    if (f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(AnimationCurve))
                    {
                        f.SetValue(c, AnimationCurve.Linear(0f, 0f, 1f, 1f));
                    }
                    else if (ft == typeof(GameObject))
                    {
                        f.SetValue(c, c.transform.Find(f.Name).gameObject);
                    }
                    else if ((CanAdd(ft) && !IsFilling(ft)) || ft == typeof(Transform))
                    {
                        f.SetValue(c, c.transform.Find(f.Name).gameObject.GetComponent(ft));
                    }
                }
            }
            finally
            {
                filling.Remove(type);
            }
        }

        // Not inside itself: no field is filled with a type (or a relative of it) that is being filled.
        static bool IsFilling(Type type)
        {
            foreach (Type t in filling)
            {
                if (type.IsAssignableFrom(t) || t.IsAssignableFrom(type))
                {
                    return true;
                }
            }
            return false;
        }

        // Fields Unity would serialize: public or [SerializeField], not static, not [NonSerialized], declared below the engine's base classes.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(System.Collections.IDictionary).IsAssignableFrom(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            return list;
        }
    }
}
