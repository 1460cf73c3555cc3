/*
 * Sends hero star-up requests after local checks and handles the server reply. HeroRisingStar
 * sends the request only when the hero has data, a non-zero star and fewer than 5 stars. On a
 * successful reply the local star is updated first. The upgrade window is then created under the
 * UIRoot object and filled with the sprite, stage quality, star change and the change map returned
 * by the update.
 */
#region 命名空间引用

using System.Collections.Generic;
using GameLogic.InitData;
using GameLogic.Rpc;
using GameLogic.Config;
using UnityEngine;

using GameLogic.Common;
#endregion 命名空间引用

namespace GameLogic.Item { 
    public class CSHeroRisingStar
    {


        /// <summary>
        /// 英雄升星请求
        /// </summary>
        /// <param name="sHeroName">英雄名称</param>
        public static void HeroRisingStar(string sHeroName)
        {
            CSHeroData heroData = CSHeroData.GetHeroData(sHeroName);
            if (heroData == null)//是否已召唤
            {
                Debug.Log("未召唤此英雄不能升星");
                return;
            }
            int uStar = heroData.f_uStarLevel;
            if (uStar == 0)//是否存在此英雄
            {
                Debug.Log("不存在此英雄");
                return;
            }
            // 5 is the cap; a hero at 5 or more stars gets no request.
            if (uStar>=5)//是否已满星
            {
                Debug.Log("已满级");
                return;
            }

            CSGac2GasShellCall.HeroRisingStar(sHeroName);
        }

        /// <summary>
        /// 英雄升星返回
        /// </summary>
        /// <param name="bIsSuc">是否升星成功</param>
        /// <param name="sMsg">升星失败原因</param>
        /// <param name="sHeroName">升星英雄</param>
        /// <param name="preStar">升星前星级</param>
        /// <param name="curStar">升星后星级</param>
        public static void ReturnCSHeroRisingStar(bool bIsSuc, string sMsg, string sHeroName, int preStar, int curStar)
        {
            if (bIsSuc)
            {
                Debug.Log("升星成功");
                // Updated before the window is filled, so the stage and change map reflect the new
                // star.
                Dictionary<string, string> dicChangeIndexMean = GameLogic.InitData.CSHeroData.UpDateHeroStar(sHeroName, curStar);
                string sQualityImageID = CSStageCfg.GetData(GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uHeroStage).f_sOutBattleQuality;
                string sSpriteName = CSCardSpriteCfg.GetData(sHeroName).f_sSelectSprite;
                GameObject upGradeWndGb = CSPrefabMgr.CreateGameObject("UpgradeWnd");
                // Needs an object tagged UIRoot in the scene.
                upGradeWndGb.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
                upGradeWndGb.transform.localPosition = Vector3.zero;
                upGradeWndGb.transform.localScale = Vector3.one;
                SCR_HeroRisingStar.f_instance.SetHeroRisingStarData(sHeroName, sSpriteName, 
                    preStar, curStar, sQualityImageID, dicChangeIndexMean);
               
            }
            else
            {
                Debug.Log("升星失败 " + sMsg);
            }
        }
    }
}
