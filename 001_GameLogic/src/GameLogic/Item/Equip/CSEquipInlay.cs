/*
 * Sends equipment inlay requests and handles the reply. HeroEquipInlay resolves the item for a
 * slot from the advance config of the hero's current stage. It requests the inlay only when the
 * bag holds at least one of that item, and keeps the item name in a static field for the reply. On
 * success the reply refreshes inlay properties and shows the added property for that stored name.
 */
#region 命名空间引用

using GameLogic.InitData;
using GameLogic.Framework;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Item.Hero;
using GameLogic.Rpc;
#endregion 命名空间引用

namespace GameLogic.Item.Equip { 
    public class CSEquipInlay
    {

        /// <summary>
        /// Holds the item of the most recent request; a second request before the reply overwrites
        /// it.
        /// </summary>
        private static string m_sItemName;
        public static void HeroEquipInlay(string sHeroName, int uPart)
        {
            int uHeroStage =GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uHeroStage;
            if (uHeroStage != 0)
            {
                // The config key is the hero name, an underscore and the stage; for example, a
                // stage 2 hero reads name_2.
                m_sItemName = CSHeroAdvanceCfg.GetData(sHeroName + "_" + uHeroStage).GetNeedItemName(uPart);
                int bagItemCount = CSInitHeroData.GetBagItemCount(m_sItemName);
                // With none in the bag, nothing is sent and nothing is logged.
                if (bagItemCount > 0)
                {
                    //将新的hero数据写入自己的英雄数据  以便之后镶嵌成功  刷新界面
                    CSHeroMain.ms_dicHeroData = CSHeroMain.SetHeroData(sHeroName);
                    CSGac2GasShellCall.HeroEquipInlay(sHeroName, uPart);
                }
            }
            else
            {
                Debug.Log("不存在此英雄");
            }
        }

        /// <summary>
        /// 镶嵌装备的网络返回处理
        /// </summary>
        public static void ReturnHeroEquipInlay(bool bIsSuc, string sHeroName)
        {
            CSDll2Unity.RetEquipInlayRes(bIsSuc);
            if (bIsSuc)
            {
                CSInitEquipMsgGuide.f_bIsCanInlay = false;
                CSHeroProperyData heroProData = CSHeroProperyData.GetData(sHeroName, true);

                heroProData.UpdateInlayProperty();

                SCR_HeroMainMgr.f_instance.ShowAddProperty(m_sItemName);

                Debug.Log("镶嵌成功");
                I_Unity2Dll.GetHeroMainData(sHeroName);
            }
            else
            {
                Debug.Log("镶嵌失败");
            }
        }
    }
}
