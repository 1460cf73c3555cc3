/*
 * Checks whether a hero may advance to the next stage and handles the server reply. Both
 * IsCanAdvance and HeroAdvance require a non-zero stage and inlay data holding every slot from 1
 * up to the count read from the main-line config. HeroAdvance records the result in the static
 * flag and sends the request only when the check passes. A successful reply clears the hero's
 * inlaid equipment, recomputes inlay properties, updates the stage and shows the changed values.
 */
#region 命名空间引用
using System.Collections.Generic;
using GameLogic.InitData;
using UnityEngine;

using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Rpc;
#endregion 命名空间引用

namespace GameLogic.Item.Equip
{
    public class CSHeroAdvance
    {
        /// <summary>
        /// Shared flag used by HeroAdvance. It is reset on each request and set to false when
        /// the check fails.
        /// </summary>
        public static bool bIsCanAdvance = true;

        /// <summary>
        /// Twelve stage names indexed by stage value. CSHeroEnchact indexes this array directly
        /// with the hero's stage, so there a stage must lie between 0 and 11.
        /// </summary>
        public static string[] ms_arrStageName = new string[]{"白色", "绿色", "绿色+1", "蓝色", 
            "蓝色+1", "蓝色+2", "紫色", "紫色+1", "紫色+2","紫色+3","紫色+4",  "橙色"};
		
        /// <summary>
		/// 当前显示的进阶文字
		/// </summary>
		private static List<GameObject> ms_goAdvance = new List<GameObject>();
        /// <summary>
        /// 英雄是否达到进阶条件
        /// </summary>
        public static bool IsCanAdvance(string sHeroName)
        {
            // Local variable, separate from the static flag of the same name.
            bool bIsCanAdvance = true;
            int uStage = GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uHeroStage;//获取英雄进阶阶段
            // The slot count comes from config. Example: with a count of 6 and slots 1 to 5
            // filled, slot 6 fails and false is returned.
            int uNeedItemCount = CSMainLineValueCfg.GetData("装备个数").num;
            // Stage 0 counts as no such hero and returns false.
            if (uStage != 0)//判断英雄等级是否能达到进阶条件。等级是否到达最高级
            {
                Dictionary<int, string> dicHeroEquipMsg = GameLogic.InitData.CSInitHeroData.GetHeroEquipInlayMsg(sHeroName);
                if (dicHeroEquipMsg != null)
                {
                    for (int i = 1; i <= uNeedItemCount; i++)
                    {
                        if (!dicHeroEquipMsg.ContainsKey(i))
                        {
                            bIsCanAdvance = false;
                            Debug.Log("装备不够");
                            return bIsCanAdvance;
                        }
                    }
                }
                else
                {
                    Debug.Log("装备数据为空");
                    return false;
                }
            }
            else
            {
                Debug.Log("stage=0");
                return false;
            }
            return bIsCanAdvance;
        }

        /// <summary>
        /// 请求英雄进阶
        /// </summary>
        public static void HeroAdvance(string sHeroName)
        {
            int uHeroStage = GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uHeroStage;//获取英雄进阶阶段
            int uNeedItemCount = CSMainLineValueCfg.GetData("装备个数").num;

            // With stage 0 nothing is sent or logged, and the flag keeps its value from the last
            // request.
            if (uHeroStage != 0)//判断英雄等级是否能达到进阶条件。等级是否到达最高级
            {
                Dictionary<int, string> dicHeroEquipMsg = GameLogic.InitData.CSInitHeroData.GetHeroEquipInlayMsg(sHeroName);
                // This loop checks every slot up to the configured count and writes the shared
                // static flag, matching IsCanAdvance.
                bIsCanAdvance = dicHeroEquipMsg != null;
                // The flag in the loop condition stops the loop at the first missing slot and also
                // keeps a null map from being read.
                for (int i = 1; bIsCanAdvance && i <= uNeedItemCount; i++)
                {
                    if (!dicHeroEquipMsg.ContainsKey(i))
                    {
                        bIsCanAdvance = false;
                    }
                }

                if (bIsCanAdvance)
                {
                    CSGac2GasShellCall.HeroAdvance(sHeroName);
                }
                else
                {
                    Debug.Log("未达到进阶条件，不可以进阶");
                    return;
                }
            }
        }

        /// <summary>
        /// 英雄进阶返回结果
        /// </summary>
        /// <param name="bIsSuc">成功是否</param>
        /// <param name="sHeroName">英雄名称</param>
        /// <param name="uStage">阶段</param>
        public static void ReturnHeroAdvance(bool bIsSuc, string sHeroName, int uStage)
        {
            if (bIsSuc)//回结果成功
            {
                //移除英雄相关的所有装备栏数据
                GameLogic.InitData.CSInitHeroData.DelHeroEquipInlayMsg(sHeroName);
                //将现阶段的此英雄的装备属性改=0
                GameLogic.InitData.CSHeroProperyData.GetData(sHeroName, true).UpdateInlayProperty();
                //更新进阶装备的相关信息
                Dictionary<string, string> dicChangeIndexMean = GameLogic.InitData.CSHeroData.UpDateHeroStage(sHeroName, uStage);
                // Shows the map of changed values returned by the stage update, which runs only
                // after the equipment was removed and properties were recomputed.
                CSDll2Unity.ShowAdvanceProperty(dicChangeIndexMean);
            }
            else//英雄进阶失败
            { Debug.Log("进阶失败"); }
        }
    }
}
