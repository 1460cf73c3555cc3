/*
 * Computes hero stats for player units, PvE enemies and PvP enemies, and caches one calculator per
 * hero name in three static dictionaries. GetData and GetPveEnemyData read those caches and build
 * missing entries through InitProperty or InitPvpProperty, which fill layered CSPropertyData
 * parts: base, level, star, stage, inlay, rune, race bond and counsellor skill. Every public stat
 * property goes through GetProperty, which combines the layers differently for each side. It also
 * re-reads the current field id and battle flag from CSSceneMgr on every call, so one cached
 * instance can give different numbers in different scenes. ClearData empties all three caches.
 */
using System;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character.Property;
using GameLogic.Scene;
using UnityEngine;
using GameLogic.Scene.BattleScene.Activities;

namespace GameLogic.InitData
{
    /// <summary>
    /// Each instance belongs to one hero name and one side; the name and side flags are private and
    /// set only by the static builders in this class, so create instances through them.
    /// </summary>
    internal class CSHeroProperyData
    {
        Dictionary<int, float> m_dicProperty = new Dictionary<int, float>();
        /// <summary>
        /// Player-side cache keyed by hero name; InitProperty fills it and GetData reads it with
        /// its default flag.
        /// </summary>
        static Dictionary<string, CSHeroProperyData> ms_PlayerHeroPropertyData = new Dictionary<string, CSHeroProperyData>();
        /// <summary>
        /// Enemy-side cache, filled together with the player entry in InitProperty; these instances
        /// hold only a base layer, so their stats depend on field and config tables.
        /// </summary>
        static Dictionary<string, CSHeroProperyData> ms_EnemyHeroPropertyData = new Dictionary<string, CSHeroProperyData>();
        /// <summary>
        /// PvP enemy cache, filled by InitPvpProperty and read by GetPveEnemyData.
        /// </summary>
        static Dictionary<string, CSHeroProperyData> ms_PvPEnemyHeroPropertyData = new Dictionary<string, CSHeroProperyData>();

        /// <summary>
        /// Base layer set by InitBaseProperty; the inlay, rune and bond layers are constructed with
        /// it, so it must exist before any of those is first built.
        /// </summary>
        private CSPropertyData m_BaseProperty;

        /// <summary>
        /// 等级属性
        /// </summary>
        CSPropertyData m_LevelProperty;

        /// <summary>
        /// 阶级属性
        /// </summary>
        CSPropertyData m_StageProperty;

        /// <summary>
        /// 星级属性
        /// </summary>
        CSPropertyData m_StarProperty;

        /// <summary>
        /// 镶嵌属性
        /// </summary>
        CSPropertyData m_InlayProperty;

        /// <summary>
        /// 符文镶嵌属性
        /// </summary>
        CSPropertyData m_RuneInlayProperty;

        /// <summary>
        /// 种族羁绊属性
        /// </summary>
        CSPropertyData m_RaceYokeProperty;

        /// <summary>
        /// 谋士技能种族羁绊属性
        /// </summary>
        CSPropertyData m_RaceYokePropertyCounsellorSkill;

        /// <summary>
        /// Key for every config lookup below (soldier, proportion, stage, test tables) and for the
        /// cache dictionaries.
        /// </summary>
        string m_sHeroName;
        bool m_bIsPlayer; //是不是玩家的英雄
        bool m_bIsPvp; //是不是pvp


        /// <summary>
        /// 获取某个属性值
        /// </summary>
        /// <param name="ePro"></param>
        /// <returns></returns>
        float GetProperty(EProperty ePro)
        {
            float fPro = 0.0f;
            if (m_bIsPlayer) //玩家士兵
            {
                CSSoldierCfg tSoldierCfg = CSSoldierCfg.GetData(m_sHeroName);
                // An empty follow-soldier entry falls back to the hero's own name, and the
                // resolved name feeds the CSHeroData lookup below.
                string sPropertyFollowSolider = tSoldierCfg.f_sPropertyFollowSolider;//根据士兵属性
                if (sPropertyFollowSolider.Length <= 0)
                {
                    sPropertyFollowSolider = m_sHeroName;
                }
                CSHeroData tHeroData = CSHeroData.GetHeroData(sPropertyFollowSolider);

                // The star layer is a multiplier, not an addend: a missing layer or a 0 value
                // leaves it at 1, because multiplying by 0 would erase the level part.
                float fStarRadio = 1.0f;
                if (m_StarProperty != null && m_StarProperty.GetProperty(ePro) != 0)
                {
                    fStarRadio = m_StarProperty.GetProperty(ePro);
                }
                if (m_BaseProperty != null)
                {
                    fPro = m_BaseProperty.GetProperty(ePro);
                }
                if (m_LevelProperty != null)
                {
                    // Only the level part is scaled by star. Example: base 100, level 50, star
                    // 1.2, stage 10, inlay 5 gives 100 + 60 + 10 + 5 = 175.
                    fPro = fPro + m_LevelProperty.GetProperty(ePro) * fStarRadio;
                }
                if (m_StageProperty != null)
                {
                    fPro = fPro + m_StageProperty.GetProperty(ePro);
                }
                if (m_InlayProperty != null)
                {
                    fPro = fPro + m_InlayProperty.GetProperty(ePro);
                }
                if (m_RuneInlayProperty != null)
                {
                    // Rune values are percentages applied to the whole sum so far, so 175 with
                    // rune 20 becomes 175 * 1.2 = 210; moving this step would change which parts
                    // it scales.
                    fPro *= 1 + m_RuneInlayProperty.GetProperty(ePro) / 100;
                }
                // Race bonds are fractions of the running total and apply only inside a battle
                // scene; continuing the example, 0.1 turns 210 into 231.
                if (CSSceneMgr.f_bBattleScene && m_RaceYokeProperty != null)
                {
                    fPro = fPro + fPro * m_RaceYokeProperty.GetProperty(ePro);
                }
                // The counsellor-skill bond applies in every scene and comes after the race bond,
                // so it compounds on it.
                if (m_RaceYokePropertyCounsellorSkill != null)
                {
                    fPro = fPro + fPro * m_RaceYokePropertyCounsellorSkill.GetProperty(ePro);
                }

            }
            else
            {
                // PvP path: taken when the field id contains "pvp" or when the instance was built
                // by InitPvpProperty.
                if (CSSceneMgr.f_sCurFieldId.Contains("pvp") || m_bIsPvp) //pvp
                {
                    if (m_BaseProperty != null)
                    {
                        fPro = m_BaseProperty.GetProperty(ePro);
                    }
                    Dictionary<string, int> tPvEnemyData = GameLogic.Scene.BattleScene.RefreshSoldiers.CSRefreshSoldiersMgr.instance.f_dictPvpEnemyPlayerSoldierInfos;
                    // The enemy level comes from the refresh manager's PvP soldier table and
                    // defaults to 1 when the table is missing or lacks this hero.
                    int uCurLevel = 1;
                    if (tPvEnemyData != null && tPvEnemyData.ContainsKey(m_sHeroName))
                    {
                        uCurLevel = tPvEnemyData[m_sHeroName];
                    }
                    CSHeroPropertyProportionCfg tHeroPropertyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);
                    // PvP uses the enemy level table with no star or stage scaling; only MaxHp,
                    // ATK and Avoid get a level part, each scaled by its per-hero proportion.
                    CSHeroLevelBasePropertyCfg tHeroLevelBasePropertyCfg = CSHeroLevelBasePropertyCfg.GetEnemyData(uCurLevel);
                    if (EProperty.eP_MaxHp == ePro)
                    {
                        fPro += tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_MaxHp) * tHeroPropertyProportionCfg.f_fHpRadio;
                    }
                    else if (EProperty.eP_ATK == ePro)
                    {
                        fPro += tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_ATK) * tHeroPropertyProportionCfg.f_fAtkRadio;
                    }
                    else if (EProperty.eP_Avoid == ePro)
                    {
                        fPro += tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_Avoid) * tHeroPropertyProportionCfg.f_fAvdioRadio;
                    }
                }
                else
                {
                    // PvE path: level, star and stage default to 1 and are read from the current
                    // battlefield config when there is one.
                    int uMonserLevel = 1;
                    int uMonsterStarLevel = 1;
                    int uMonsterStageLevel = 1;
                    CSBattlefieldSceneCfg tFieldSceneCfg = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId);
                    if (tFieldSceneCfg != null)
                    {
                        uMonserLevel = tFieldSceneCfg.f_uMonsterLevel;
                        uMonsterStarLevel = tFieldSceneCfg.f_uMonsterStarLevel;
                        uMonsterStageLevel = tFieldSceneCfg.f_uMonsterStageLevel;
                    }
                    if (m_BaseProperty != null)
                    {
                        fPro = m_BaseProperty.GetProperty(ePro);
                    }

                    // The test field overrides all three levels from the test table, while
                    // FightThreeHeadsDragon overrides only the level, using the current grade from
                    // CSFightThreeDragon.
                    if (CSSceneMgr.f_sCurFieldId == "test") //如果是测试地图（不用读关卡表）
                    {
                        CSTestEnemyHeroPropertyProportionCfg tTestEnemyHeroPropertyProportionCfg = CSTestEnemyHeroPropertyProportionCfg.GetData(m_sHeroName);
                        uMonserLevel = tTestEnemyHeroPropertyProportionCfg.f_uLevel;
                        uMonsterStarLevel = tTestEnemyHeroPropertyProportionCfg.f_uStarLevel;
                        uMonsterStageLevel = tTestEnemyHeroPropertyProportionCfg.f_uStage;
                    }

                    //读三头龙的副本等级
                    if (CSSceneMgr.f_sCurFieldId == "FightThreeHeadsDragon")
                    {
                        uMonserLevel = CSFightThreeDragon._instace._currentGrade;
                    }

                    // The test field reads the level table through GetData; every other field
                    // reads it through GetEnemyData.
                    CSHeroLevelBasePropertyCfg tHeroLevelBasePropertyCfg = CSSceneMgr.f_sCurFieldId == "test"
                        ? CSHeroLevelBasePropertyCfg.GetData(uMonserLevel) :
                        CSHeroLevelBasePropertyCfg.GetEnemyData(uMonserLevel);
                    CSHeroPropertyProportionCfg tHeroPropertyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);

                    // Field multipliers default to 1 when there is no battlefield config; Avoid
                    // gets a field multiplier only on the test field.
                    float fFieldFortHpRadio = tFieldSceneCfg != null ? tFieldSceneCfg.f_fEnemyFortHP : 1.0f;
                    float fFieldFortAtkRadio = tFieldSceneCfg != null ? tFieldSceneCfg.f_fEnemyFortATK : 1.0f;
                    float fFieldFortAvdRatio = 1.0f;
                    float fStarRadio = tHeroPropertyProportionCfg.GetRisingStarRadio(uMonsterStarLevel);
                    if (CSSceneMgr.f_sCurFieldId == "test")
                    {
                        // On the test field the stage bonus applies above stage 1 and is added
                        // unscaled for whatever stat is asked.
                        if (uMonsterStageLevel > 1)
                        {
                            CSHeroStagePropertyCfg tHeroStagePropertyCfg = CSHeroStagePropertyCfg.GetData(m_sHeroName, uMonsterStageLevel, true);
                            fPro += tHeroStagePropertyCfg.GetProperty(ePro);
                        }

                        CSTestEnemyHeroPropertyProportionCfg tTestEnemyHeroPropertyProportionCfg = CSTestEnemyHeroPropertyProportionCfg.GetData(m_sHeroName);
                        fFieldFortHpRadio = tTestEnemyHeroPropertyProportionCfg.f_fHpRadio;
                        fFieldFortAtkRadio = tTestEnemyHeroPropertyProportionCfg.f_fAtkRadio;
                        fFieldFortAvdRatio = tTestEnemyHeroPropertyProportionCfg.f_fAvdioRadio;
                    }
                    else if (uMonsterStageLevel > 1)
                    {
                        // Off the test field the stage bonus is added only for MaxHp, ATK and
                        // Avoid, scaled by the per-hero proportion.
                        CSHeroStagePropertyCfg tHeroStagePropertyCfg = CSHeroStagePropertyCfg.GetData(m_sHeroName, uMonsterStageLevel, false);
                        if (EProperty.eP_MaxHp == ePro)
                        {
                            fPro += tHeroStagePropertyCfg.GetProperty(ePro) * tHeroPropertyProportionCfg.f_fHpRadio;
                        }
                        else if (EProperty.eP_ATK == ePro)
                        {
                            fPro += tHeroStagePropertyCfg.GetProperty(ePro) * tHeroPropertyProportionCfg.f_fAtkRadio;
                        }
                        else if (EProperty.eP_Avoid == ePro)
                        {
                            fPro += tHeroStagePropertyCfg.GetProperty(ePro) * tHeroPropertyProportionCfg.f_fAvdioRadio;
                        }
                    }

                    // The level part is scaled by proportion and star, then the field multiplier
                    // scales the whole sum, base and stage included. Example: base 50, level HP
                    // 1000, proportion 0.8, star 1.5, field HP 2 gives (50 + 1200) * 2 = 2500.
                    if (EProperty.eP_MaxHp == ePro)
                    {
                        fPro += tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_MaxHp) * tHeroPropertyProportionCfg.f_fHpRadio * fStarRadio;
                        fPro *= fFieldFortHpRadio;
                    }
                    else if (EProperty.eP_ATK == ePro)
                    {
                        fPro += tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_ATK) * tHeroPropertyProportionCfg.f_fAtkRadio * fStarRadio;
                        fPro *= fFieldFortAtkRadio;
                    }
                    else if (EProperty.eP_Avoid == ePro)
                    {
                        fPro += tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_Avoid) * tHeroPropertyProportionCfg.f_fAvdioRadio * fStarRadio;
                        fPro *= fFieldFortAvdRatio;
                    }
                }
            }
            return fPro;
        }

        public string f_sHeroName
        {
            get { return m_sHeroName; }
        }

        /// <summary>
        /// PvP enemies (PvP field or flag, and not a player) get the plain stat; players and PvE
        /// enemies also get the skill bonus that CSHeroSkillProperty gives for this hero and side.
        /// </summary>
        public float f_fMaxHP //最大生命
        {
            get
            {
                float fExtraHp = 0f;
                if (!(!CSSceneMgr.f_sCurFieldId.Contains("pvp") && !m_bIsPvp) && !m_bIsPlayer)
                    return GetProperty(EProperty.eP_MaxHp);
                fExtraHp = CSHeroSkillProperty.GetExtraProperty(m_sHeroName, EProperty.eP_MaxHp, m_bIsPlayer);

                return GetProperty(EProperty.eP_MaxHp) + fExtraHp;
            }
        }
        /// <summary>
        /// Same split as f_fMaxHP: every case except PvP enemies adds the skill bonus.
        /// </summary>
        public float f_fATK //攻击力
        {
            get
            {
                float fExtraAtk = 0f;
                if (!(!CSSceneMgr.f_sCurFieldId.Contains("pvp") && !m_bIsPvp) && !m_bIsPlayer)
                    return GetProperty(EProperty.eP_ATK);
                fExtraAtk = CSHeroSkillProperty.GetExtraProperty(m_sHeroName, EProperty.eP_ATK, m_bIsPlayer);

                return GetProperty(EProperty.eP_ATK) + fExtraAtk;
            }
        }
        /// <summary>
        /// This and the following stats go straight through GetProperty with no skill bonus.
        /// </summary>
        public float f_fPhyCrit //暴击
        {
            get { return GetProperty(EProperty.eP_PhyCrit); }
        }
        public float f_fAvoid //闪避
        {
            get { return GetProperty(EProperty.eP_Avoid); }
        }
        public float f_fAttackRange //攻击范围
        {
            get { return GetProperty(EProperty.eP_AttackRange); }
        }
        /// <summary>
        /// The cast truncates toward zero, so 2.9 becomes 2; f_uHurtCount below does the same.
        /// </summary>
        public int f_uAttackSpeed //攻击速度
        {
            get { return (int)GetProperty(EProperty.eP_AttackSpeed); }
        }
        public float f_fMoveSpeed //移动速度
        {
            get { return GetProperty(EProperty.eP_MoveSpeed); }
        }
        public float f_fHurtRange //伤害范围
        {
            get { return GetProperty(EProperty.eP_HurtRange); }
        }
        public float f_fHurtAngle //伤害角度
        {
            get { return GetProperty(EProperty.eP_HurtAngle); }
        }
        public int f_uHurtCount //伤害目标数
        {
            get { return (int)GetProperty(EProperty.eP_HurtCount); }
        }

        /// <summary>
        /// Builds a fresh player instance and a matching enemy instance for the name and stores
        /// both, replacing any cached entries. Stage and star default to 1 when the hero has no
        /// CSHeroData. The race-bond layers are not built here and stay null until one of the
        /// UpdateRaceYoke methods runs.
        /// </summary>
        public static void InitProperty(string sHeroName)
        {
            CSHeroProperyData tHeroProperty = new CSHeroProperyData();
            CSHeroData tHeroData = CSHeroData.GetHeroData(sHeroName);
            int uStage = tHeroData != null ? tHeroData.f_uHeroStage : 1;
            int uStarLevel = tHeroData != null ? tHeroData.f_uStarLevel : 1;

            tHeroProperty.m_sHeroName = sHeroName;
            tHeroProperty.m_bIsPlayer = true;
            // InitBaseProperty runs first because the inlay and rune layers are constructed with
            // the base layer.
            tHeroProperty.InitBaseProperty();
            tHeroProperty.UpDateLevelProperty();
            tHeroProperty.UpDateStarLevelProperty(uStarLevel);
            tHeroProperty.UpdateStageProperty(uStage);
            tHeroProperty.UpdateInlayProperty();
            tHeroProperty.UpdateRuneInlayProperty();
            ms_PlayerHeroPropertyData[sHeroName] = tHeroProperty;

            //设置敌人属性
            CSHeroProperyData tEnemyHeroProperty = new CSHeroProperyData();
            tEnemyHeroProperty.m_sHeroName = sHeroName;
            tEnemyHeroProperty.m_bIsPlayer = false;
            // The enemy instance takes the player's base layer and nothing else; its other stat
            // parts come from field and config tables inside GetProperty.
            tEnemyHeroProperty.m_BaseProperty = tHeroProperty.m_BaseProperty;
            ms_EnemyHeroPropertyData[sHeroName] = tEnemyHeroProperty;
        }

        /// <summary>
        /// Builds an enemy-side instance holding only a base layer and does not cache it; m_bIsPvp
        /// stays false, so it takes the PvP path only when the field id contains "pvp".
        /// </summary>
        public static CSHeroProperyData InitPropertyByInfo(string sHeroName, int uLevel, int uStage, int uStarLevel)
        {
            CSHeroProperyData tHeroProperty = new CSHeroProperyData();
            tHeroProperty.m_sHeroName = sHeroName;
            tHeroProperty.m_bIsPlayer = false;
            tHeroProperty.InitBaseProperty();
            return tHeroProperty;
        }

        /// <summary>
        /// Builds a PvP enemy instance and caches it, replacing any entry for the name; m_bIsPvp
        /// forces the PvP path whatever the current field is.
        /// </summary>
        public static CSHeroProperyData InitPvpProperty(string sHeroName) //初始化pvp信息
        {
            CSHeroProperyData tHeroProperty = new CSHeroProperyData();
            tHeroProperty.m_sHeroName = sHeroName;
            tHeroProperty.m_bIsPlayer = false;
            tHeroProperty.m_bIsPvp = true;
            tHeroProperty.InitBaseProperty();
            ms_PvPEnemyHeroPropertyData[sHeroName] = tHeroProperty;
            return tHeroProperty;
        }

        /// <summary>
        /// 初始化英雄基础属性
        /// </summary>
        public void InitBaseProperty()
        {
            CSPropertyData tProperty = new CSPropertyData(m_sHeroName);
            tProperty.SetBaseProperty();
            m_BaseProperty = tProperty;
        }

        /// <summary>
        /// 更新等级属性
        /// </summary>
        public void UpDateLevelProperty()
        {
            CSPropertyData tProperty;
            if (m_LevelProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName);
                m_LevelProperty = tProperty;
            }
            else
            {
                tProperty = m_LevelProperty;
            }
            int uLevel = 1;
            CSHeroData tHeroData = CSHeroData.GetHeroData(m_sHeroName);
            if (tHeroData != null)
            {
                uLevel = tHeroData.f_uCurHeroLevel;
                int uStarLevel = tHeroData.f_uStarLevel;
            }
            tProperty.SetLevelProperty(uLevel);
        }

        /// <summary>
        /// 更新星级属性
        /// </summary>
        public void UpDateStarLevelProperty(int uStarLevel)
        {
            CSPropertyData tProperty;
            if (m_StarProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName);
                m_StarProperty = tProperty;
            }
            else
            {
                tProperty = m_StarProperty;
            }
            tProperty.SetStarLevelProperty(uStarLevel);
        }

        /// <summary>
        /// 阶级属性更新
        /// </summary>
        /// <param name="uStage"></param>
        public void UpdateStageProperty(int uStage)
        {
            CSPropertyData tProperty;
            if (m_StageProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName);
                m_StageProperty = tProperty;
            }
            else
            {
                tProperty = m_StageProperty;
            }
            tProperty.SetStageProperty(uStage);
        }

        /// <summary>
        /// 更新镶嵌属性
        /// </summary>
        public void UpdateInlayProperty()
        {
            CSPropertyData tProperty;
            if (m_InlayProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName, m_BaseProperty);
                m_InlayProperty = tProperty;
            }
            else
            {
                tProperty = m_InlayProperty;
            }
            tProperty.SetInlayLevelProperty();
        }

        /// <summary>
        /// Rune layer, built with the base layer on first use; GetProperty reads its values as
        /// percentages.
        /// </summary>
        public void UpdateRuneInlayProperty()
        {
            CSPropertyData tProperty;
            if (m_RuneInlayProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName, m_BaseProperty);
                m_RuneInlayProperty = tProperty;
            }
            else
            {
                tProperty = m_RuneInlayProperty;
            }
            tProperty.SetRuneInplyProperty();
        }

        /// <summary>
        /// 更新种族羁绊属性
        /// </summary>
        public void UpdateRaceYokePropertyBegin()
        {
            CSPropertyData tProperty;
            if (m_RaceYokeProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName, m_BaseProperty);
                m_RaceYokeProperty = tProperty;
            }
            else
            {
                tProperty = m_RaceYokeProperty;
            }

            tProperty.InitRaceYokeProperty();
        }

        /// <summary>
        /// Applies one bond type and value to the race-bond layer, creating the layer first if
        /// needed; GetProperty reads the result as a fraction, and only in battle scenes.
        /// </summary>
        public void UpdateRaceYokeProperty(string sProType, int uValue)
        {
            CSPropertyData tProperty;
            if (m_RaceYokeProperty == null)
            {
                tProperty = new CSPropertyData(m_sHeroName, m_BaseProperty);
                m_RaceYokeProperty = tProperty;
            }
            else
            {
                tProperty = m_RaceYokeProperty;
            }

            tProperty.SetRaceYokeProperty(sProType, uValue);
        }

        /// <summary>
        /// 谋士技能种族羁绊
        /// </summary>
        public CSPropertyData RaceYokePropertyCounsellorSkill
        {
            get { return m_RaceYokePropertyCounsellorSkill; }
            set { m_RaceYokePropertyCounsellorSkill = value; }
        }

        /// <summary>
        /// Unlike the race-bond pair, this runs InitRaceYokeProperty and then SetRaceYokeProperty
        /// on every call.
        /// </summary>
        public void UpdateRaceYokePropertyCounsellorSkill(string sProType, int uValue)
        {
            CSPropertyData tProperty;
            if (m_RaceYokePropertyCounsellorSkill == null)
            {
                tProperty = new CSPropertyData(m_sHeroName, m_BaseProperty);
                m_RaceYokePropertyCounsellorSkill = tProperty;
            }
            else
            {
                tProperty = m_RaceYokePropertyCounsellorSkill;
            }

            tProperty.InitRaceYokeProperty();
            tProperty.SetRaceYokeProperty(sProType, uValue);
        }

        /// <summary>
        /// Builds a preview of HP, ATK and Avoid, under the three literal keys, for a star or level
        /// change. It uses only the player level table, the per-hero proportion and the star ratio;
        /// the base, stage, inlay and bond layers are ignored. An unknown sType returns null.
        /// </summary>
        public Dictionary<string, string> GetChangPro(int preLevel, int curLevel, string sType = "RisingStar")
        {
            // sType= RisingStar		//升星   Upgrade		//升级
            // preLevel 升星前的星级
            Dictionary<string, string> tPro = new Dictionary<string, string>();//只需要生命值，攻击，防御
            if (sType == "RisingStar")
            {
                // preLevel is raised to at least 1 and curLevel lowered to at most 5; the hero's
                // current level stays fixed for both values.
                if (preLevel < 1)
                    preLevel = 1;
                if (curLevel > 5)
                    curLevel = 5;

                CSHeroData tHeroData = CSHeroData.GetHeroData(m_sHeroName);
                int uLevel = tHeroData.f_uCurHeroLevel;

                // Each entry holds "old,new" as two formatted floats.
                CSHeroLevelBasePropertyCfg tHeroLevelBasePropertyCfg = CSHeroLevelBasePropertyCfg.GetData(uLevel);
                CSHeroPropertyProportionCfg tHeroPropertyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);
                float _preValue = 0;
                float _curValue = 0;
                _preValue = tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_MaxHp) * tHeroPropertyProportionCfg.f_fHpRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(preLevel);
                _curValue = tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_MaxHp) * tHeroPropertyProportionCfg.f_fHpRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(curLevel);
                tPro.Add("生命值", _preValue + "," + _curValue); //EProperty.eP_MaxHp			//HP
                _preValue = tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_ATK) * tHeroPropertyProportionCfg.f_fAtkRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(preLevel);
                _curValue = tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_ATK) * tHeroPropertyProportionCfg.f_fAtkRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(curLevel);
                tPro.Add("攻击", _preValue + "," + _curValue);	//EProperty.eP_ATK					//ATK
                _preValue = tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_Avoid) * tHeroPropertyProportionCfg.f_fAvdioRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(preLevel);
                _curValue = tHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_Avoid) * tHeroPropertyProportionCfg.f_fAvdioRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(curLevel);
                tPro.Add("防御", _preValue + "," + _curValue);	//EProperty.eP_Avoid				//DP
            }
            else if (sType == "Upgrade")
            {
                // preLevel is raised to at least 1 and curLevel lowered to at most 100; the
                // current star level stays fixed for both values.
                if (preLevel < 1)
                    preLevel = 1;
                if (curLevel > 100)
                    curLevel = 100;

                CSHeroData tHeroData = CSHeroData.GetHeroData(m_sHeroName);
                int uStarLevel = tHeroData.f_uStarLevel;


                CSHeroLevelBasePropertyCfg tPreHeroLevelBasePropertyCfg = CSHeroLevelBasePropertyCfg.GetData(preLevel);
                CSHeroLevelBasePropertyCfg tCurHeroLevelBasePropertyCfg = CSHeroLevelBasePropertyCfg.GetData(curLevel);
                CSHeroPropertyProportionCfg tHeroPropertyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);

                float _preValue = 0;
                float _curValue = 0;
                _preValue = tPreHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_MaxHp) * tHeroPropertyProportionCfg.f_fHpRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(uStarLevel);
                _curValue = tCurHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_MaxHp) * tHeroPropertyProportionCfg.f_fHpRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(uStarLevel);
                // Stats that do not change are left out. Each kept entry is the difference rounded
                // to one decimal, with a trailing space. Example: 120.34 to 135.71 gives
                // Round(1357.1 - 1203.4) / 10 = 15.4, stored as "15.4 ".
                if ((_curValue - _preValue) != 0)
                {
                    string sValue = (Mathf.Round((_curValue * 10 - _preValue * 10)) / 10) + " ";
                    tPro.Add("生命值", sValue);
                }

                _preValue = tPreHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_ATK) * tHeroPropertyProportionCfg.f_fAtkRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(uStarLevel);
                _curValue = tCurHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_ATK) * tHeroPropertyProportionCfg.f_fAtkRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(uStarLevel);
                if ((_curValue - _preValue) != 0)
                {
                    string sValue = (Mathf.Round((_curValue * 10 - _preValue * 10)) / 10) + " ";
                    tPro.Add("攻击", sValue);
                }

                _preValue = tPreHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_Avoid) * tHeroPropertyProportionCfg.f_fAvdioRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(uStarLevel);
                _curValue = tCurHeroLevelBasePropertyCfg.GetProperty(EProperty.eP_Avoid) * tHeroPropertyProportionCfg.f_fAvdioRadio * tHeroPropertyProportionCfg.GetRisingStarRadio(uStarLevel);
                if ((_curValue - _preValue) != 0)
                {
                    string sValue = (Mathf.Round((_curValue * 10 - _preValue * 10)) / 10) + " ";
                    tPro.Add("防御", sValue);
                }
            }
            else
            {
                return null;
            }

            return tPro;
        }

        /// <summary>
        /// 士兵战力
        /// </summary>
        /// <param name="sHeroName"></param>
        public static int GetSoliderFightValue(string sHeroName)
        {
            float fAtk = 0;
            float fMaxHp = 0;
            CSHeroData tHeroData = CSHeroData.GetHeroData(sHeroName);
            CSHeroProperyData tHeroPro = CSHeroProperyData.GetData(sHeroName);
            CSSoldierCfg tSoldierCfg = CSSoldierCfg.GetData(sHeroName);
            int uLevel = 0;
            if (tHeroData != null)
            {
                uLevel = tHeroData.f_uCurHeroLevel;
            }
            if (tHeroPro != null)
            {
                fAtk = tHeroPro.f_fATK;
                fMaxHp = tHeroPro.f_fMaxHP;
            }

            int uResiduUseMP = 0;
            if (CSHeroSkillData.CheckIsHaveSkill(sHeroName + 2, true))
            {
                uResiduUseMP = 100;
            }

            float fFightvalue = ((fAtk + fMaxHp) / (tSoldierCfg.f_uArmsDamageFortMP / tSoldierCfg.f_uRefreshNum)) * 10f + 100 + uResiduUseMP;
            return Mathf.CeilToInt(fFightvalue);
        }

        /// <summary>
        /// 获取人物属性
        /// </summary>
        /// <param name="sHeroName"></param>
        /// <param name="bIsPlayer"></param>
        /// <returns></returns>
        public static CSHeroProperyData GetData(string sHeroName, bool bIsPlayer = true)
        {
            if (bIsPlayer)
            {
                if (ms_PlayerHeroPropertyData.ContainsKey(sHeroName))
                {
                    return ms_PlayerHeroPropertyData[sHeroName];
                }
                else
                {
                    InitProperty(sHeroName);
                    return ms_PlayerHeroPropertyData[sHeroName];
                }
            }
            else
            {
                if (ms_EnemyHeroPropertyData.ContainsKey(sHeroName))
                {
                    return ms_EnemyHeroPropertyData[sHeroName];
                }
                else
                {
                    InitProperty(sHeroName);
                    return ms_EnemyHeroPropertyData[sHeroName];
                }
            }

        }

        /// <summary>
        /// Reads the PvP enemy cache and builds a missing entry through InitPvpProperty; the player
        /// and enemy caches are not touched.
        /// </summary>
        public static CSHeroProperyData GetPveEnemyData(string sHeroName)
        {
            if (ms_PvPEnemyHeroPropertyData.ContainsKey(sHeroName))
            {
                return ms_PvPEnemyHeroPropertyData[sHeroName];
            }
            else
            {
                InitPvpProperty(sHeroName);
                return ms_PvPEnemyHeroPropertyData[sHeroName];
            }

        }

        /// <summary>
        /// After this, GetData and GetPveEnemyData rebuild entries from the current hero data on
        /// next access.
        /// </summary>
        public static void ClearData()
        {
            if (ms_PlayerHeroPropertyData != null)
            {
                ms_PlayerHeroPropertyData.Clear();
            }

            if (ms_EnemyHeroPropertyData != null)
            {
                ms_EnemyHeroPropertyData.Clear();
            }

            if (ms_PvPEnemyHeroPropertyData != null)
            {
                ms_PvPEnemyHeroPropertyData.Clear();
            }
        }

    }
}
