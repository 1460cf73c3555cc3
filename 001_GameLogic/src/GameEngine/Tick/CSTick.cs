/*
 * CSTick holds one timer callback, its interval and the ring, slot and loan fields that CSTickMgr
 * fills in to place it on its wheel. CSTickList is the group of ticks in one slot that share one
 * ring number. Both types recycle instances through per-thread queues: OnDestroy marks an instance
 * and enqueues it, and CreateTickTmp or CreateTickList dequeues one and resets it. A recycled tick
 * is marked invalid, so a list still iterating it skips its callback.
 */
using System.Collections;
using System.Collections.Generic;

namespace GameEngine.Tick
{
    public delegate void TickDelegate();

    public class CSTick
    {
        /// <summary>
        /// Marked ThreadStatic, so each thread recycles through its own queue.
        /// </summary>
        [System.ThreadStatic] private static Queue<CSTick> ms_lstTickCache = new Queue<CSTick>();

        private TickDelegate m_tickFunc;

        private int m_uInterval;        //间隔时间（单位：毫秒）
        private int m_uRing;            //循环次数
        private int m_uSlotPos;         //槽临时存储
        private int m_uLoan;           //在一个轮辐里面，用于仅剩的量不足一个轮辐时缓存数据

        private bool m_bInvalid;       //无效标记
        /// <summary>
        /// This stays true until the first OnTick. If a tick is destroyed and reissued by
        /// CreateTickTmp during its own callback, it reads as new again, so the manager does not
        /// insert it a second time.
        /// </summary>
        private bool m_bNewTick;        //是否为新Tick

        private CSTick(TickDelegate func, int uInterval)
        {
            Reset(func, uInterval);
        }

        /// <summary>
        /// Ring, slot and loan are not reset here; RegisterTick assigns them before the tick is
        /// stored.
        /// </summary>
        void Reset(TickDelegate func, int uInterval)
        {
            m_tickFunc = func;
            m_uInterval = uInterval;
            m_bInvalid = false;
            m_bNewTick = true;
        }

        public static CSTick CreateTickTmp(TickDelegate func, int uInterval)
        {
            if (ms_lstTickCache.Count == 0)
            {
                return new CSTick(func, uInterval);
            }
            CSTick fe = ms_lstTickCache.Dequeue();
            fe.Reset(func, uInterval);
            return fe;
        }

        /// <summary>
        /// An invalid tick returns false without calling its function; the manager then stops
        /// rescheduling it.
        /// </summary>
        public bool OnTick()
        {
            m_bNewTick = false;
            if (m_bInvalid)
            {
                return false;
            }

            m_tickFunc();
            return true;
        }

        public int interval
        {
            get { return m_uInterval; }
        }

        public int ring
        {
            get { return m_uRing; }
            set { m_uRing = value; }
        }

        public int slotPos
        {
            get { return m_uSlotPos; }
            set { m_uSlotPos = value; }
        }

        public int loan
        {
            get { return m_uLoan; }
            set { m_uLoan = value; }
        }

        public bool invalid
        {
            get { return m_bInvalid; }
        }

        public bool isNewTick
        {
            get { return m_bNewTick; }
        }

        /// <summary>
        /// After this call the instance can be handed out again by CreateTickTmp, so a holder must
        /// drop its reference.
        /// </summary>
        public void OnDestroy()
        {
            m_bInvalid = true;
            m_tickFunc = null;
            ms_lstTickCache.Enqueue(this);
        }
    }

    /// <summary>
    /// Iterating a list yields its CSTick entries through the linked list's enumerator.
    /// </summary>
    class CSTickList : IEnumerable
    {
        [System.ThreadStatic]
        private static Queue<CSTickList> ms_lstTickListCache = new Queue<CSTickList>();

        private int m_uRing;                           //循环次数

        //轮辐里面的Tick列表
        private List.CSLinkedList<CSTick> m_lstTickImp = new List.CSLinkedList<CSTick>();

        private CSTickList(int uRing)
        {
            Reset(uRing);
        }

        void Reset(int uRing)
        {
            m_uRing = uRing;
        }

        public static CSTickList CreateTickList(int uRing)
        {
            if (ms_lstTickListCache.Count == 0)
            {
                return new CSTickList(uRing);
            }

            CSTickList tickList = ms_lstTickListCache.Dequeue();
            tickList.Reset(uRing);
            return tickList;
        }

        public void AddTick(CSTick tickImp)
        {
            m_lstTickImp.Add(tickImp);
        }

        /// <summary>
        /// Removing a tick also destroys it, which sends it back to the tick cache.
        /// </summary>
        public void DelTick(CSTick tickImp)
        {
            m_lstTickImp.Remove(tickImp);
            tickImp.OnDestroy();
        }

        public IEnumerator GetEnumerator()
        {
            return m_lstTickImp.GetEnumerator();
        }

        //////////////////////////////
        // 属性

        public int tickCount
        {
            get { return m_lstTickImp.Count; }
        }

        public int ring
        {
            get { return m_uRing; }
        }

        /// <summary>
        /// The ring value is kept until Reset assigns a new one on reuse.
        /// </summary>
        public void OnDestroy()
        {
            m_lstTickImp.Clear();
            ms_lstTickListCache.Enqueue(this);
        }
    }
}
