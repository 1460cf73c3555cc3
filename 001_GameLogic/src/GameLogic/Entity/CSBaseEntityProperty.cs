/*
 * Holds an entity's view range and remembers its value before the latest change, so both the
 * current and the previous range can be read.
 */
using UnityEngine;
namespace GameLogic.Entity
{
    /// <summary>
    /// 场景角色属性类
    /// </summary>
    internal abstract class CSBaseEntityProperty
    {

        /// <summary>
        /// 前一个视距
        /// </summary>
        private int m_uLastViewRange = 1;

        private CSBaseEntity m_battler;
        /// <summary>
        /// 视距
        /// </summary>
        protected int m_uViewRange = 1;

        public CSBaseEntityProperty(CSBaseEntity battler)
        {
            this.m_battler = battler;
        }

        public void ChangeViewRange(int uAddViewRange)
        {
            // The previous value is saved before adding, and the result is clamped to at least 0.
            // For example, a range of 1 changed by -3 leaves the last value at 1 and the current
            // value at 0.
            m_uLastViewRange = m_uViewRange;
            m_uViewRange += uAddViewRange;

            m_uViewRange = Mathf.Max(m_uViewRange, 0);
        }
        /// <summary>
        /// 视距
        /// </summary>
        public int f_uViewRange
        {
            get { return m_uViewRange; }
        }

        public int f_uLastViewRange
        {
            get { return m_uLastViewRange; }
        }
    }
}
