/*
 * MP pool that can draw on other pools added as sharers. CheckEnough adds its own MP and then each
 * sharer's MP in order until the total is reached, and UseMp spends in the same order. Sharing is
 * one-way: adding B to A lets A spend B's MP, but not the reverse.
 */
using System.Collections.Generic;

namespace GameLogic.ConcretEntity.Building.Fort
{
    class CSFortMPCategories
    {
        private List<CSFortMPCategories> m_enjoyObserves;           // 共享当前的Mp池子
        private float m_fCurMp;                                     // 当前MP数量

        public CSFortMPCategories(float fMp =0)
        {
            m_fCurMp = fMp;
            m_enjoyObserves = new List<CSFortMPCategories>();
        }

        /// <summary>
        /// 添加mp
        /// </summary>
        /// <param name="fAdd"></param>
        public void AddMp(float fAdd)
        {
            // There is no cap, and a negative amount lowers the pool.
            m_fCurMp += fAdd;
        }

        /// <summary>
        /// 判断当前mp是否足够
        /// </summary>
        /// <param name="fMp"></param>
        /// <returns></returns>
        public bool CheckEnough(float fMp)
        {
            if( m_fCurMp - fMp >= 0 )
            {
                return true;
            }

            if (m_enjoyObserves.Count <= 0)
            {
                return false;
            }

            // For example, with own 3 and sharers holding 4 and 5, a need of 6 succeeds after the
            // first sharer (3 + 4 = 7).
            float fTempMp = m_fCurMp;
            for( int i = 0; i < m_enjoyObserves.Count; ++i)
            {
                fTempMp += m_enjoyObserves[i].f_fMp;
                if (fTempMp >= fMp)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 使用mp
        /// </summary>
        /// <param name="fMp"></param>
        public void UseMp(float fMp)
        {
            // Call CheckEnough first: if the combined MP is short, this drains its own pool and
            // every sharer without reporting it.
            if (m_fCurMp - fMp >= 0)
            {
                m_fCurMp -= fMp;
                return;
            }

            // Without sharers, a shortfall takes nothing.
            if (m_enjoyObserves.Count <= 0)
            {
                return;
            }

            // With own 3 and sharers [4, 5], using 6 zeroes its own pool and takes 3 from the
            // first sharer, leaving 1; using 10 empties the first sharer and takes 3 from the
            // second.
            float fNeedMp = fMp - m_fCurMp;
            m_fCurMp = 0;
            for (int i = 0; i < m_enjoyObserves.Count; ++i)
            {
                if( m_enjoyObserves[i].f_fMp - fNeedMp >= 0 )
                {
                    m_enjoyObserves[i].UseMp(fNeedMp);
                    return;
                }
                fNeedMp -= m_enjoyObserves[i].f_fMp;
                m_enjoyObserves[i].UseMp(m_enjoyObserves[i].f_fMp);
            }
        }

        /// <summary>
        /// 添加共享MP池子
        /// </summary>
        /// <param name="cateMP"></param>
        public void AddEnjoyCategories(CSFortMPCategories cateMP)
        {
            // A pool is never added as its own sharer.
            if( cateMP == this )
            {
                return;
            }
            m_enjoyObserves.Add(cateMP);
        }

        /// <summary>
        /// 删除共享池子
        /// </summary>
        /// <param name="cateMP"></param>
        public void DelEnjoyCategories(CSFortMPCategories cateMP)
        {
            // Removes the first matching entry; an absent pool is a no-op.
            m_enjoyObserves.Remove(cateMP);
        }

        public float f_fMp
        {
            get
            {
                return m_fCurMp;
            }
        }
    }
}
