/*
 * Keeps the player's gold, diamond and physical values, plus a skill-point purchase count, in
 * static fields and pushes them to whichever UI panels currently exist. The Ret methods overwrite
 * the stored totals and refresh SCR_PlayerInfo and SCR_HeroMainMgr when their f_instance is not
 * null. InitUserIntegral replays the stored values onto panels that open later. Purchase replies
 * look up price and amount in config by count, then either open a buy window or show the reply
 * message.
 */
using UnityEngine;

using GameLogic.Config;

namespace GameLogic.InitData
{
    public class CSInitIntegral
    {
        private static int m_uGoldCoin;
        private static int m_uDiamond;
        private static int m_uPhysical;
        private static int ms_uBuySkillPointCount;

        /// <summary>
        /// Stores all three values before calling SCR_PlayerHPReply.Init, so the new totals are
        /// already in place if that init reads these properties.
        /// </summary>
        public static void RetInitUserIntegral(int uGoldCoin, int uDiamond, int uPhysical)
        {
            m_uGoldCoin = uGoldCoin;
            m_uDiamond = uDiamond;
            m_uPhysical = uPhysical;
            SCR_PlayerHPReply.Init();
        }

        /// <summary>
        /// uTotalIntegral is the new total and replaces the stored value rather than being added to
        /// it. Type 1 updates gold, 2 diamond and 3 physical; any other type is ignored. Physical
        /// is shown only on SCR_PlayerInfo.
        /// </summary>
        public static void RetAddIntegral(int uIntegralType, int uTotalIntegral)
        {
            switch (uIntegralType)
            {
                case 1:
                    m_uGoldCoin = uTotalIntegral;
                    if (SCR_PlayerInfo.f_instance != null)
                    {
                        SCR_PlayerInfo.f_instance.ShowGold(m_uGoldCoin);
                    }
                    if (SCR_HeroMainMgr.f_instance != null)
                    {
                        SCR_HeroMainMgr.f_instance.ShowGold(m_uGoldCoin);
                    }
                    break;

                case 2:
                    m_uDiamond = uTotalIntegral;
                    if (SCR_PlayerInfo.f_instance != null)
                    {
                        SCR_PlayerInfo.f_instance.ShowDiamond(m_uDiamond);
                    }
                    if (SCR_HeroMainMgr.f_instance != null)
                    {
                        SCR_HeroMainMgr.f_instance.ShowDiamond(m_uDiamond);
                    }
                    break;

                case 3:
                    m_uPhysical = uTotalIntegral;
                    if (SCR_PlayerInfo.f_instance != null)
                    {
                        SCR_PlayerInfo.f_instance.SetPalyerHP(m_uPhysical);
                    }
                    break;
            }
        }

        /// <summary>
        /// Call this after a panel is created to show values that arrived before it existed; panels
        /// that are null are skipped.
        /// </summary>
        public static void InitUserIntegral()
        {
            if (SCR_PlayerInfo.f_instance != null)
            {
                SCR_PlayerInfo.f_instance.ShowGold(m_uGoldCoin);
                SCR_PlayerInfo.f_instance.ShowDiamond(m_uDiamond);
                SCR_PlayerInfo.f_instance.SetPalyerHP(m_uPhysical);
            }
            if (SCR_HeroMainMgr.f_instance != null)
            {
                SCR_HeroMainMgr.f_instance.ShowGold(m_uGoldCoin);
                SCR_HeroMainMgr.f_instance.ShowDiamond(m_uDiamond);
            }
        }

        public static void RetPrepareBuyGold(bool bSuc, int uCount, string sMsg)
        {
            if (bSuc)
            {
                int uTicket = CSUserBuyGoldCfg.GetData(uCount).f_uTicket;
                int uGold = CSUserBuyGoldCfg.GetData(uCount).f_uGold;
                // When the hero main screen has its buy-gold flag set, only its window is shown;
                // otherwise SCR_PlayerInfo shows the window, if it exists.
                if (SCR_HeroMainMgr.f_instance != null && SCR_HeroMainMgr.f_instance.f_bHeroMainBuyGold)
                {
                    SCR_HeroMainMgr.f_instance.ShowBuyGoldWnd(uTicket, uGold);
                    return;
                }
                if (SCR_PlayerInfo.f_instance != null)
                {
                    SCR_PlayerInfo.f_instance.ShowBuyGoldWnd(uTicket, uGold);
                }
            }
            else
            {
                CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero, false, 1f, true);
            }
        }

        public static void RetBuyGold(bool bSuc, string sMsg)
        {
            Vector3 vecRotation = Vector3.zero;
            if (SCR_HeroMainMgr.f_instance != null && SCR_HeroMainMgr.f_instance.f_bShowModel)
            {
                // The message label is turned 180 degrees about Y while the hero main screen is
                // showing its model.
                vecRotation = new Vector3(0f, 180f, 0f);
            }
            CSShowWaveLabel.ShowWaveLabel(sMsg, vecRotation, true, 1f, true);
        }

        public static void RetPrepareBuyPower(bool bSuc, int uCount, string sMsg)
        {
            if (bSuc)
            {
                int uTicket = CSUserBuyPowerCfg.GetData(uCount).f_uTicket;
                int uPower = CSUserBuyPowerCfg.GetData(uCount).f_uPower;
                if (SCR_PlayerInfo.f_instance != null)
                {
                    SCR_PlayerInfo.f_instance.ShowBuyPowerWnd(uTicket, uPower);
                }
            }
            else
            {
                CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero, false, 1f, true);
            }
        }

        public static void RetBuyPower(bool bSuc, string sMsg)
        {
            CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero, true, 1f, true);
        }

        public static void SetBugSkillPointCount(int uCount)
        {
            // The count is stored only when config has a row for it or when it is 0; any other
            // value keeps the previous count. Example: with rows for 1 to 5, passing 7 leaves the
            // count unchanged. The panel is refreshed either way.
            CSUserBuySkillPointCfg data = CSUserBuySkillPointCfg.GetData(uCount);
            if (data != null)
            {
                ms_uBuySkillPointCount = uCount;
            }
            if (uCount == 0)
            {
                ms_uBuySkillPointCount = 0;
            }
            if (SCR_BuySkillPoint.f_instance != null)
            {
                SCR_BuySkillPoint.f_instance.RefrshPoint();
            }
        }

        public static void ResetBugSkillPointCount()
        {
            // Advances by one only when config has a row for the next count, so the count stops at
            // the last configured value; for example, it stays at 5 when there is no row 6.
            int uNextCount = ms_uBuySkillPointCount + 1;
            CSUserBuySkillPointCfg data = CSUserBuySkillPointCfg.GetData(uNextCount);
            if (data != null)
            {
                ms_uBuySkillPointCount = uNextCount;
            }
        }

        public static int f_uGoldCoin
        {
            get
            {
                return m_uGoldCoin;
            }
        }

        public static int f_uDiamond
        {
            get
            {
                return m_uDiamond;
            }
        }

        public static int f_uPhysical
        {
            get
            {
                return m_uPhysical;
            }
        }

        public static int f_uBuySkillPointCount
        {
            get
            {
                return ms_uBuySkillPointCount;
            }
        }

        public static void ClearData()
        {
            // Only the three currency values are zeroed; ms_uBuySkillPointCount keeps its value.
            m_uGoldCoin = 0;
            m_uDiamond = 0;
            m_uPhysical = 0;
        }
    }
}
