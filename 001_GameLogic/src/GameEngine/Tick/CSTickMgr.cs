/*
 * A timing wheel of 64 slots that advances one slot per OnTick. Each slot groups ticks by ring,
 * the number of full wheel turns after which they are due. The base step m_uInterval is
 * Time.fixedDeltaTime in milliseconds, read in Reset. RegisterTick rounds a delay up to whole
 * steps and stores the overshoot as loan. OnTick fires the current slot's list for the current
 * ring, reschedules each tick that is still live, and then moves to the next slot. A tick shorter
 * than one step fires several times within a single step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine.Tick
{
    public class CSTickMgr
    {
        private const int SLOT_SIZE = 64;               //每套槽的存储的个数
        private CSTickSlot[] m_arrTickSlot;             //槽

        private int m_uCurRing;                         //当前炮数
        private int m_uCurPos;                          //当前槽的位置

        private int m_uInterval;                        //逻辑帧间隔时间

        public CSTickMgr()
        {
            Reset();
        }

        public void Reset()
        {
            m_arrTickSlot = new CSTickSlot[SLOT_SIZE];
            for (int i = 0; i < m_arrTickSlot.Length; ++i)
            {
                m_arrTickSlot[i] = new CSTickSlot();
            }

            // For example, a fixedDeltaTime of 0.02 gives 20. RegisterTick divides by this value,
            // so it must be at least 1.
            m_uInterval = Mathf.RoundToInt((Time.fixedDeltaTime) * 1000);

            m_uCurRing = 0;
            m_uCurPos = 0;
        }

        /// <summary>
        /// Worked example with step 20, current position 10 and current ring 2. A 50 ms delay needs
        /// 2 steps plus 10 ms, rounded up to 3, so loan is 10, slot is 13 and ring is 2. A 1300 ms
        /// delay is exactly 65 steps, so slot is 75 % 64 = 11 and ring is 75 / 64 + 2 = 3. A delay
        /// under one step goes into the current slot, which fires on the next OnTick.
        /// </summary>
        public CSTick RegisterTick(TickDelegate func, int uTickInterval)//单位：毫秒
        {
            CSTick tickImp = CSTick.CreateTickTmp(func, uTickInterval);

            int uPosInter = uTickInterval / m_uInterval;          //时间对应的轮辐递增的数量
            if (uPosInter == 0)
            {
                tickImp.loan = 0;
                tickImp.slotPos = m_uCurPos;
                tickImp.ring = m_uCurRing;
            }
            else
            {
                // Loan is how much earlier than the rounded-up slot the tick was actually due; the
                // next interval is shortened by that amount.
                int uRightTime = uTickInterval - m_uInterval * uPosInter;
                if (uRightTime > 0)
                {
                    uPosInter += 1;
                    tickImp.loan = m_uInterval - uRightTime;
                }
                else
                {
                    tickImp.loan = 0;
                }
                tickImp.slotPos = (uPosInter + m_uCurPos) % SLOT_SIZE;          //计算槽的位置
                tickImp.ring = (uPosInter + m_uCurPos) / SLOT_SIZE + m_uCurRing;//计算炮数
            }
            //放到 槽 里面
            m_arrTickSlot[tickImp.slotPos].AddTick(tickImp);
            return tickImp;
        }

        public void UnRegisterTick(CSTick tick)
        {
            if (tick != null)
            {
                m_arrTickSlot[tick.slotPos].DelTick(tick);
            }
        }

        public void OnTick()
        {
            // Only the list whose ring matches the current ring fires; lists in the same slot for
            // later rings wait for later turns.
            CSTickList tickList = m_arrTickSlot[m_uCurPos].GetTickList(m_uCurRing);     //拿到当前槽 的 对应炮数 的轮辐
            if (tickList != null)
            {
                foreach (CSTick tickImp in tickList)
                {
                    int uNextPos = 0;           //槽位置
                    int uInterVal = tickImp.interval;

                    // Example with interval 8, step 20 and loan 0: the tick fires at 0, 8 and 16,
                    // and the timer reaches 24. That leaves loan 4, and the tick moves to the next
                    // slot. An interval of 0 advances by one full step, so it fires once per step.
                    // If a callback returns false, the loop breaks, and the continue below skips
                    // rescheduling.
                    if (uInterVal < m_uInterval)
                    {
                        int uTimer = tickImp.loan;
                        while (uTimer < m_uInterval)
                        {
                            if (!tickImp.OnTick())
                            {
                                break;
                            }
                            uTimer += uInterVal > 0 ? uInterVal : m_uInterval;
                        }
                        if (uTimer < m_uInterval)
                        {
                            continue;
                        }
                        tickImp.loan = uTimer - m_uInterval;
                        uNextPos = tickImp.slotPos + 1;
                    }
                    else
                    {
                        if (!tickImp.OnTick())
                        {
                            continue;
                        }
                        // Example with interval 50, loan 10 and step 20: the next delay is 40,
                        // which is exactly 2 steps, so loan becomes 0.
                        int uNextInter = tickImp.interval - tickImp.loan;     //下一个触发周期数 = 总 - 仅剩的量
                        int uPosInter = uNextInter / m_uInterval;             //作为轮辐移动单位

                        int uRightTime = uNextInter - m_uInterval * uPosInter;
                        if (uRightTime > 0)
                        {
                            uPosInter += 1;
                            tickImp.loan = m_uInterval - uRightTime;
                        }
                        else
                        {
                            tickImp.loan = 0;
                        }

                        uNextPos = m_uCurPos + uPosInter;       //计算下一个触发位置
                    }


                    //没有被销毁，并且调用了addtick表示还要继续执行
                    if (!tickImp.invalid && !tickImp.isNewTick)
                    {
                        // The ring is counted from the current ring. A tick that lands exactly 64
                        // steps ahead reuses this slot under a higher ring, so it goes into a
                        // different list from the one being iterated.
                        tickImp.slotPos = uNextPos % SLOT_SIZE;
                        tickImp.ring = uNextPos / SLOT_SIZE + m_uCurRing;//计算炮数
                        m_arrTickSlot[tickImp.slotPos].AddTick(tickImp);
                    }
                }

                // The list just processed is removed and recycled; rescheduled ticks already sit
                // in other lists.
                m_arrTickSlot[m_uCurPos].ClearTickList(tickList);
            }

            // Wrapping from the last slot back to the first starts the next ring.
            if (m_uCurPos + 1 == SLOT_SIZE)
            {
                m_uCurPos = 0;          //轮回到第一个轮辐
                ++m_uCurRing;           //炮数加一
            }
            else
            {
                ++m_uCurPos;            //当前槽移动
            }
        }
    }

    /// <summary>
    /// Holds one CSTickList per ring, searched linearly by ring number.
    /// </summary>
    class CSTickSlot
    {
        private List<CSTickList> m_lstTickList = new List<CSTickList>();

        public void AddTick(CSTick tickImp)
        {
            CSTickList tickList = GetTickList(tickImp.ring);            //获取该层 指定炮数 的数据
            if (tickList == null)
            {
                tickList = CSTickList.CreateTickList(tickImp.ring);
                m_lstTickList.Add(tickList);
            }
            tickList.AddTick(tickImp);          //放到该轮辐进行管理
        }

        /// <summary>
        /// Looks up the tick by its current ring. A list left empty is removed and recycled at
        /// once.
        /// </summary>
        public void DelTick(CSTick tickImp)
        {
            CSTickList tickList = GetTickList(tickImp.ring);
            if (tickList == null)
            {
                return;
            }
            tickList.DelTick(tickImp);
            if (tickList.tickCount == 0)
            {
                ClearTickList(tickList);
            }
        }

        public CSTickList GetTickList(int uRing)
        {
            for (int i = 0; i < m_lstTickList.Count; ++i)
            {
                if (m_lstTickList[i].ring == uRing)
                {
                    return m_lstTickList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A list is recycled only when it was actually removed from this slot, so it cannot enter
        /// the cache twice.
        /// </summary>
        public void ClearTickList(CSTickList tickList)
        {
            if (m_lstTickList.Remove(tickList))
            {
                tickList.OnDestroy();
            }
        }
    }
}
