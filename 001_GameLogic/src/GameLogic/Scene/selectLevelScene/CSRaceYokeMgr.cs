/*
 * Tracks race yokes for the heroes in the current lineup and the percentage bonuses they grant.
 * AddHero and DelHero change a per-race hero count, ask CSRaceYokePropertyCfg how many yoke tiers
 * that count reaches, and add or subtract that tier's bonuses in m_dictRaceYokePro, showing a
 * popup or wave label as they go. Reset rebuilds all four dictionaries from two comma-separated
 * client lists without popups. EnterBattlerSetYokePro then pushes the totals onto each hero's
 * property data. One lazily created instance holds this state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Framework;
using GameLogic.Common;
using GameLogic.Guide;

namespace GameLogic.Scene.selectLevelScene
{
    class CSRaceYokeMgr
    {
        private static CSRaceYokeMgr ms_instance = null;
        /// <summary>
        /// Heroes counted per race; this is the input to CSRaceYokePropertyCfg.GetYokeCount.
        /// </summary>
        private Dictionary<string, int> m_dictRaceCount = null;
        /// <summary>
        /// Hero names per race; EnterBattlerSetYokePro uses these lists to decide which heroes
        /// receive a race's totals.
        /// </summary>
        private Dictionary<string, List<string>> m_dictRaceHeros = null;
        /// <summary>
        /// Yoke counts reached per race: added when AddHero gains a tier, removed when DelHero
        /// loses one.
        /// </summary>
        private Dictionary<string, List<int>> m_dictYokes = null;
        /// <summary>
        /// Per race, the summed percentage for each property name across all gained tiers; DelHero
        /// removes an entry once it falls to 0 or below.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> m_dictRaceYokePro = null;
        private CSRaceYokeMgr()
        {
            m_dictRaceCount = new Dictionary<string, int>();
            m_dictRaceHeros = new Dictionary<string, List<string>>();
            m_dictYokes = new Dictionary<string, List<int>>();
            m_dictRaceYokePro = new Dictionary<string, Dictionary<string, int>>();
        }

        /// <summary>
        /// 闪现效果
        /// </summary>
        private void ShowAllYokeWnd()
        {
            // Builds one text line per race that has any property; for example {atk:10, hp:5}
            // becomes "atk+10%      hp+5%      ". It then adds one YokeItem per race to a single
            // ShowYokeWnd.
            Dictionary<string, string> dictShowYokePro = new Dictionary<string, string>();
            foreach (KeyValuePair<string, Dictionary<string, int>> item in m_dictRaceYokePro)
            {
                string sMsg = "";
                Dictionary<string, int> dictPro = item.Value;
                if (dictPro.Count > 0)
                {
                    foreach (KeyValuePair<string, int> subItem in dictPro)
                    {
                        sMsg = sMsg + subItem.Key + "+" + subItem.Value + "%      ";
                    }
                    dictShowYokePro[item.Key] = sMsg;
                }
            }

            GameObject goYokeWnd = CSPrefabMgr.CreateGameObject("ShowYokeWnd");
            foreach (KeyValuePair<string, string> item in dictShowYokePro)
            {
                string sMsg = "激活" + item.Key + "羁绊";
                GameObject goYokeItem = CSPrefabMgr.CreateGameObject("YokeItem");
                CSDll2Unity.ShowYokeWnd(goYokeWnd, goYokeItem, sMsg, item.Value);
            }
        }

        private void ShowDelyokePro(string sProType, int uProValue)
        {
            CSDll2Unity.ShowWaveLabel(sProType + " -" + uProValue + "%");
        }

        private void ShowAddYokePro(string sRaceName, Dictionary<string, int> dictPro)
        {
            string sShowYokeRaceMsg = "";
            // An empty bonus set returns before any window is created.
            if (dictPro.Count <= 0)
            {
                return;
            }
            foreach (KeyValuePair<string, int> item in dictPro)
            {
                sShowYokeRaceMsg = sShowYokeRaceMsg + item.Key + "+" + item.Value + "%      ";
            }

            GameObject goYokeWnd = CSPrefabMgr.CreateGameObject("ShowYokeWnd");
            string sMsg = "激活" + sRaceName + "羁绊";
            GameObject goYokeItem = CSPrefabMgr.CreateGameObject("YokeItem");
            CSDll2Unity.ShowYokeWnd(goYokeWnd, goYokeItem, sMsg, sShowYokeRaceMsg);
        }

        /// <summary>
        /// Clearing first lets repeated calls avoid counting twice. Empty entries from the split,
        /// such as one after a trailing comma, are skipped, and bStart true suppresses the popups.
        /// </summary>
        public void Reset()
        {
            m_dictRaceCount.Clear();
            m_dictRaceHeros.Clear();
            m_dictYokes.Clear();
            m_dictRaceYokePro.Clear();
            string[] sHeroNames = I_Unity2Dll.RetClientDataInfo("上阵英雄").Split(',');
            for (int i = 0; i < sHeroNames.Length; i++)
            {
                if (sHeroNames[i].Length > 0)
                {
                    AddHero(sHeroNames[i], true);
                }
            }

            sHeroNames = I_Unity2Dll.RetClientDataInfo("上阵伙伴").Split(',');
            for (int i = 0; i < sHeroNames.Length; i++)
            {
                if (sHeroNames[i].Length > 0)
                {
                    AddHero(sHeroNames[i], true);
                }
            }
        }

        public void AddHero(string sHeroName, bool bStart = false)
        {
            // When the action is closed, nothing is recorded for this hero.
            if (CSActionOpen.IsOpenAction("羁绊") == false)
            {
                return;
            }

            int beforeYokeCount = 0;
            int afterYokeCount = 0;
            string sRaceName = CSSoldierCfg.GetData(sHeroName).f_sRace;
            if (! m_dictRaceCount.ContainsKey(sRaceName))
            {
                m_dictRaceCount[sRaceName] = 0;
            }
            if (! m_dictRaceHeros.ContainsKey(sRaceName))
            {
                m_dictRaceHeros[sRaceName] = new List<string>();
            }
            m_dictRaceHeros[sRaceName].Add(sHeroName);
            // The tier count is read before and after the increment, and only a rise adds bonuses.
            // For example, if GetYokeCount gives 0 for one hero and 1 for two, adding a race's
            // second hero moves 0 to 1 and adds tier 1's bonuses.
            beforeYokeCount = CSRaceYokePropertyCfg.GetYokeCount(sRaceName, m_dictRaceCount[sRaceName]);
            m_dictRaceCount[sRaceName] ++;
            afterYokeCount = CSRaceYokePropertyCfg.GetYokeCount(sRaceName, m_dictRaceCount[sRaceName]);
            if (afterYokeCount > beforeYokeCount)
            {
                if (! m_dictYokes.ContainsKey(sRaceName))
                {
                    m_dictYokes[sRaceName] = new List<int>();
                }
                if (! m_dictRaceYokePro.ContainsKey(sRaceName))
                {
                    m_dictRaceYokePro[sRaceName] = new Dictionary<string, int>();
                }

                // Only the newly reached tier's bonuses are added, so each tier stacks on the
                // totals of the earlier ones.
                m_dictYokes[sRaceName].Add(afterYokeCount);
                CSRaceYokePropertyCfg cyp = CSRaceYokePropertyCfg.GetDataByYokeCount(sRaceName, afterYokeCount);
                Dictionary<string, int> dictPro = cyp.f_dictYokePro;
                foreach (KeyValuePair<string, int> item in dictPro)
                {
                    if (!m_dictRaceYokePro[sRaceName].ContainsKey(item.Key))
                    {
                        m_dictRaceYokePro[sRaceName][item.Key] = 0;
                    }
                    m_dictRaceYokePro[sRaceName][item.Key] += item.Value;
                }
                // Popups appear only for changes made outside Reset.
                if (bStart == false)
                {
                    ShowAddYokePro(sRaceName, dictPro);
                }
            }
        }

        public void DelHero(string sHeroName)
        {
            int beforeYokeCount = 0;
            int afterYokeCount = 0;
            string sRaceName = CSSoldierCfg.GetData(sHeroName).f_sRace;
            // Mirrors AddHero with a decrement. If the race was never counted, both tier counts
            // stay 0 and no bonus changes.
            if (m_dictRaceCount.ContainsKey(sRaceName))
            {
                beforeYokeCount = CSRaceYokePropertyCfg.GetYokeCount(sRaceName, m_dictRaceCount[sRaceName]);
                m_dictRaceCount[sRaceName]--;
                afterYokeCount = CSRaceYokePropertyCfg.GetYokeCount(sRaceName, m_dictRaceCount[sRaceName]);
            }
            if (m_dictRaceHeros.ContainsKey(sRaceName))
            {
                m_dictRaceHeros[sRaceName].Remove(sHeroName);
            }

            if (afterYokeCount != beforeYokeCount)
            {
                // Subtracts the bonuses of the tier just lost, beforeYokeCount, which are the same
                // values AddHero added when that tier was reached.
                CSRaceYokePropertyCfg cyp = CSRaceYokePropertyCfg.GetDataByYokeCount(sRaceName, beforeYokeCount);
                CSRaceYokePropertyCfg cypAfter = CSRaceYokePropertyCfg.GetDataByYokeCount(sRaceName, afterYokeCount);
                
                if (! m_dictYokes.ContainsKey(sRaceName))
                {
                    m_dictYokes[sRaceName] = new List<int>();
                }
                // Removes the lost tier from the race's list; if the tier is not in the list,
                // nothing changes.
                m_dictYokes[sRaceName].Remove(beforeYokeCount);

                if (cyp != null)
                {
                    Dictionary<string, int> dictPro = cyp.f_dictYokePro;
                    foreach (KeyValuePair<string, int> item in dictPro)
                    {
                        // Each property drops by the tier's amount, a total at or below 0 is
                        // removed from the race's map, and a wave label shows the amount lost.
                        m_dictRaceYokePro[sRaceName][item.Key] -= item.Value;
                        if (m_dictRaceYokePro[sRaceName][item.Key] <= 0)
                        {
                            m_dictRaceYokePro[sRaceName].Remove(item.Key);
                        }
                        ShowDelyokePro(item.Key, item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 进入战斗条波，设置羁绊属性
        /// </summary>
        public void EnterBattlerSetYokePro()
        {
            // For every race that has totals and a hero list, each hero starts a fresh yoke update
            // and then receives every property total for its race.
            foreach (KeyValuePair<string, Dictionary<string, int>> item in m_dictRaceYokePro)
            {
                if (m_dictRaceHeros.ContainsKey(item.Key))
                {
                    List<string> heroNames = m_dictRaceHeros[item.Key];
                    Dictionary<string, int> yokeProValues = item.Value;
                    for (int i = 0; i < heroNames.Count; i ++)
                    {
                        CSHeroProperyData c = CSHeroProperyData.GetData(heroNames[i]);
                        c.UpdateRaceYokePropertyBegin();
                        foreach (KeyValuePair<string, int> subItem in yokeProValues)
                        {
                            c.UpdateRaceYokeProperty(subItem.Key, subItem.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created on first access and shared from then on.
        /// </summary>
        public static CSRaceYokeMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSRaceYokeMgr();
                }
                return ms_instance;
            }
        }
    }
}
