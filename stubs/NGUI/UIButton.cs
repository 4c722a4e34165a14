// Stand-in for NGUI's UIButton, EventDelegate and UICamera (headless: a click is a call, see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public string normalSprite;

    public bool isEnabled { get; set; } = true;

    // NGUI's click message: runs the onClick delegates while the button is enabled.
    public void OnClick()
    {
        if (enabled && isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// A method of a script, called by name (private too) with its parameters' values.
public class EventDelegate
{
    public class Parameter
    {
        public object value;

        public Parameter()
        {
        }

        public Parameter(object value)
        {
            this.value = value;
        }
    }

    public MonoBehaviour target;
    public string methodName;
    Parameter[] mParameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    // One slot per argument of the method.
    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                MethodInfo method = target != null ? FindMethod(target.GetType(), methodName) : null;
                mParameters = new Parameter[method != null ? method.GetParameters().Length : 0];
                for (int i = 0; i < mParameters.Length; i++)
                {
                    mParameters[i] = new Parameter();
                }
            }
            return mParameters;
        }
    }

    public bool Execute()
    {
        MethodInfo method = target != null ? FindMethod(target.GetType(), methodName) : null;
        if (method == null)
        {
            return false;
        }

        object[] args = new object[method.GetParameters().Length];
        for (int i = 0; i < args.Length; i++)
        {
            args[i] = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
        }
        Invoke(method, target, args);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }

    // Adds the delegate unless the list already calls the same method on the same target.
    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].target == del.target && list[i].methodName == del.methodName)
            {
                return;
            }
        }
        list.Add(del);
    }

    internal static MethodInfo FindMethod(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name)
                {
                    return method;
                }
            }
        }
        return null;
    }

    // Calls the method and lets its own exception through, not the reflection wrapper.
    internal static void Invoke(MethodInfo method, object target, object[] args)
    {
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}

public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;
}
