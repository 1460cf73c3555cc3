/*
 * Holds the collect flag and the finished list shown by the SCR_AddupLoginMgr window, and forwards
 * collect requests through CSGac2GasShellCall. A lazily created singleton receives the replies.
 * RetIsCollectToDay stores the flag and refreshes the window when one exists. RetCollectFinishInfo
 * either reports a failure or replaces the finished list.
 */
using System;
using System.Collections.Generic;
using GameLogic.InitData;
using GameLogic.Rpc;
using UnityEngine;

namespace GameLogic.Scene.MainlineScene.AddupLogin
{
    class CSAddupLoginMgr
    {
        #region field
        private static CSAddupLoginMgr ms_instance;
        private int m_uIsCollect;
        /// <summary>
        /// Null until the first successful RetCollectFinishInfo, so f_lstFinish can return null.
        /// </summary>
        private List<string> m_lstFinish;
        #endregion
#region function

        public void RetCollectFinishInfo(bool bIsSuc, string sMsg, string sFinishInfo)
        {
            if (!bIsSuc)
            {
                CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero, false, 1f);
                // The collect button is re-enabled only for this particular failure message and
                // only while the window exists.
                if (SCR_AddupLoginMgr.ms_instance != null && sMsg == "奖励领取失败")
                {
                    SCR_AddupLoginMgr.ms_instance._collectBtn.GetComponent<UIButton>().isEnabled = true;
                }
                return;
            }
            m_lstFinish = new List<string>();
            // A successful reply with an empty string leaves an empty list, while "1,2,3" gives
            // three entries.
            if (sFinishInfo != "")
            {
                string[] sInfo = sFinishInfo.Split(',');
                for (int i = 0; i < sInfo.Length; i++)
                {
                    m_lstFinish.Add(sInfo[i]);
                }
            }
        }
        public void RetIsCollectToDay(int uIsCollect)
        {
            this.m_uIsCollect = uIsCollect;
            if (SCR_AddupLoginMgr.ms_instance != null)
            {
                SCR_AddupLoginMgr.ms_instance.UpdateWnd();
            }
            
        }
        public void AddupLoginCollect(string sCurCollectIndex)
        {
            CSGac2GasShellCall.AddupLoginCollect(sCurCollectIndex);
        }
#endregion
#region property
        public int f_uIsCollect
        {
            get
            {
                return m_uIsCollect;
            }
        }
        public List<string> f_lstFinish
        {
            get
            {
                return m_lstFinish;
            }
        }

        public static CSAddupLoginMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSAddupLoginMgr();
                }
                return CSAddupLoginMgr.ms_instance;
            }
        }

#endregion
    }
}
