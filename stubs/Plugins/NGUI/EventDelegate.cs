// Stand-in for NGUI's EventDelegate: a callback kept in a list (UIButton.onClick, UITweener.onFinished,
// UIPopupList.onChange) and run with Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool isValid { get { return mCallback != null; } }

    public bool Execute()
    {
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

    // Adds the callback unless the same callback is already in the list.
    static public EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate old in list)
            if (old != null && old.mCallback == callback) return old;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
