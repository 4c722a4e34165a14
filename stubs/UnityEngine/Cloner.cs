// Stand-in for Unity's Instantiate (headless engine stand-in, see README): clones an object with its hierarchy into the live scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceComponent != null)
            {
                sourceGo = sourceComponent.gameObject;
            }
            if ((object)sourceGo == null)
            {
                // Plain assets (an AudioClip...): a copy of the object.
                Object copy = (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                // MemberwiseClone is shallow, so arrays and other reference fields of this copy
                // are the original's own objects; Unity's Instantiate gives a copied asset its own
                // copy of its serialized data.
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject clone = CopyTree(sourceGo, null, map, sources);
            clone.name = sourceGo.name + "(Clone)";
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            else
            {
                clone.transform.position = sourceGo.transform.position;
                clone.transform.rotation = sourceGo.transform.rotation;
            }
            foreach (Component c in sources)
            {
                CopyFields(c, (Component)map[c], map);
            }
            // The clones join the live scene: Awake and OnEnable where active.
            foreach (Component c in sources)
            {
                EngineLoop.ComponentAdded((Component)map[c]);
            }
            return (object)sourceComponent != null ? map[sourceComponent] : clone;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(source.name, parent, source.isPlaceholder);
            go.isAsset = false;
            go.layer = source.layer;
            if (!source.activeSelf)
            {
                go.SetActive(false);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component copy = EngineLoop.Construct(c.GetType(), go);
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    ((Behaviour)copy).enabledSelf = b.enabledSelf;
                }
                go.components.Add(copy);
                map[c] = copy;
                sources.Add(c);
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CopyTree(source.transform.GetChild(i).gameObject, go.transform, map, sources);
            }
            return go;
        }

        // Serialized fields are copied; references into the cloned hierarchy point at the clone's objects.
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            // Built-in engine components keep all their state; scripts their serialized fields.
            if (source.GetType().Namespace == "UnityEngine")
            {
                for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(target, f.GetValue(source));
                    }
                }
                return;
            }
            foreach (FieldInfo f in Placeholders.SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, comes back
            // unchanged and is shared by the original and the clone; Unity's Instantiate gives the
            // clone its own copy.
            return value;
        }
    }
}
