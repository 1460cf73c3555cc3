/*
 * Holds a lazily created shared settings object whose one method snaps a 0..1 value to one of
 * several evenly spaced points, rounding down or up.
 */
using UnityEngine;
using GameEngine.IO;

namespace GameLogic.Settings
{
    class CSSystemSetting
    {
        #region 属性

        public static CSSystemSetting m_instance;
        public static CSSystemSetting f_instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CSSystemSetting();
                }

                return m_instance;
            }
        }
        #endregion//属性

        #region 属性修改


        /// <summary>
        /// Point i lies at i/(uAllPart-1); the left case takes the highest point not above
        /// fCurValue, the other the lowest point not below it. For example, with uAllPart 5 the
        /// points are 0, 0.25, 0.5, 0.75 and 1, so 0.6 gives 2 going left and 3 otherwise.
        /// </summary>
        public int GetTargetPart(float fCurValue, bool bIsLeft, int uAllPart)
        {
            int uPartIndex = 0;
            if (bIsLeft)
            {
                for (int index = uAllPart - 1; index >= 0; index--)
                {
                    float fTarget = 1.0f / (uAllPart - 1) * index;
                    if (fCurValue >= fTarget)
                    {
                        uPartIndex = index;
                        break;
                    }
                }
            }
            else
            {
                for (int index = 0; index < uAllPart; index++)
                {
                    float fTarget = 1.0f / (uAllPart - 1) * index;
                    if (fTarget >= fCurValue)
                    {
                        uPartIndex = index;
                        break;
                    }
                }
            }

            // Stays 0 when no point matches, such as a value above 1 in the right-hand search.
            return uPartIndex;
        }
        #endregion
    }
}
