/*
 * Handles item-use requests from the client and the hero-experience updates that come back. The
 * use methods check the bag count locally and send a request through CSGac2GasShellCall only when
 * at least one item is held. UpDateHeroExp stores the result in CSHeroData and then forwards it to
 * the Unity side.
 */
using GameLogic.InitData;
using GameLogic.Rpc;
using GameLogic.Framework;

namespace GameLogic.Item.UseItem
{
    public class CSUseItem
    {
        public static void UsePhysicalItem(string sItemName)
        {
            int uItemCount = CSInitHeroData.GetBagItemCount(sItemName);
            int uNeedCount = 1;
            if (uItemCount < uNeedCount)
            {
                return;
            }

            CSGac2GasShellCall.UsePhysicalItem(sItemName);
        }

        public static void UseExpItem(string sItemName, string sHeroName)
        {
            int uItemCount = CSInitHeroData.GetBagItemCount(sItemName);
            int uNeedCount = 1;

            // Guide steps run before the item count check, so the current guide advances or drops
            // its mark even when the bag holds none of the item.
            switch (SCR_GuideMgr.m_sCurGuide)
            {
                case "英雄升级":
                    {
                        SCR_GuideMgr.DestroyGuideMark();
                        SCR_GuideMgr.CanFinishGuide();
                        SCR_GuideMgr.FinishedGuide();
                    }
                    break;

                case "升级穿装备":
                    {
                        SCR_GuideMgr.DestroyGuideMark();
                        SCR_HeroAddExpMgr.f_instance.CreateClostWireFrame();
                    }
                    break;
            }

            if (uItemCount < uNeedCount)
            {
                return;
            }

            CSGac2GasShellCall.UseExpItem(sItemName, sHeroName);
        }

        public static void UpDateHeroExp(string sHeroName, int uHeroPreLevel, int uHeroPreLevelExp, int uHeroCurLevel, int uHeroCurLevelExp, int uHeroAddExp, int uHeroMaxExp, bool bflag)
        {
            //------Update sHeroName CSHeroData
            CSHeroData.UpDateHeroData(sHeroName, uHeroPreLevel, uHeroPreLevelExp, uHeroCurLevel, uHeroCurLevelExp, uHeroAddExp);

            // Runs after the local hero record is updated; the max-exp value and the flag are
            // passed through unchanged.
            CSDll2Unity.UpDateHeroExp(sHeroName, uHeroPreLevel, uHeroPreLevelExp, uHeroCurLevel, uHeroCurLevelExp, uHeroAddExp, uHeroMaxExp, bflag);
        }
    }
}
