// Stand-in for Unity's Resources (headless engine stand-in, see README): no assets are shipped, so every load is a cached blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys the cache by type name and path, returning a cached asset until it is destroyed;
    /// GameObject, Object and component requests share one prefab per path, taken off the scene
    /// roots and flagged as an asset, and Clear flags every cached asset destroyed.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A prefab is a placeholder GameObject kept out of the live scene; other assets are empty ones of the asked type.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset) && !Object.IsNull(asset))
            {
                return asset;
            }
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = LoadPrefab(path, assetName);
                asset = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(systemTypeInstance);
            }
            else if (typeof(Object).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = assetName;
            }
            cache[key] = asset;
            return asset;
        }

        static GameObject LoadPrefab(string path, string assetName)
        {
            Object cached;
            string key = "prefab:" + path;
            if (cache.TryGetValue(key, out cached) && !Object.IsNull(cached))
            {
                return (GameObject)cached;
            }
            GameObject prefab = new GameObject(assetName, null, true);
            EngineLoop.roots.Remove(prefab);
            prefab.isAsset = true;
            cache[key] = prefab;
            return prefab;
        }

        internal static void Clear()
        {
            foreach (Object asset in cache.Values)
            {
                if ((object)asset != null)
                {
                    asset.destroyed = true;
                }
            }
            cache.Clear();
        }
    }
}
