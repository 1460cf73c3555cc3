/*
 * Queues cards as single-entry dictionaries that map a name to a type, and shows them one at a
 * time in a "HeroShow" popup. ShowHero appends cards but opens the popup only when the queue was
 * empty. DestroyShowHero runs guide steps tied to the current guide, destroys the popup, dequeues
 * the head card and shows the next one. The head card has to stay queued until that cleanup ends,
 * because the guide code reads m_lstShowCardName[0].
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Item.Hero
{
    public class CSShowHero
    {
        //显示多张牌的信息
        public static List<Dictionary<string, string>> m_lstShowCardName = new List<Dictionary<string, string>>();
        //英雄位置
        public static List<GameObject> m_SelectHero = new List<GameObject>();
        /// <summary>
        /// Replaced on each SetShowHero and destroyed by DestroyShowHero.
        /// </summary>
        public static GameObject m_goHeroShow = null;
        //引导名称
        public static List<string> lstGuideName = new List<string>();
        ///保存要显示的英雄
        public static void ShowHero(List<Dictionary<string, string>> lstShowCard, int uCount = 1, bool IsSalvage = false)
        {
            //进来如果为空就直接显示
            if (m_lstShowCardName.Count == 0)
            {
                for (int i = 0; i < lstShowCard.Count; i++)
                {
                    m_lstShowCardName.Add(lstShowCard[i]);
                }
                // uCount and IsSalvage apply only to this first card; DestroyShowHero shows later
                // cards with count 1 and IsSalvage false.
                SetShowHero(uCount, IsSalvage);
                return;
            }
            else
            {
                // A popup is already open, so these cards wait until DestroyShowHero reaches them.
                for (int i = 0; i < lstShowCard.Count; i++)
                {
                    m_lstShowCardName.Add(lstShowCard[i]);
                }
            }
        }

        //显示最上面英雄
        public static void SetShowHero(int uCount, bool IsSalvage = false)
        {
            m_goHeroShow = CSPrefabMgr.CreateGameObject("HeroShow");
            GameObject goSuc = CSPrefabMgr.CreateGameObject("SusseedAni");
            goSuc.transform.parent = m_goHeroShow.transform;
            goSuc.transform.localPosition = Vector3.zero;
            goSuc.transform.localScale = Vector3.one;
            // The loop keeps the last pair it sees, which for a one-entry dictionary is the card's
            // name and type.
            Dictionary<string, string> dic = m_lstShowCardName[0];
            int uStar = 0;
            string sName = "";
            string sType = "";
            foreach (var item in dic)
            {
                sName = item.Key;
                sType = item.Value;
            }

            if (sType == "Hero")
            {

                CSHeroData data = CSHeroData.GetHeroData(sName);
                // A hero with no data shows 1 star; any other type shows 0.
                uStar = data != null ? data.f_uStarLevel : 1;
            }
            else
            {
                uStar = 0;
            }

            CSDll2Unity.SetShowHero(m_goHeroShow, sName, sType, uCount, uStar, IsSalvage);
            I_Unity2Dll.PlaySound("获得新的兵种");
        }

        public static void DestroyShowHero()
        {
            switch (SCR_GuideMgr.m_sCurGuide)
            {
                case "普通1_1士兵展示":
                    AddHeroGuide("增加英雄1");
                    break;
                case "普通1_2士兵展示":
                    AddHeroGuide("增加英雄1_2");
                    break;
                case "普通1_3士兵展示":
                    AddHeroGuide("增加英雄2");
                    break;
                case "限时杀敌士兵展示":
                    AddHeroGuide("增加英雄3");
                    break;
                case "星星商店1":
                    // The third entry of this event list is compared with the card on show, so the
                    // list must have at least three entries.
                    var lst = CSActionEventCfg.GetLstData("主线1加英雄");

                    var dic = m_lstShowCardName[0];
                    string sName = "";
                    foreach (var item in dic)
                    {
                        sName = item.Key;
                    }
                    if (sName == lst[2])
                    {
                        I_Unity2Dll.ShowCommunicationWnd("星星商店2");
                    }
                    break;
            }
            // The popup is destroyed before the head card is dequeued, and only then is the next
            // card shown.
            GameObject.Destroy(m_goHeroShow);
            m_lstShowCardName.RemoveAt(0);
            if (m_lstShowCardName.Count > 0)
            {
                SetShowHero(1);
            }
        }

        //添加引导
        static void AddHeroGuide(string actionEventName)
        {
            lstGuideName.Clear();
            //已经上阵的英雄
            string[] sCurBattleHero = I_Unity2Dll.RetClientDataInfo("上阵英雄").Split(',');
            //可以上阵的英雄
            List<string> lstHeroName = CSActionEventCfg.GetLstData(actionEventName); ;
            // lstGuideName now points to the list returned by GetLstData itself, so the removals
            // below act on that list object.
            lstGuideName = lstHeroName;
            //已经去除已经上阵的英雄
            if (I_Unity2Dll.RetClientDataInfo("上阵英雄") != "" && I_Unity2Dll.RetClientDataInfo("上阵英雄") != null)
            {
                // For each seated hero, only the first matching name is removed; the break stops
                // the scan right after Remove shifts the indices.
                for (int i = 0; i < sCurBattleHero.Length; i++)
                {
                    for (int j = 0; j < lstGuideName.Count; j++)
                    {
                        if (sCurBattleHero[i] == lstGuideName[j])
                        {
                            lstGuideName.Remove(lstGuideName[j]);
                            break;
                        }
                    }
                }
            }
            //去掉展示英雄的引导
            if (GameObject.FindGameObjectWithTag("PlayerHero").transform.childCount != 0)
            {
                lstGuideName.Remove("英雄");
            }

            //当显示的英雄和局势的一样
            var dic = m_lstShowCardName[0];
            string sName = "";
            foreach (var item in dic)
            {
                sName = item.Key;
            }
            // Clamps to index 0 for an empty list, which the check below never indexes.
            int count = lstGuideName.Count - 1 >= 0 ? lstGuideName.Count - 1 : 0;
            // The guide starts only when the card on show is the last hero expected for this step;
            // when every expected hero is already seated there is none to guide.
            if (lstGuideName.Count > 0 && sName == lstGuideName[count])
            {
                //添加显示英雄栏
                for (int i = 0; i < m_SelectHero.Count; i++)
                {
                    // Turns the stored hero slots and their colliders back on before the guide
                    // points at the first remaining hero.
                    m_SelectHero[i].SetActive(true);
                    m_SelectHero[i].GetComponent<BoxCollider>().enabled = true;
                }
                SCR_SelectHeroMgr._Instance.DoGuide(lstGuideName[0], CSWireFrame.TipPos.Right, "选择兵种上阵");
                // The slot list is replaced rather than cleared, so the slots just enabled are no
                // longer tracked.
                m_SelectHero = new List<GameObject>();
            }
        }

        /// <summary>
        /// Turns every stored slot and its collider back on, then forgets all of them.
        /// </summary>
        public static void ResetSelectHero()
        {
            for (int i = 0; i < m_SelectHero.Count; i++)
            {
                m_SelectHero[i].SetActive(true);
                m_SelectHero[i].GetComponent<BoxCollider>().enabled = true;
            }
            m_SelectHero.Clear();
        }
    }
}
