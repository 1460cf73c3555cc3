using System.Collections.Generic;
using UnityEngine;
using GameEngine.Tick;

/// <summary>
/// Frame driver of the tick wheels: each fixed step moves the global wheel (RegisterTick) and
/// every wheel added with RegisterTickMgr on by one slot. Intervals are in milliseconds.
/// </summary>
public class SCR_TickMgr : MonoBehaviour
{
    static CSTickMgr ms_tickMgr;
    static List<CSTickMgr> ms_lstTickMgr = new List<CSTickMgr>();

    static CSTickMgr f_tickMgr
    {
        get
        {
            if (ms_tickMgr == null)
                ms_tickMgr = new CSTickMgr();
            return ms_tickMgr;
        }
    }

    public static CSTick RegisterTick(TickDelegate func, int uTickInterval)
    {
        return f_tickMgr.RegisterTick(func, uTickInterval);
    }

    public static void UnRegisterTick(CSTick tick)
    {
        f_tickMgr.UnRegisterTick(tick);
    }

    public static void RegisterTickMgr(CSTickMgr tickMgr)
    {
        if (!ms_lstTickMgr.Contains(tickMgr))
            ms_lstTickMgr.Add(tickMgr);
    }

    public static void RemoveTickMgr(CSTickMgr tickMgr)
    {
        ms_lstTickMgr.Remove(tickMgr);
    }

    void FixedUpdate()
    {
        f_tickMgr.OnTick();
        for (int i = 0; i < ms_lstTickMgr.Count; ++i)
        {
            ms_lstTickMgr[i].OnTick();
        }
    }
}
