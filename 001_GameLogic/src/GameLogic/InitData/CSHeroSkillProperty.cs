/*
 * Computes skill combat values for the player's heroes and for enemy heroes, stored as hero name
 * to skill slot (1-4) to instance. Player entries are refreshed through UpdatePlayerHeroSkillInfo,
 * which CSHeroSkillData.UpdateSkillData calls. It takes the hero name to be the skill name without
 * its last character, and it also passes the level on to the heroes listed for that hero in
 * CSSoldierCfg.GetPropertyFollowSolides. Enemy entries are built lazily on the first query, from
 * the current battlefield's monster level and stage. Each instance loads its skill and proportion
 * config once, then UpdateSkillInfo fills either slot 1's skill attack or slot 2-4 extra attack
 * and HP. GetExtraProperty sums the extras across slots, and GetSkillAtk reads one slot's skill
 * attack.
 */
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character.Property;
using GameLogic.Scene;
using UnityEngine;
using System.Linq;
namespace GameLogic.InitData
{
    /// <summary>
    /// 英雄技能属性数据
    /// </summary>
    class CSHeroSkillProperty
    {
        /// <summary>
        /// Player heroes' entries, kept until ClearData.
        /// </summary>
        static Dictionary<string, Dictionary<int, CSHeroSkillProperty>> ms_dictHeroSkillProperty = new Dictionary<string, Dictionary<int, CSHeroSkillProperty>>();
        /// <summary>
        /// Enemy heroes' entries, rebuilt per hero on first lookup and dropped by
        /// ClearEnemySkillProperty or ClearData.
        /// </summary>
        static Dictionary<string, Dictionary<int, CSHeroSkillProperty>> ms_dictEnemyHeroSkillProperty = new Dictionary<string, Dictionary<int, CSHeroSkillProperty>>();

        private CSHeroFightSkillCfg m_skillCfg;
        private CSHeroPropertyProportionCfg m_heroProCfg;

        private string m_sHeroName;
        private string m_sSkillName;
        private int m_uSkillIndex;
        private int m_uSkillLevel;
        private bool m_bPlayer;

        /// <summary>
        /// Multiplier from the skill config, applied only to slot 1's computed attack.
        /// </summary>
        private float m_fHurtScal;

        private float m_fSkillAtk;
        private float m_fExtraAtk;
        private float m_fExtraHp;

        private float m_fSkillCd;
        private float m_fSkillForce;
        private float m_fSkillRange;
        private float m_fSkillProb;

        /// <summary>
        /// Private, so instances come only from the two static update methods, which store them in
        /// the dictionaries. The configs are looked up here once, so an instance keeps them until
        /// its entry is rebuilt.
        /// </summary>
        private CSHeroSkillProperty(string sHeroName,string sSkillName, int uSkillIndex, bool bPlayer)
        {
            m_sSkillName = sSkillName;
            m_uSkillIndex = uSkillIndex;
            m_sHeroName = sHeroName;
            m_bPlayer = bPlayer;

            m_skillCfg = CSHeroFightSkillCfg.GetData(sSkillName);
            m_heroProCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);

            SetBaseProperty();
        }

        /// <summary>
        /// Called only from the constructor. The extras start at 0, and UpdateSkillInfo overwrites
        /// only the fields that belong to its slot, so slot 1 keeps zero extras and slots 2-4 keep
        /// zero skill attack.
        /// </summary>
        private void SetBaseProperty()
        {
            m_fHurtScal = m_skillCfg.f_fSkillHuetScale;
            m_fSkillCd = m_skillCfg.f_fIntervalTime;
            m_fSkillProb = m_skillCfg.f_uSkillProb;
            m_fSkillRange = m_skillCfg.f_fSkillRange;
            m_fSkillForce = m_skillCfg.f_uSkillForce;

            m_fExtraAtk = 0;
            m_fExtraHp = 0;
            m_fSkillAtk = 0;
        }

        /// <summary>
        /// Star tier from the skill level: up to 30 gives 1, 31-50 gives 2, 51-70 gives 3, higher
        /// gives 4; for example, level 55 gives 3.
        /// </summary>
        private int GetStarLevel()
        {
            int uStarLevel = 1;
            if (m_uSkillLevel <= 30)
            {
                uStarLevel = 1;
            }
            else if (m_uSkillLevel <= 50)
            {
                uStarLevel = 2;
            }
            else if (m_uSkillLevel <= 70)
            {
                uStarLevel = 3;
            }
            else
            {
                uStarLevel = 4;
            }
            return uStarLevel;
        }

        private void UpdateSkillInfo(int uSkillLevel)
        {
            m_uSkillLevel = uSkillLevel;
            // Per-level table used by slots 2-4; slot 1 draws on the stage, level-base and
            // proportion configs instead.
            CSHeroFightSkillLevelPropertyCfg skillPropertyCfg = CSHeroFightSkillLevelPropertyCfg.GetData(m_uSkillLevel);

            if (m_uSkillIndex == 1)
            {
                float fSkillOwnAtk = 0f;
                //主魔法

                int uStage = CSHeroFightSkillStageCfg.GetStage(m_sHeroName, uSkillLevel);
                // GetStarLevel reads m_uSkillLevel, which is assigned at the top of this method,
                // so that assignment must stay first.
                int uStarLevel = GetStarLevel();

                CSHeroLevelBasePropertyCfg heroLevelPropertyCfg = CSHeroLevelBasePropertyCfg.GetData(uSkillLevel);
                CSHeroPropertyProportionCfg heroProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);
                CSHeroStagePropertyCfg heroStagePropertyCfg = CSHeroStagePropertyCfg.GetData(m_sHeroName, uStage, true);

                // A missing stage config adds 0 rather than failing. Both parts are scaled by the
                // hero's attack ratio, and the level part also by the rising-star ratio of the
                // star tier. Example: stage attack 100, level attack 50, ratio 1.2 and star ratio
                // 1.5 give 120 + 90 = 210.
                float fStageAtk = heroStagePropertyCfg != null ? heroStagePropertyCfg.GetProperty(EProperty.eP_ATK) * heroProportionCfg.f_fAtkRadio : 0f;
                //每级加攻
                float fLevelAtk = heroLevelPropertyCfg.GetProperty(EProperty.eP_ATK) * heroProportionCfg.f_fAtkRadio * heroProportionCfg.GetRisingStarRadio(uStarLevel);
                fSkillOwnAtk = fStageAtk + fLevelAtk;

                // Enemy attack is also scaled by the battlefield's enemy fort attack ratio; on the
                // "test" field, the test config's ratio replaces it.
                if (m_bPlayer == false)
                {
                    float attkRadio = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_fEnemyFortATK;
                    //防止冲突，测试敌人数据
                    if (CSSceneMgr.f_sCurFieldId == "test")
                    {
                        CSTestEnemyHeroPropertyProportionCfg pTestData = CSTestEnemyHeroPropertyProportionCfg.GetData(m_sHeroName);
                        attkRadio = pTestData.f_fAtkRadio;
                    }
                    fSkillOwnAtk *= attkRadio;
                }
                // Continuing the example, 210 with a hurt scale of 2 gives a skill attack of 420.
                m_fSkillAtk = fSkillOwnAtk * m_fHurtScal;
            }
            else if (m_uSkillIndex == 2)
            {
                // Slots 2-4 take their values from the level table times the hero's attack or HP
                // ratio; slot 4 sets both.
                m_fExtraAtk = skillPropertyCfg.f_fSkillTwoAtk * m_heroProCfg.f_fAtkRadio;
            }
            else if (m_uSkillIndex == 3)
            {
                m_fExtraHp = skillPropertyCfg.f_fSkillThreeHp * m_heroProCfg.f_fHpRadio;
            }
            else if (m_uSkillIndex == 4)
            {
                m_fExtraAtk = skillPropertyCfg.f_fSkillFourAtk * m_heroProCfg.f_fAtkRadio;
                m_fExtraHp = skillPropertyCfg.f_fSkillFourHp * m_heroProCfg.f_fHpRadio;
            }
        }

        public static void UpdatePlayerHeroSkillInfo(string sSkillName, int uSkillLevel)
        {
            // Expects the slot digit as the final character: a name ending in 3 maps to the hero
            // name without that character, and GetSkillIndex gives slot 3.
            string sHeroName = sSkillName.Substring(0, sSkillName.Length - 1);

            if (ms_dictHeroSkillProperty.ContainsKey(sHeroName) == false)
            {
                ms_dictHeroSkillProperty[sHeroName] = new Dictionary<int, CSHeroSkillProperty>();
            }

            int uIndex = GetSkillIndex(sSkillName);
            // Each listed follower gets its slot-1 skill (name + 1) set to this level, whichever
            // slot is updated here. The call recurses, so followers of followers are updated too.
            if (CSSoldierCfg.GetPropertyFollowSolides.ContainsKey(sHeroName))
            {
                List<string> FollowSolidesNames = CSSoldierCfg.GetPropertyFollowSolides[sHeroName];
                for (int i = 0; i < FollowSolidesNames.Count; i++)
                {
                    UpdatePlayerHeroSkillInfo(FollowSolidesNames[i] + 1, uSkillLevel);
                }
            }

            // The entry is created on first sight; every call then recomputes it for the new
            // level.
            if (ms_dictHeroSkillProperty[sHeroName].ContainsKey(uIndex) == false)
            {
                ms_dictHeroSkillProperty[sHeroName][uIndex] = new CSHeroSkillProperty(sHeroName,sSkillName, uIndex, true);
            }
            ms_dictHeroSkillProperty[sHeroName][uIndex].UpdateSkillInfo(uSkillLevel);
        }

        public static void UpdateEnemyHeroSkillInfo(string sHeroName)
        {
            // Starts this hero's enemy table empty, replacing any earlier one.
            ms_dictEnemyHeroSkillProperty[sHeroName] = new Dictionary<int, CSHeroSkillProperty>();
            CSBattlefieldSceneCfg battlefieldsScene = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId);
            int uSceneMonsterLevel = battlefieldsScene.f_uMonsterLevel;
            int uSceneMonsterStageLevel = battlefieldsScene.f_uMonsterStageLevel;

            //防止冲突，测试敌人数据
            if (CSSceneMgr.f_sCurFieldId == "test")
            {
                // On the test field only the monster level is overridden; the stage level still
                // comes from the battlefield.
                CSTestEnemyHeroPropertyProportionCfg pTestData = CSTestEnemyHeroPropertyProportionCfg.GetData(sHeroName);
                uSceneMonsterLevel = pTestData.f_uLevel;
            }

            // A slot is built only if the monster level is not negative and the slot's stage
            // requirement does not exceed the battlefield's monster stage.
            for (int i = 1; i <= 4; ++i)
            {
                //必须是普通英雄，而且技能被开启
                if (uSceneMonsterLevel >= 0 && Item.Hero.CSHeroMain.f_SkillStage[i-1] <= uSceneMonsterStageLevel)
                {
                    // The level is the monster level clamped by the slot cap. Example: monster
                    // level 50 gives 50, 50, 30, 10; monster level 0 gives 0 for slots 1 and 2 and
                    // 1 capped back to 0 for slots 3 and 4, so all are skipped by the check below.
                    int uSkillLevel = uSceneMonsterLevel;
                    uSkillLevel = Mathf.Min(CSHeroSkillData.RetSkillMaxLevel(uSceneMonsterLevel, i), uSkillLevel);

                    if (uSkillLevel > 0)
                    {
                        if (ms_dictEnemyHeroSkillProperty[sHeroName].ContainsKey(i) == false)
                        {
                            ms_dictEnemyHeroSkillProperty[sHeroName][i] = new CSHeroSkillProperty(sHeroName, sHeroName + i, i, false);
                        }
                        ms_dictEnemyHeroSkillProperty[sHeroName][i].UpdateSkillInfo(uSkillLevel);
                    }
                }
            }
        }
        /// <summary>
        /// Digits are tested in the order 1, 2, 3, so a name holding several digits gets the
        /// lowest; a name with none of them is slot 4.
        /// </summary>
        public static int GetSkillIndex(string sSkillName)
        {
            if (sSkillName.Contains('1'))
            {
                return 1;
            }
            else if (sSkillName.Contains('2'))
            {
                return 2;
            }
            else if (sSkillName.Contains('3'))
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }
        /// <summary>
        /// Sums the chosen extra across all slots of the hero; only ATK and MaxHp add anything, and
        /// any other property returns 0. A missing enemy hero is built first; a missing player hero
        /// returns 0.
        /// </summary>
        public static float GetExtraProperty(string sHeroName, EProperty eState, bool bPlayer)
        {
            float fRet = 0f;

            Dictionary<string, Dictionary<int, CSHeroSkillProperty>> sHeroSkillProperty = bPlayer ? ms_dictHeroSkillProperty : ms_dictEnemyHeroSkillProperty;

            if (bPlayer == false && !sHeroSkillProperty.ContainsKey(sHeroName))
            {
                UpdateEnemyHeroSkillInfo(sHeroName);
            }

            if (sHeroSkillProperty.ContainsKey(sHeroName))
            {
                foreach (var heroSkill in sHeroSkillProperty[sHeroName])
                {
                    if (eState == EProperty.eP_ATK)
                    {
                        fRet += heroSkill.Value.m_fExtraAtk;
                    }
                    else if (eState == EProperty.eP_MaxHp)
                    {
                        fRet += heroSkill.Value.m_fExtraHp;
                    }
                }
            }
            return fRet;
        }

        /// <summary>
        /// Returns 0 if the hero or the slot has no entry, as for an enemy slot skipped in
        /// UpdateEnemyHeroSkillInfo.
        /// </summary>
        public static float GetSkillAtk(string sHeroName, bool bPlayer, int uSkillIndex = 1)
        {
            float fRet = 0f;

            Dictionary<string, Dictionary<int, CSHeroSkillProperty>> sHeroSkillProperty = bPlayer ? ms_dictHeroSkillProperty : ms_dictEnemyHeroSkillProperty;

            if (bPlayer == false && !sHeroSkillProperty.ContainsKey(sHeroName))
            {
                UpdateEnemyHeroSkillInfo(sHeroName);
            }

            if (sHeroSkillProperty.ContainsKey(sHeroName))
            {
                if (sHeroSkillProperty[sHeroName].ContainsKey(uSkillIndex))
                {
                    fRet = sHeroSkillProperty[sHeroName][uSkillIndex].m_fSkillAtk;
                }
            }
            return fRet;
        }

        /// <summary>
        /// The next enemy query then rebuilds the values from the battlefield current at that time.
        /// </summary>
        public static void ClearEnemySkillProperty()
        {
            if (ms_dictEnemyHeroSkillProperty != null)
            {
                ms_dictEnemyHeroSkillProperty.Clear();
            }
        }
        public static void ClearData()
        {
            if (ms_dictHeroSkillProperty != null)
            {
                ms_dictHeroSkillProperty.Clear();
            }

            if (ms_dictEnemyHeroSkillProperty != null)
            {
                ms_dictEnemyHeroSkillProperty.Clear();
            }
        }
    }
}
