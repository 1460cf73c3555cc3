/*
 * Loads battle-show soldier placements once and groups them by show name. While loading, it also
 * pushes data into CSBattleShowMgr: each new show name is appended to its name list, and a row
 * named 候补 supplies its hero-name array. The 序幕兵 group is created before Load and kept out of that
 * name list, so it can be looked up but is never registered. Init has an empty body; calling it
 * only forces the static constructor to run.
 */
namespace GameLogic.Config
{
    using GameEngine.Loader;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class CSBattleShowCfg
    {
        private string m_sBattleShowName;
        private string m_sSoldierName;
        private float m_fSoldierPosX;
        private float m_fSoldierPosY;
        private float m_fSoldierPosZ;
        private bool m_bIsPlayer;
        private static Dictionary<string, List<CSBattleShowCfg>> m_dicBattleShow;

        static CSBattleShowCfg()
        {
            m_dicBattleShow = new Dictionary<string, List<CSBattleShowCfg>>();
            m_dicBattleShow["序幕兵"] = new List<CSBattleShowCfg>();
            Load("Scene/BattleShowCfg");
        }

        public static List<CSBattleShowCfg> GetBattleShowData(string sBattleShowName)
        {
            if (m_dicBattleShow.ContainsKey(sBattleShowName))
            {
                return m_dicBattleShow[sBattleShowName];
            }
            Debug.LogError("战斗演示不存在" + sBattleShowName + "键值");
            return null;
        }

        public static void Init()
        {
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSBattleShowCfg item = new CSBattleShowCfg();
                item.m_sBattleShowName = list[i]["BattleShowName"];
                item.m_sSoldierName = list[i]["SoldierName"];
                // Reaching the 候补 row ends Load at once, whether its soldier cell is empty or not,
                // so rows after it are never read. A cell "(A,B)" loses its first and last
                // characters and is split into {"A","B"}.
                if (item.m_sBattleShowName == "候补")
                {
                    if (item.m_sSoldierName == "")
                    {
                        return;
                    }
                    string str = item.m_sSoldierName.Substring(1, item.m_sSoldierName.Length - 2);
                    GameLogic.Scene.CSBattleShowMgr._HeroNames = str.Split(new char[] { ',' });
                    return;
                }
                item.m_fSoldierPosX = float.Parse(list[i]["SoldierPosX"]);
                item.m_fSoldierPosY = float.Parse(list[i]["SoldierPosY"]);
                item.m_fSoldierPosZ = float.Parse(list[i]["SoldierPosZ"]);
                item.m_bIsPlayer = int.Parse(list[i]["IsPlayer"]) == 1;
                // Only the first row of a show creates its list and registers the name, so each
                // name enters the manager once.
                if (!m_dicBattleShow.ContainsKey(item.m_sBattleShowName) && (item.m_sBattleShowName != "序幕兵"))
                {
                    m_dicBattleShow[item.m_sBattleShowName] = new List<CSBattleShowCfg>();
                    GameLogic.Scene.CSBattleShowMgr._lstBattleShowName.Add(item.m_sBattleShowName);
                }
                m_dicBattleShow[item.m_sBattleShowName].Add(item);
            }
        }

        public string f_sSoldierName =>
            m_sSoldierName;

        public Vector3 f_vecSoldierPos =>
            new Vector3(m_fSoldierPosX, m_fSoldierPosY, m_fSoldierPosZ);

        public bool f_bIsPlayer =>
            m_bIsPlayer;
    }
}
