/*
 * Holds the prompt objects in creation order so that their UIPanel depths stack with the newest on
 * top. The list is created on the first AddTo call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.InitData
{
    // 游戏提示UI统一管理
    public class CSShowWaveLabelMgr
    {
        private static List<GameObject> m_lstWaveObj = null;

        public static void AddTo(GameObject obj)
        {
            if (m_lstWaveObj == null)
            {
                m_lstWaveObj = new List<GameObject>();
            }

            m_lstWaveObj.Add(obj);
        }

        public static void RemoveTo(GameObject obj)
        {
            if (m_lstWaveObj == null)
                return;

            m_lstWaveObj.Remove(obj);
        }

        public static void ReSetDepth()
        {
            // 重置深度
            for (int i = 0; i < m_lstWaveObj.Count; i++)
            {
                UIPanel panel = m_lstWaveObj[i].GetComponent<UIPanel>();
                // Example: the first object gets depth 20 and the third gets 22; each registered
                // object needs a UIPanel component.
                panel.depth = 20 + i;
            }
        }
    }
}
