// Stand-in for Unity's message dispatch (headless engine stand-in, see README): methods found by name, private and inherited ones too.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The most derived method of that name without parameters (or with one, when withArgument).
        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            Dictionary<string, MethodInfo> methods;
            if (!cache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                cache[type] = methods;
            }
            string key = withArgument ? name + "/1" : name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && (n == 0 || (withArgument && n == 1)))
                    {
                        found = m;
                        if (n == (withArgument ? 1 : 0))
                        {
                            break;
                        }
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        // Sends a message if the script has it; exceptions are logged and the loop goes on.
        internal static object Send(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            if (m == null)
            {
                return null;
            }
            object result = Invoke(target, m, null);
            if (name == "Start" && result is System.Collections.IEnumerator)
            {
                target.StartCoroutine((System.Collections.IEnumerator)result);
            }
            return result;
        }

        // StartCoroutine(string) and Invoke(string): a missing method is reported as Unity does.
        internal static object Call(MonoBehaviour target, string name, object argument, bool withArgument)
        {
            MethodInfo m = Find(target.GetType(), name, withArgument);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist.");
                return null;
            }
            return Invoke(target, m, m.GetParameters().Length == 1 ? new object[] { argument } : null);
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
