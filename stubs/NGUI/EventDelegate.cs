// Stand-in for NGUI's EventDelegate: a callback kept in a list (a C# delegate, or a method named on a script), run when a control fires.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate()
    {
    }

    EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Calls the method of that name (of any access, with no parameters) on target.</summary>
    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
    }

    bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    void Execute()
    {
        if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            for (Type t = mTarget.GetType(); t != null && mCallback == null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
                }
            }
            if (mCallback == null)
            {
                Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
                return;
            }
        }
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>Adds callback to the list unless it is there already.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.mCallback == callback)
            {
                return;
            }
        }
        list.Add(new EventDelegate(callback));
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null)
        {
            return false;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.isValid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Runs each callback of the list, in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null && del.isValid)
            {
                del.Execute();
            }
        }
    }
}
