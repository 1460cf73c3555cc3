/*
 * Holds account data from the server in static fields shared by all callers: cleared level stars,
 * shop row items, the best owned technology per type and the star count. The static setters store
 * each value and, where the matching UI singleton exists, refresh it. Start creates the star and
 * owned-item dictionaries and turns off multi-touch, and ClearData empties everything when leaving
 * the game.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Scene;

namespace GameLogic.Scene
{
    public class SCR_AccountDataMgr : MonoBehaviour
    {

        /// <summary>
        /// Keyed by field id from CSBattlefieldSceneCfg. SetAccountLevelStar and GetCurLevelStar
        /// need it non-null, which Start or ResetLevelStar ensures.
        /// </summary>
        static Dictionary<string, int> m_dicStarInfo = null;
        static Dictionary<int, int> m_dicRowitem = null;
        static Dictionary<string, string> m_dicUserFinalOwn = null;
        static int m_uAccountStarCount = 0;
        void Start()
        {
            m_dicStarInfo = new Dictionary<string, int>();
            m_dicUserFinalOwn = new Dictionary<string, string>();

            Input.multiTouchEnabled = false;
        }

        //返回已通过的关卡信息和星级信息
        public static void SetAccountLevelStar(string sInfo)
        {
            // Input has the form "key,stars*key,stars*". Stopping one piece before the end skips
            // the empty piece after the trailing '*', so "a,3*b,2*" yields two entries. An id
            // already present keeps its stored count.
            string[] arrInfo = sInfo.Split('*');
            for (int i = 0; i < arrInfo.Length - 1; i++)
            {
                string[] Temp = arrInfo[i].Split(',');
                string sLevelId = CSBattlefieldSceneCfg.GetFieldID(Temp[0]);
                if (!m_dicStarInfo.ContainsKey(sLevelId))
                {
                    m_dicStarInfo.Add(sLevelId, int.Parse(Temp[1]));
                }
            }
        }

        //传入已通过的当前关卡，即用于在战斗场景判断是否播放引导
        public static void GetCurLevelStar(string sLevelId, int uCount)
        {
            // Overwrites or adds the star count of the level just cleared.
            if (m_dicStarInfo.ContainsKey(sLevelId))
            {
                m_dicStarInfo[sLevelId] = uCount;
            }
            else
            {
                m_dicStarInfo.Add(sLevelId, uCount);
            }
        }

        public static void ResetLevelStar()
        {
            m_dicStarInfo = new Dictionary<string, int>();
        }

        public static void InitAccountCanbuyItem(int itemPlaceCol, int itemRecord)
        {
            // Created on first use; a repeated column replaces its record.
            if (null == m_dicRowitem)
            {
                m_dicRowitem = new Dictionary<int, int>();
            }

            if (!m_dicRowitem.ContainsKey(itemPlaceCol))
            {
                m_dicRowitem.Add(itemPlaceCol, itemRecord);
            }
            else
            {
                m_dicRowitem[itemPlaceCol] = itemRecord;
            }
        }

        public static void CheckFinishBuy(bool bIsbuy)
        {
            SCR_BuyBtn.f_instance.Buy(bIsbuy);
        }

        public static void InitAccountPower(int uCount, string sFlag)
        {
            m_uAccountStarCount = uCount;
            if (null != SCR_ShowItem.f_instance)
            {
                SCR_ShowItem.f_instance.ShowStarCount(m_uAccountStarCount);
            }
            if (null != SCR_OpenShopBtn.f_instance)
            {
                SCR_OpenShopBtn.f_instance.ShowStarCount(m_uAccountStarCount);
            }
            // The buy button is refreshed only for the "update" flag. Unlike the other UI calls it
            // has no null check, so the button must exist then.
            if (sFlag == "update")
            {
                SCR_BuyBtn.f_instance.UpdateItem();//进商店后星星数量更新之后，购买按钮刷新需要重新点击。
            }

            if (null != SCR_OpenShopBtn.f_instance)
            {
                SCR_OpenShopBtn.f_instance.Refresh();
            }

        }

        //userownItem 返回验证后需要购买的最高等级的科技
        public static void AccountOwnItem(string itemId, string itemType)
        {
            if (null == m_dicUserFinalOwn)
            {
                m_dicUserFinalOwn = new Dictionary<string, string>();
            }
            // Keeps, per item type, the item with the highest f_fValue. For example, stored A at
            // 1.5 and incoming B at 2 stores B; an equal value keeps A, and ids missing from the
            // config are ignored.
            if (CSTechnologyCfg.GetData(itemId) != null)
            {
                if (m_dicUserFinalOwn.ContainsKey(itemType))
                {
                    string itemIdold = m_dicUserFinalOwn[itemType];
                    if (CSTechnologyCfg.GetData(itemIdold) != null)
                    {
                        float v2 = CSTechnologyCfg.GetData(itemId).f_fValue;
                        float v3 = CSTechnologyCfg.GetData(itemIdold).f_fValue;
                        if (v2 > v3)
                        {
                            m_dicUserFinalOwn[itemType] = itemId;
                        }
                    }
                }
                else
                {
                    m_dicUserFinalOwn.Add(itemType, itemId);
                }
            }
            // The fort is redrawn after every call, whether or not the stored item changed.
            if (null != SCR_SceneFortMgr.f_instance)
            {
                SCR_SceneFortMgr.f_instance.SceneFortShape();
            }
        }

        public static Dictionary<string, string> f_dicUserFinalOwn { get { return m_dicUserFinalOwn; } }
        public static Dictionary<string, int> f_dicStarInfo { get { return m_dicStarInfo; } }
        public static Dictionary<int, int> f_dicRowitem { get { return m_dicRowitem; } }
        public static int f_uAccountStarCount { get { return m_uAccountStarCount; } }

        //退出游戏时清空数据
        public static void ClearData()
        {
            // Empties the collections rather than replacing them, so references handed out by the
            // f_ getters stay valid.
            if (null != m_dicUserFinalOwn)
            {
                m_dicUserFinalOwn.Clear();
            }

            if (null != m_dicStarInfo)
            {
                m_dicStarInfo.Clear();
            }

            if (null != m_dicRowitem)
            {
                m_dicRowitem.Clear();
            }

            m_uAccountStarCount = 0;
        }
    }
}
