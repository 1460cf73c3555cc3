/*
 * Tracks a fort's magic points as three pools (strategy, prosperous and up-fort), each credited
 * through its own scale factor and summed into one current value held against a maximum. The
 * constructor sets the maximum and the starting value from config, the field id, account tech and
 * the battle counsellor. StartRecoverMp then registers battle ticks that raise a gear level and
 * credit recovery each second. Player recovery goes to MagicValueBounce, which drips points in one
 * at a time on a separate bounce tick and drives the magic-value UI, while other teams get the
 * amount added at once. Changes are pushed to the owning team through RefreshMP, and spending
 * draws only on the strategy pool.
 */
namespace GameLogic.ConcretEntity.Building.Fort
{
    using GameEngine.Tick;
    using GameLogic.Config;
    using GameLogic.Framework;
    using GameLogic.Guide;
    using GameLogic.Item.Counsellor;
    using GameLogic.Scene;
    using GameLogic.Scene.BattleScene;
    using GameLogic.UI.Demo2Scene.Fort;
    using System;
    using UnityEngine;

    internal class CSFortMp
    {
        private int m_uMpNum;
        private float m_fStrategyScale = 1f;
        private int m_uCurGear = 1;
        private CSFort m_fort;
        private CSTeam m_team;
        private CSFortMPCategories m_StrategyMp;
        private CSFortMPCategories m_ProsperousMp;
        private CSFortMPCategories m_UpFortMp;
        private CSTick m_RecoverMpTick;
        private CSTick m_GearTick;
        private CSTick m_MpBounceTick;
        private CSTick m_testRecoverMpTick;
        private float m_fMaxMP;
        private int m_uPreMP;
        private int m_GatherRecoverMp;
        private int m_FortRecoverMp;
        private int m_uUpgradeConMP;
        public static int CurMagicRecover;
        public static int CurDex;
        private int m_uCurTechLevel;
        private float m_fProsperousScale;
        private float m_fUpFortScal;
        private int m_uRecoverMpTime;
        private float m_fRecoverMpValue;
        private int m_uAllGear;
        private int m_uInterValTime;
        private int m_uRecoverValue;
        private bool m_bBestRefresh;
        private string m_sFieldType;
        public static bool ms_bUpgradeAddMp;

        public CSFortMp(CSFort fort)
        {
            this.m_fort = fort;
            this.m_team = this.m_fort.f_ownTeam;
            string fortName = CSSceneMgr.f_sCurFieldId;
            this.m_sFieldType = CSSceneMgr.f_sCurFieldId;
            // Only the player's fort gets the FightGoldHill level-8 limit or the counsellor bonus;
            // other teams use the level-1 limit.
            if (this.m_fort.team.f_bIsPlayer)
            {
                if (this.m_sFieldType.Contains("FightGoldHill"))
                {
                    this.m_fMaxMP = CSFortLevelCfg.GetData(8f).f_uLimitMP;
                }
                else
                {
                    this.m_fMaxMP = CSFortLevelCfg.GetData(1f).f_uLimitMP;
                }
                if (CSCounsellor._sOnBattleCounsellorName != null)
                {
                    CSCounsellorCfg cfg = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);
                    for (int i = 0; i < cfg.addInfoNum; i++)
                    {
                        string strPartName;
                        string strSkillName;
                        float fSkillAddInfo;
                        cfg.GetASkillAddInfo(i, out strPartName, out strSkillName, out fSkillAddInfo);
                        // Each matching skill entry multiplies the limit by (1 + bonus) and
                        // truncates, so entries compound: 1000 with two 0.1 entries becomes 1100,
                        // then 1210.
                        if (strPartName.Contains("魔法") && strSkillName.Contains("上限"))
                        {
                            float newMaxMP = this.m_fMaxMP + (this.m_fMaxMP * fSkillAddInfo);
                            this.m_fMaxMP = (int) newMaxMP;
                        }
                    }
                }
            }
            else
            {
                this.m_fMaxMP = CSFortLevelCfg.GetData(1f).f_uLimitMP;
            }
            // Later assignments override earlier ones: the field default, then the account's
            // initial-MP tech, then the collect guide, then the field-id switch. On "pvp0", for
            // example, the PVP config value wins whatever the tech says.
            float initMP = 0f;
            if (this.m_sFieldType.Contains("FightThreeHeadsDragon"))
            {
                initMP = CSActivitiesValueCfg.GetData("三头蛇魔法值").f_fNum;
            }
            else
            {
                initMP = CSBattleValueCfg.GetData("关卡初始魔法值").num;
            }
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("初始魔法值"))
            {
                string strInitTech = SCR_AccountDataMgr.f_dicUserFinalOwn["初始魔法值"];
                initMP = (int) CSTechnologyCfg.GetData(strInitTech).f_fValue;
            }
            if (CSGuideTrigger.ms_bCollectGuide)
            {
                initMP = CSSoldierCfg.GetData("采矿兵").f_uArmsDamageFortMP;
            }
            string curFieldId = fortName;
            switch (curFieldId)
            {
                case "test":
                    initMP = 5000000f;
                    break;

                case "autoTest":
                    initMP = 500f;
                    break;

                case "pvp1":
                case "pvp2":
                case "pvp3":
                case "pvp0":
                    initMP = (int) CSPVPValueCfg.GetData("魔法值").f_fPVPValue;
                    break;
            }
            this.m_uCurTechLevel = 0;
            CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            // Each pool starts at its own scale times initMP, the same split that every later
            // addition uses.
            this.m_StrategyMp = new CSFortMPCategories(this.m_fStrategyScale * initMP);
            this.m_UpFortMp = new CSFortMPCategories(this.m_fUpFortScal * initMP);
            this.m_ProsperousMp = new CSFortMPCategories(this.m_fProsperousScale * initMP);
            this.RefreshMP(initMP, this.m_fMaxMP);
            // The upgrade cost sent here is for tech level 1, the level after the starting 0.
            this.RefreshUpConsumeMP(CSFortLevelRelationMagicCfg.GetData(this.m_uCurTechLevel + 1).f_uConsumeValue);
        }

        /// <summary>
        /// Always credits through RecoverMPImmiediately, so the amount skips the headroom clamp,
        /// counsellor boost and bounce handling of RecoverMP. With bIsGather, the amount and the
        /// current m_uMpNum are first reported to the Unity side.
        /// </summary>
        public void GM_RecoverMP(int uDmg, bool bIsGather = false, bool bIsGuide = false)
        {
            if (bIsGather)
            {
                CSDll2Unity.SetRecoverMP(this.m_fort.f_uEntityId, uDmg, this.m_team.f_bIsPlayer, this.m_uMpNum, bIsGuide);
            }
            this.RecoverMPImmiediately(uDmg);
        }

        /// <summary>
        /// Sets a bounce rate rather than adding MP. Any running bounce tick is dropped, the
        /// request is capped at 50 and reduced by the population step, and a new tick then adds one
        /// point per firing. Example: uAddMP 80 is capped to 50. With f_fRate 3 and a step
        /// reduction of 10, popSteps is 2, so recoverRate is 50 - 20 = 30 and the tick fires every
        /// 33 ms.
        /// </summary>
        private void MagicValueBounce(int uCurMP, int uAddMP)
        {
            this.UnRegisterBounceTick();
            if (uAddMP > 50)
            {
                // m_uPreMP records the value from before the capped addition.
                this.m_uPreMP = uCurMP - 50;
                uAddMP = 50;
            }
            else
            {
                this.m_uPreMP = uCurMP - uAddMP;
            }
            // On pvp fields the rate is forced to 0, so no new bounce tick is registered and the
            // old one stays dropped.
            if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
            {
                uAddMP = 0;
            }
            if ((this.m_MpBounceTick == null) && (uAddMP != 0))
            {
                float stepReduction = CSBattleValueCfg.GetData("每阶降低数目").f_fNum;
                float popSteps = SCR_SetPopulationText.f_instance.f_fRate - 1f;
                int recoverRate = uAddMP - (((int) popSteps) * ((int) stepReduction));
                if (recoverRate <= 0)
                {
                    recoverRate = 0;
                }
                // These are static, so they hold the rate and population step from whichever fort
                // set them last.
                CurMagicRecover = recoverRate;
                CurDex = (int) popSteps;
                if (recoverRate > 0)
                {
                    // Interval 1000/recoverRate ms spreads recoverRate one-point additions over about a second;
                    // the recoverRate > 0 guard keeps this from dividing by zero.
                    this.m_MpBounceTick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTickMpBounce), 1000 / recoverRate);
                }
            }
        }

        /// <summary>
        /// Fires every m_uInterValTime seconds. Each firing raises the gear by one, which adds
        /// m_uRecoverValue to the per-second recovery, until m_uAllGear is reached and the tick
        /// unregisters.
        /// </summary>
        private void OnTickRecoverGear()
        {
            if (this.m_uCurGear < this.m_uAllGear)
            {
                this.m_uCurGear++;
            }
            else
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_GearTick);
            }
        }

        /// <summary>
        /// Adds at most one point per firing, split across the pools by their scales. The tick is
        /// not removed here; it ends when MagicValueBounce or StopRecoverMP unregisters it.
        /// </summary>
        private void OnTickMpBounce()
        {
            float curMP = (this.m_StrategyMp.f_fMp + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp;
            // step is the headroom capped at 1: with 0.4 headroom it adds 0.4, and with none it
            // adds nothing.
            float step = Mathf.Min(1f, this.m_fMaxMP - curMP);
            if (step > 0f)
            {
                this.m_StrategyMp.AddMp(this.m_fStrategyScale * step);
                this.m_ProsperousMp.AddMp(this.m_fProsperousScale * step);
                this.m_UpFortMp.AddMp(this.m_fUpFortScal * step);
            }
            // While more than one point of headroom remains, the UI gets curMP from before this
            // firing's addition. With 0 < gap <= 1 it gets curMP + 1, and at or over the maximum
            // it gets the maximum.
            if ((this.m_fMaxMP - curMP) > 1f)
            {
                SCR_SetCurMagicValue.f_instance.MagicValueBounce((int) curMP, (int) this.m_fMaxMP);
            }
            if (((this.m_fMaxMP - curMP) <= 1f) && ((this.m_fMaxMP - curMP) > 0f))
            {
                curMP++;
                SCR_SetCurMagicValue.f_instance.MagicValueBounce((int) curMP, (int) this.m_fMaxMP);
            }
            if (curMP >= this.m_fMaxMP)
            {
                curMP = this.m_fMaxMP;
                SCR_SetCurMagicValue.f_instance.MagicValueBounce((int) curMP, (int) this.m_fMaxMP);
            }
        }

        /// <summary>
        /// Per-second recovery is gear × per-gear value, plus per-gatherer MP × the current
        /// gatherer count, plus tech regeneration (base + level × extra), plus the fort level's
        /// regeneration. Example: gear 2 × 3, two gatherers × 5, tech level 1 with base 4 and extra
        /// 2, and fort 10 give 6 + 10 + 6 + 10 = 32. That result is stored in m_uMpNum and reported
        /// as a gather.
        /// </summary>
        private void OnTickRecoverMp()
        {
            int gatherCount = this.m_team.f_lstGatherMembers.Count;
            int techReg = CSFortLevelRelationMagicCfg.GetData(this.m_uCurTechLevel).f_uSecondRecover + (this.m_uCurTechLevel * CSFortLevelRelationMagicCfg.GetData(this.m_uCurTechLevel).f_uExtraValue);
            int fortReg = CSFortLevelCfg.GetData(this.m_fort.f_fFortLevel).f_uSecondRecovery;
            this.m_uMpNum = (this.m_uCurGear * this.m_uRecoverValue) + (this.m_GatherRecoverMp * gatherCount) + techReg + fortReg;
            this.RecoverMP(this.m_uMpNum, true, false, false);
        }

        /// <summary>
        /// Fires every configured interval and adds the configured amount, capped at the headroom
        /// below the maximum.
        /// </summary>
        private void OnTickRecoverMpTest()
        {
            float addMp = Mathf.Min((this.m_fMaxMP - this.GetCurMP(0)), this.m_fRecoverMpValue);
            this.m_StrategyMp.AddMp((int) (this.m_fStrategyScale * addMp));
            this.m_ProsperousMp.AddMp(this.m_fProsperousScale * addMp);
            this.m_UpFortMp.AddMp(this.m_fUpFortScal * addMp);
            // The strategy pool is truncated to int before summing, here and in the other
            // direct-add paths, so the refreshed value can drop fractions the pool still holds.
            float newMP = ((((int) this.m_StrategyMp.f_fMp) + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp);
            this.RefreshMP(newMP, this.m_fMaxMP);
        }

        /// <summary>
        /// Reports to the Unity side when bIsGather, then credits either immediately or through the
        /// clamped path in RecoverMP(int).
        /// </summary>
        public void RecoverMP(int uDmg, bool bIsGather = false, bool bIsGuide = false, bool bImmediate = false)
        {
            if (bIsGather)
            {
                CSDll2Unity.SetRecoverMP(this.m_fort.f_uEntityId, uDmg, this.m_team.f_bIsPlayer, this.m_uMpNum, bIsGuide);
            }
            if (bImmediate)
            {
                this.RecoverMPImmiediately(uDmg);
            }
            else
            {
                this.RecoverMP(uDmg);
            }
        }

        /// <summary>
        /// Clamps the addition to the headroom below the maximum; at or over the maximum, uDmg
        /// becomes 0. For the player, uDmg then only sets the bounce rate, while other teams have
        /// the clamped amount added to the pools at once.
        /// </summary>
        public void RecoverMP(int uDmg)
        {
            float addMp = uDmg;
            float curMP = (this.m_StrategyMp.f_fMp + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp;
            if (curMP >= this.m_fMaxMP)
            {
                uDmg = 0;
                addMp = 0f;
                curMP = this.m_fMaxMP;
            }
            else if ((curMP + addMp) > this.m_fMaxMP)
            {
                addMp = this.m_fMaxMP - curMP;
            }
            if (this.m_team.f_bIsPlayer)
            {
                if (CSCounsellor._sOnBattleCounsellorName != null)
                {
                    CSCounsellorCfg cfg = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);
                    for (int i = 0; i < cfg.addInfoNum; i++)
                    {
                        string strPartName;
                        string strSkillName;
                        float fSkillAddInfo;
                        cfg.GetASkillAddInfo(i, out strPartName, out strSkillName, out fSkillAddInfo);
                        // Each counsellor recovery-speed entry scales uDmg by (1 + bonus) with
                        // truncation: 10 with 0.5 becomes 15.
                        if (strPartName.Contains("魔法") && strSkillName.Contains("恢复速度"))
                        {
                            float boostedDmg = uDmg + (uDmg * fSkillAddInfo);
                            uDmg = (int) boostedDmg;
                        }
                    }
                }
                else if (this.m_sFieldType.Contains("FightThreeHeadsDragon"))
                {
                    // This zero applies only when no counsellor is in battle, since it sits in the
                    // else branch.
                    uDmg = 0;
                }
                // The clamped amount goes in as the current-MP argument and uDmg as the rate, so a
                // full fort passes 0 and only the old bounce tick is dropped.
                this.MagicValueBounce((int) addMp, uDmg);
            }
            else
            {
                this.m_StrategyMp.AddMp((int) (this.m_fStrategyScale * addMp));
                this.m_ProsperousMp.AddMp(this.m_fProsperousScale * addMp);
                this.m_UpFortMp.AddMp(this.m_fUpFortScal * addMp);
                float newMP = ((((int) this.m_StrategyMp.f_fMp) + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp);
                this.RefreshMP(newMP, this.m_fMaxMP);
            }
        }

        /// <summary>
        /// Adds the full amount to the pools by their scales without RecoverMP's headroom clamp,
        /// then refreshes.
        /// </summary>
        public void RecoverMPImmiediately(int uDmg)
        {
            float addMp = uDmg;
            this.m_StrategyMp.AddMp((int) (this.m_fStrategyScale * addMp));
            this.m_ProsperousMp.AddMp(this.m_fProsperousScale * addMp);
            this.m_UpFortMp.AddMp(this.m_fUpFortScal * addMp);
            float newMP = ((((int) this.m_StrategyMp.f_fMp) + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp);
            this.RefreshMP(newMP, this.m_fMaxMP);
        }

        /// <summary>
        /// Reads the gear count, gear interval and per-gear value first, because OnTickRecoverGear
        /// and OnTickRecoverMp use them. Each tick is registered only while its field is null, so
        /// repeated calls do not stack ticks.
        /// </summary>
        public void StartRecoverMp()
        {
            this.m_uAllGear = I_Unity2Dll.RetBattleValueCfgNum("基地魔法值恢复总档");
            this.m_uInterValTime = I_Unity2Dll.RetBattleValueCfgNum("基地魔法值每档提升时间");
            this.m_uRecoverValue = I_Unity2Dll.RetBattleValueCfgNum("基地魔法值每档提升数值");
            if (this.m_GearTick == null)
            {
                this.m_GearTick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTickRecoverGear), 1000 * this.m_uInterValTime);
            }
            if (this.m_RecoverMpTick == null)
            {
                this.m_RecoverMpTick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTickRecoverMp), 1000);
            }
            this.m_FortRecoverMp = I_Unity2Dll.RetBattleValueCfgNum("基地产生魔法");
            this.m_GatherRecoverMp = I_Unity2Dll.RetBattleValueCfgNum("采集兵每次采集魔法值");
            // The config interval is in seconds; × 1000 converts it to tick milliseconds, as with
            // the gear interval.
            this.m_uRecoverMpTime = I_Unity2Dll.RetBattleValueCfgNum("恢复魔法值间隔") * 1000;
            this.m_fRecoverMpValue = I_Unity2Dll.RetBattleValueCfgNum("恢复魔法值");
            // A zero or negative interval leaves the periodic top-up off.
            if ((this.m_uRecoverMpTime > 0) && (this.m_testRecoverMpTick == null))
            {
                this.m_testRecoverMpTick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTickRecoverMpTest), this.m_uRecoverMpTime);
            }
        }

        /// <summary>
        /// Unregisters the recover, gear, test and bounce ticks.
        /// </summary>
        public void StopRecoverMP()
        {
            if (this.m_RecoverMpTick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_RecoverMpTick);
            }
            if (this.m_GearTick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_GearTick);
            }
            if (this.m_testRecoverMpTick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_testRecoverMpTick);
                this.m_testRecoverMpTick = null;
            }
            this.UnRegisterBounceTick();
        }

        private void UnRegisterBounceTick()
        {
            if (this.m_MpBounceTick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_MpBounceTick);
                this.m_MpBounceTick = null;
            }
        }

        /// <summary>
        /// Truncates both values to int for the team, which also gets the cached upgrade cost. For
        /// other teams, when enemy info display is on, the per-pool values go to a label.
        /// </summary>
        public void RefreshMP(float fCurMP, float fMaxMP)
        {
            this.m_team.RefreshMP((int) fCurMP, (int) fMaxMP, this.m_uUpgradeConMP);
            if (!this.m_team.f_bIsPlayer && ((SCR_EnemyMP.f_instance != null) && CSBattleMgr.ms_bShowEnemyInfo))
            {
                object[] args = new object[] { "出兵：", this.m_StrategyMp.f_fMp, " 科技：", this.m_ProsperousMp.f_fMp, " 基地：", this.m_UpFortMp.f_fMp };
                SCR_EnemyMP.f_instance.SetLable(string.Concat(args));
            }
        }

        /// <summary>
        /// Caches the cost so that every later RefreshMP resends it to the team.
        /// </summary>
        public void RefreshUpConsumeMP(int uConsumeMP)
        {
            this.m_uUpgradeConMP = uConsumeMP;
            this.m_team.RefreshUpConsumeMP(uConsumeMP);
        }

        /// <summary>
        /// Changes only the level OnTickRecoverMp uses for tech regeneration; the maximum and the
        /// upgrade cost are left as they were.
        /// </summary>
        public void TechUpgrade(int uLevel)
        {
            this.m_uCurTechLevel = uLevel;
        }

        /// <summary>
        /// Only the strategy pool is checked, whatever uType is.
        /// </summary>
        public bool IsHaveEnoughMP(float fMP, int uType = 1)
        {
            return this.m_StrategyMp.CheckEnough(fMP);
        }

        /// <summary>
        /// Spends from the strategy pool alone, then refreshes with the three-pool total.
        /// </summary>
        public void UseMP(float fMP, int uType = 1)
        {
            this.m_StrategyMp.UseMp(fMP);
            float curMp = ((this.m_StrategyMp.f_fMp + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp);
            this.RefreshMP(curMp, this.m_fMaxMP);
        }

        /// <summary>
        /// 0 returns the total, 1 strategy, 2 up-fort and 3 prosperous; any other value returns 0.
        /// </summary>
        public float GetCurMP(int uType = 0)
        {
            switch (uType)
            {
                case 0:
                    return ((this.m_StrategyMp.f_fMp + this.m_UpFortMp.f_fMp) + this.m_ProsperousMp.f_fMp);

                case 1:
                    return this.m_StrategyMp.f_fMp;

                case 2:
                    return this.m_UpFortMp.f_fMp;

                case 3:
                    return this.m_ProsperousMp.f_fMp;
            }
            return 0f;
        }

        /// <summary>
        /// Only a change of state acts, so repeating the same value never adds or removes the
        /// prosperous and up-fort pools twice in the strategy pool's enjoy list.
        /// </summary>
        public void SetBestRefreshState(bool bState)
        {
            if (bState != this.m_bBestRefresh)
            {
                if (bState)
                {
                    this.m_bBestRefresh = true;
                    this.m_StrategyMp.AddEnjoyCategories(this.m_ProsperousMp);
                    this.m_StrategyMp.AddEnjoyCategories(this.m_UpFortMp);
                }
                else
                {
                    this.m_bBestRefresh = false;
                    this.m_StrategyMp.DelEnjoyCategories(this.m_ProsperousMp);
                    this.m_StrategyMp.DelEnjoyCategories(this.m_UpFortMp);
                }
            }
        }

        /// <summary>
        /// Recomputes the maximum for the given fort level with the same compounding counsellor
        /// bonus as the constructor, but with no player check. Example: a limit of 1000 with a 0.2
        /// bonus gives 1200.
        /// </summary>
        public void SetFortMaxMp(float uFortLevel)
        {
            this.m_fMaxMP = CSFortLevelCfg.GetData(uFortLevel).f_uLimitMP;
            if (CSCounsellor._sOnBattleCounsellorName != null)
            {
                CSCounsellorCfg cfg = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);
                for (int i = 0; i < cfg.addInfoNum; i++)
                {
                    string strPartName;
                    string strSkillName;
                    float fSkillAddInfo;
                    cfg.GetASkillAddInfo(i, out strPartName, out strSkillName, out fSkillAddInfo);
                    if (strPartName.Contains("魔法") && strSkillName.Contains("上限"))
                    {
                        float newMaxMP = this.m_fMaxMP + (this.m_fMaxMP * fSkillAddInfo);
                        this.m_fMaxMP = (int) newMaxMP;
                    }
                }
            }
            // When ms_bUpgradeAddMp is set, the gap between the new maximum and the current total
            // is added to the pools, split by their scales.
            if (ms_bUpgradeAddMp)
            {
                float changeMagicValue = this.m_fMaxMP - this.GetCurMP(0);
                this.m_StrategyMp.AddMp((int) (this.m_fStrategyScale * changeMagicValue));
                this.m_ProsperousMp.AddMp(this.m_fProsperousScale * changeMagicValue);
                this.m_UpFortMp.AddMp(this.m_fUpFortScal * changeMagicValue);
                changeMagicValue = ((((int) this.m_StrategyMp.f_fMp) + this.m_ProsperousMp.f_fMp) + this.m_UpFortMp.f_fMp);
                this.RefreshMP(changeMagicValue, this.m_fMaxMP);
            }
        }

        /// <summary>
        /// Holds the last per-second recovery computed by OnTickRecoverMp, which is also sent with
        /// gather reports.
        /// </summary>
        public int f_uMpNum
        {
            get
            {
                return this.m_uMpNum;
            }
        }

        /// <summary>
        /// The setter stores the value as given, with no counsellor bonus and no refresh.
        /// </summary>
        public float f_fMaxMP
        {
            get
            {
                return this.m_fMaxMP;
            }
            set
            {
                this.m_fMaxMP = value;
            }
        }
    }
}
