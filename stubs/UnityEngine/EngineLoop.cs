// Stand-in for Unity's player loop (headless engine stand-in, see README): the host and the tests advance frames with Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static bool quitRequested;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> liveComponents = new List<Component>();  // creation order
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static GameObject constructingOwner;

        // One frame: Start, Update, coroutines, Invokes, then the Destroys of the frame.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            int count = liveComponents.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = liveComponents[i] as MonoBehaviour;
                if ((object)mb != null && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = liveComponents[i] as MonoBehaviour;
                if ((object)mb != null && mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, "Update");
                }
            }
            // There is no LateUpdate or FixedUpdate pass, unlike Unity, so these methods on a
            // script are never called here.
            Coroutines.Run();
            Invokes.Run();
            RunDestroys();
            liveComponents.RemoveAll(c => c.destroyed);
            Input.EndFrame();
        }

        // The player leaves: OnApplicationQuit to every active script, then PlayerPrefs are written, as Unity does.
        public static void Quit()
        {
            foreach (Component c in liveComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, "OnApplicationQuit");
                }
            }
            // Unlike Unity, quitting destroys nothing here. No OnDisable or OnDestroy follows
            // OnApplicationQuit.
            PlayerPrefs.Save();
        }

        // Clears the whole scene and the engine state (not PlayerPrefs).
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
            foreach (Component c in liveComponents)
            {
                c.destroyed = true;
            }
            liveComponents.Clear();
            pendingDestroys.Clear();
            Resources.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            Input.Clear();
            Advertisements.Advertisement.Clear();
            quitRequested = false;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.transform.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                MarkDestroyed(go.transform.GetChild(i).gameObject);
            }
        }

        internal static Component Construct(Type type, GameObject owner)
        {
            constructingOwner = owner;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                constructingOwner = null;
            }
        }

        // Awake and OnEnable on AddComponent, when the object is live and active.
        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset)
            {
                return;
            }
            liveComponents.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && c.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabledSelf && !mb.destroyed)
            {
                Messages.Send(mb, "OnEnable");
            }
        }

        // Runs a change of activity or parent and sends OnEnable/OnDisable where activeInHierarchy changed.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            List<bool> wasActive = new List<bool>();
            CollectBehaviours(root, list, wasActive);
            change();
            for (int i = 0; i < list.Count; i++)
            {
                MonoBehaviour mb = list[i];
                bool now = !mb.destroyed && mb.gameObject.activeInHierarchy;
                if (now == wasActive[i])
                {
                    continue;
                }
                if (now)
                {
                    Activate(mb);
                }
                else
                {
                    if (mb.awoken && mb.enabledSelf)
                    {
                        Messages.Send(mb, "OnDisable");
                    }
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
            }
        }

        static void CollectBehaviours(GameObject go, List<MonoBehaviour> list, List<bool> wasActive)
        {
            if (go.isAsset)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.destroyed)
                {
                    list.Add(mb);
                    wasActive.Add(active);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CollectBehaviours(go.transform.GetChild(i).gameObject, list, wasActive);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if ((object)mb == null || !mb.awoken || mb.destroyed || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            Messages.Send(mb, b.enabledSelf ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            // OnDestroy may destroy more objects: repeat until nothing due is left.
            bool found = true;
            while (found)
            {
                found = false;
                for (int i = 0; i < pendingDestroys.Count; i++)
                {
                    if (pendingDestroys[i].Value <= Time.time)
                    {
                        Object obj = pendingDestroys[i].Key;
                        pendingDestroys.RemoveAt(i);
                        DestroyNow(obj);
                        found = true;
                        break;
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyTree(go);
                go.transform.Detach();
                return;
            }
            Component c = obj as Component;
            if ((object)c == null)
            {
                obj.destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the Transform of " + c.name + " is not allowed; destroy the GameObject instead.");
                return;
            }
            DestroyComponent(c);
            c.gameObject.components.Remove(c);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            go.transform.destroyed = true;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                DestroyTree(go.transform.GetChild(i).gameObject);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && mb.awoken && !c.gameObject.isAsset)
            {
                if (mb.enabledSelf && c.gameObject.activeInHierarchy)
                {
                    Messages.Send(mb, "OnDisable");
                }
                Messages.Send(mb, "OnDestroy");
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            c.destroyed = true;
        }
    }
}
