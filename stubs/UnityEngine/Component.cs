// Stand-in for Unity's Component, Behaviour and MonoBehaviour (headless engine stand-in, see README).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        readonly GameObject owner;

        public Component()
        {
            // AddComponent sets the owner before the script's constructor runs.
            owner = EngineLoop.constructingOwner;
            EngineLoop.constructingOwner = null;
        }

        /// <summary>
        /// Neither getter checks for destruction. A destroyed component still returns its owner and
        /// that owner's transform here, where Unity throws a MissingReferenceException.
        /// </summary>
        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf != value)
                {
                    enabledSelf = value;
                    EngineLoop.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledSelf && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Call(this, methodName, value, true) as IEnumerator;
            return routine == null ? null : Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine, null, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, null, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, null, null, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return Invokes.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Invokes.IsInvoking(this, methodName);
        }
    }
}
