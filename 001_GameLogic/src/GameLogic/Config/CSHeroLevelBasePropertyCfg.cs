/*
 * Loads, for each hero level, two base-stat records from "Hero/HeroLevelBasePropertyCfg": one for
 * the player side and one built from the enemy columns. Each record maps the EProperty values for
 * max HP, physical attack and physical defence to the raw cell text. GetProperty turns that text
 * into a number when it is asked for.
 */
using GameEngine.Loader;
using GameLogic.ConcretEntity.Character.Property;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Config
{
    //- [Name(英雄等级和基础属性对应表)]
    internal class CSHeroLevelBasePropertyCfg
    {
        //- [FiledName(等级)]
        private int m_uLevel;

        //生命、攻击、防御
        private Dictionary<int, string> m_dicProperty = new Dictionary<int, string>();

        private Dictionary<int, string> m_dicEnemyProperty = new Dictionary<int, string>();


        /// <summary>
        /// Player-side records keyed by level. The enemy records go in the separate static
        /// dictionary below, keyed the same way.
        /// </summary>
        private static Dictionary<int, CSHeroLevelBasePropertyCfg> m_dictTextData;

        //- [FiledName(敌方等级和基础属性对应表)]
        private static Dictionary<int, CSHeroLevelBasePropertyCfg> m_dictEnemyTextData;
        /// <summary>
        /// Both dictionaries must exist before Load, which fills them in a single pass.
        /// </summary>
        static CSHeroLevelBasePropertyCfg()
        {
            m_dictTextData = new Dictionary<int, CSHeroLevelBasePropertyCfg>();
            //敌方英雄等级和基础属性对应表
            m_dictEnemyTextData = new Dictionary<int, CSHeroLevelBasePropertyCfg>();
            Load("Hero/HeroLevelBasePropertyCfg");
        }

        public static void Load(string fileName)
        {
            //============= 载入文本文件数据 =============
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            //============= 新建配置 =============
            for (int i = 1; i < iResult.Count; i++)
            {
                //============= 创建基本数据 =============
                CSHeroLevelBasePropertyCfg pTmpPlayer = new CSHeroLevelBasePropertyCfg();
                pTmpPlayer.m_uLevel = int.Parse(iResult[i]["等级"]);
                // The cells are kept as strings, so a malformed number only fails later, when
                // GetProperty parses it.
                pTmpPlayer.m_dicProperty.Add((int)EProperty.HpMax_Fix, iResult[i]["生命"]);
                pTmpPlayer.m_dicProperty.Add((int)EProperty.Attack_Physic_Fix, iResult[i]["攻击"]);
                pTmpPlayer.m_dicProperty.Add((int)EProperty.Defence_Physic_Fix, iResult[i]["防御"]);

                //敌方英雄等级和基础属性对应表
                CSHeroLevelBasePropertyCfg pTmpEnemy = new CSHeroLevelBasePropertyCfg();
                // The enemy record shares the player's level key but takes its values from the
                // enemy columns.
                pTmpEnemy.m_uLevel = pTmpPlayer.m_uLevel;

                pTmpEnemy.m_dicProperty.Add((int)EProperty.HpMax_Fix, iResult[i]["敌方生命"]);
                pTmpEnemy.m_dicProperty.Add((int)EProperty.Attack_Physic_Fix, iResult[i]["敌方攻击"]);
                pTmpEnemy.m_dicProperty.Add((int)EProperty.Defence_Physic_Fix, iResult[i]["敌方防御"]);

                // A level that appears twice keeps the later row in both dictionaries.
                m_dictTextData[pTmpPlayer.m_uLevel] = pTmpPlayer;

                //敌方
                m_dictEnemyTextData[pTmpPlayer.m_uLevel] = pTmpEnemy;
            }
        }

        /// <summary>
        /// Parses the stored text again on every call. Any property other than the three loaded
        /// ones returns 0.
        /// </summary>
        public float GetProperty(EProperty ePro)
        {
            if (m_dicProperty.ContainsKey((int)ePro))
            {
                return float.Parse(m_dicProperty[(int)ePro]);
            }

            return 0;
        }


        public static CSHeroLevelBasePropertyCfg GetData(int uLevel)
        {
            // A missing level is logged, but the indexer below still runs and throws
            // KeyNotFoundException.
            if (!m_dictTextData.ContainsKey(uLevel))
            {
                Debug.LogError("Hero/HeroLevelBasePropertyCfg : " + uLevel + " 没有配置");
            }

            return m_dictTextData[uLevel];
        }

        //敌方英雄等级和基础属性对应表

        public static CSHeroLevelBasePropertyCfg GetEnemyData(int uLevel)
        {
            // Same behaviour as GetData, but against the enemy table.
            if (!m_dictEnemyTextData.ContainsKey(uLevel))
            {
                Debug.LogError("Hero/HeroLevelBasePropertyCfg : " + uLevel + " 没有配置");
            }

            return m_dictEnemyTextData[uLevel];
        }
    }
}
