// Stand-in for NGUI's EventDelegate: a callback kept in a list (UIButton.onClick, UITweener.onFinished,
// UIPopupList.onChange) and run with Execute. As in NGUI, it keeps (serialized) its target MonoBehaviour and
// method name, so a view can set one (`path:Component.Method`) and Instantiate copies it aimed at the copy.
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
    public bool oneShot = false;
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call)
    {
        mCallback = call;
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        mMethodName = mTarget != null ? call.Method.Name : null;
    }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    public bool Execute()
    {
        if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
            mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mTarget.GetType().GetMethod(mMethodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null));
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    // Runs each delegate of the list; a one-shot delegate leaves the list after running.
    static public void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    static public bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    static public EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    // Adds the callback unless the same callback (or the same target and method) is already in the list.
    static public EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate old in list)
            if (old != null && (old.mCallback == callback || (callback != null && old.mTarget != null
                && (object)old.mTarget == callback.Target && old.mMethodName == callback.Method.Name))) return old;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
