/*
 * In Awake, creates one card per name in CSCounsellorCfg.LNameList, gives it the unselected sprite
 * and parents it under the first child. Each card is appended to SCR_3DChange._lstObj, and
 * SCR_3DChange is enabled only after every card has been added.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;

/// <summary>
/// 初始化符师卡片时的 类似工厂的过程
/// </summary>

namespace GameLogic.UI.Counsellor
{
    class SCR_InitCounsellorList : MonoBehaviour
    {
        void Awake()
        {
            //------------------新框架生成卡牌--------------//
            List<string> lNameList = (CSCounsellorCfg.LNameList);
            for (int i = 0; i < lNameList.Count; ++i)
            {
                GameObject goCard = CSPrefabMgr.CreateGameObject("CounsellorCard");
                // Other panel scripts read this name from whichever card is centered.
                goCard.GetComponent<SCR_CounsellorProperty>().SNikeName = lNameList[i];

                CSCardSpriteCfg currentSpriteData = CSCardSpriteCfg.GetData(lNameList[i]);
                goCard.GetComponent<UISprite>().spriteName = currentSpriteData.f_sSelectUnSprite;

                goCard.transform.parent = gameObject.transform.GetChild(0);
                // List order follows LNameList, so list index i holds the card for name i.
                GetComponentInChildren<SCR_3DChange>()._lstObj.Add(goCard);
            }
            GetComponentInChildren<SCR_3DChange>().enabled = true;
        }
    }
}
