/*
 * Holds a fort's combat and economy state. The constructor builds HP, attack, ranges, speed and
 * the starting fort level from battlefield, building, technology and counsellor config.
 * OnDamageEnd then handles each hit: it refreshes the HP display, may pause the game with a low-HP
 * warning, and spawns smoke and stone or gold particles at the fort's hit points. MP calls go to a
 * CSFortMp owned by this object, whose maximum follows the fort level. An upgrade runs in two
 * steps: UpgradeLevel pays MP and registers a tick, and that tick calls FortUpgradeFinish;
 * m_bUpLeveling blocks a second upgrade in between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.TaskGoal;
using GameLogic.Scene.BattleScene;
using GameLogic.Item.Counsellor;
using GameLogic.Scene;
using GameLogic.Common;
using GameLogic.Item;
using GameLogic.InitData;
using GameLogic.UI.Demo2Scene.Fort;
using GameLogic.Fight.Attacker;
using GameEngine.Tick;


namespace GameLogic.ConcretEntity.Building.Fort
{
    /// <summary>
    /// Inherited fields such as m_fMaxHP, m_fCurHP, m_fATK and the range values are filled in by
    /// the constructor here and exposed through the read-only properties at the end.
    /// </summary>
    class CSFortProperty : CSBaseAttackerProperty
    {
        private CSFort m_fort;

        //基地的魔法值对象
        private CSFortMp m_fortMP;

        //基地升级计时器
        private CSTick m_tickLevel;

        //基地被攻击金石爆炸计时器
        private CSTick m_tickStoneEffect;

        //基地受击特效点                
        private List<Vector3> m_lstSufferRemovePoint;         
        /// <summary>
        /// Both hit-point lists are filled on the first hit. This list stays whole for the
        /// repeating stone or gold bursts, while m_lstSufferRemovePoint loses each point once smoke
        /// is placed there, so smoke never repeats a spot.
        /// </summary>
        private List<Vector3> m_lstSufferPoint;

        //是否创建满血受击特效
        private bool m_bCreateSufferEffect1 = true;

        //是否创建2/3血受击特效
        private bool m_bCreateSufferEffect2 = true;

        //是否创建1/3血受击特效
        private bool m_bCreateSufferEffect3 = true;         

        //基地科技等级
        private int m_uCurTechLevel;

        //是否发出基地血量警报的音效
        private bool m_bFlag;

        //当前电池拥有的电量
        private int m_uCurBatteryPower;

        //基地移动速度
        private float m_fMoveSpeed;

        //拥有的最大电量
        private int m_uMaxBatteryPower = CSBattleValueCfg.GetData("电池最大电量").num;

        //魔法阵最大等级
        private float m_fMaxFortLevel = CSBattleValueCfg.GetData("基地最大等级").num;

        //魔法阵当前等级
        private float m_fFortLevel;

        //基地升级开关变量，防止连点崩溃
        private bool m_bUpLeveling;

        //金山关基地每摧毁1块石头获得的金币
        private float m_fGoldIndex;

        //打击物体摄像机引用
        private Camera m_mainCamera;
        
        //UI摄像机引用
        private Camera m_guiCamera;

        

        //金山关缺失点（3个）
        private GameObject[] m_breakPoints;

        //打金山字体最小系数
        private int m_uMinFontIndex;

        //打金山字体最大系数
        private int m_uMaxFontIndex;

        public CSFortProperty(CSFort fort) : base(fort)
        {
            m_uMinFontIndex = CSBattleValueCfg.GetData("打金山字体最小系数").num;
            m_uMaxFontIndex = CSBattleValueCfg.GetData("打金山字体最大系数").num;


            // The field ID drives most branches below: economy fields that start at max level,
            // special enemy buildings, and the test override.
            string sFieldId = CSSceneMgr.f_sCurFieldId;
            m_fort = fort;

            m_bUpLeveling = false;
            string sID = CSSceneMgr.f_sCurFieldId;
            CSBattlefieldSceneCfg BattleData = CSBattlefieldSceneCfg.GetData(sID);
            if (m_fort.team.f_bIsPlayer)
            {
                // The player fort scales the battlefield base by the user's level row, e.g. base
                // HP 1000 with a level multiplier of 1.5 gives 1500 max HP.
                m_fMaxHP = BattleData.f_fPlayerFortHP * CSBuildingLevelPropertyCfg.GetData(CSUserData.f_uLevel).f_fHp;
                m_fATK = BattleData.f_fPlayerFortATK * CSBuildingLevelPropertyCfg.GetData(CSUserData.f_uLevel).f_fAtk;
            }
            else
            {
                // The enemy fort scales by the battlefield's monster level instead of the user's
                // level.
                m_fMaxHP = BattleData.f_fEnemyFortHP * CSBuildingLevelPropertyCfg.GetData(BattleData.f_uMonsterLevel).f_fHp;
                m_fATK = BattleData.f_fEnemyFortATK * CSBuildingLevelPropertyCfg.GetData(BattleData.f_uMonsterLevel).f_fAtk;
            }
            // Starts at full HP; special enemy buildings and the test field replace both values
            // further down.
            m_fCurHP = m_fMaxHP;

            m_fortMP = new CSFortMp(m_fort);
            m_uCurTechLevel = 0;

            //判断当前为经济关的话魔法阵默认为最大等级
            if (sFieldId == "普通0_0" || sFieldId.Contains("FightGoldHill") || sFieldId == "FightThreeHeadsDragon")
            {
                // Economy fields start the fort at the configured maximum level, so no technology
                // lookup is done.
                m_fFortLevel = m_fMaxFortLevel;
            }
            else
            {
                m_fFortLevel = 1f;
                // Each owned technology key below overwrites the level in turn, so the last key in
                // this order that the account owns decides the start level; with none owned it
                // stays at 1.
                if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启经济"))
                {
                    //开启经济
                    string EconomyName = SCR_AccountDataMgr.f_dicUserFinalOwn["开启经济"];
                    m_fFortLevel = CSTechnologyCfg.GetData(EconomyName).f_fValue;
                }
                if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("突破上限1"))
                {
                    //突破上限1
                    string EconomyName = SCR_AccountDataMgr.f_dicUserFinalOwn["突破上限1"];
                    m_fFortLevel = CSTechnologyCfg.GetData(EconomyName).f_fValue;
                }
                if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("突破上限2"))
                {
                    //突破上限2
                    string EconomyName = SCR_AccountDataMgr.f_dicUserFinalOwn["突破上限2"];
                    m_fFortLevel = CSTechnologyCfg.GetData(EconomyName).f_fValue;
                }
                if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("突破上限3"))
                {
                    //突破上限3
                    string EconomyName = SCR_AccountDataMgr.f_dicUserFinalOwn["突破上限3"];
                    m_fFortLevel = CSTechnologyCfg.GetData(EconomyName).f_fValue;
                }

            }

            //刷新工程面板的血条显示
            m_fort.RefreshHP(m_fCurHP, m_fMaxHP);

            //读取基地的一些属性
            if (m_fort.team.f_bIsPlayer)
            {
                m_uAttackCD = CSBuildingCfg.GetData("基地").f_uAttackCD;
                m_fAttackRange = CSBuildingCfg.GetData("基地").f_fAttackRange;
                m_fHurtRange = CSBuildingCfg.GetData("基地").f_fHurtRange;
                m_fHurtAngle = CSBuildingCfg.GetData("基地").f_uHurtAngle;
                // Config speed is stored scaled by 100, e.g. 250 becomes 2.5.
                m_fMoveSpeed = CSBuildingCfg.GetData("基地").f_uMoveSpeed * 0.01f;
                m_uViewRange = CSBuildingCfg.GetData("基地").f_uViewRange;
            }
            else
            {
                string sBuildingID = "基地";

                // The last character of the field ID is used as a suffix to pick a per-stage
                // building row, e.g. a gold hill field ending in 2 reads the row "金山2".
                string tower = sFieldId.Substring(sFieldId.Length - 1, 1);

                if (sFieldId == "FightThreeHeadsDragon")
                {
                    sBuildingID = "三头蛇";
                }
                else if (sFieldId.Contains("NewGamingType"))
                {
                    sBuildingID = "岩浆三头蛇基地" + tower;
                }                
                else if (sFieldId.Contains("threeMinutes"))
                {
                    sBuildingID = "限时杀敌基地" + tower;
                }
                else if (sID.Contains("FightGoldHill"))
                {
                    sBuildingID = "金山" + tower;
                }

                // Only a special building replaces HP; a plain enemy fort keeps the
                // battlefield-scaled HP set above but still reads its attack and range values from
                // the "基地" row.
                if (sBuildingID != "基地")
                {
                    m_fCurHP = CSBuildingCfg.GetData(sBuildingID).f_fHP;
                    m_fMaxHP = m_fCurHP;
                }

                m_uAttackCD = CSBuildingCfg.GetData(sBuildingID).f_uAttackCD;
                m_fAttackRange = CSBuildingCfg.GetData(sBuildingID).f_fAttackRange;
                m_fHurtRange = CSBuildingCfg.GetData(sBuildingID).f_fHurtRange;
                m_fHurtAngle = CSBuildingCfg.GetData(sBuildingID).f_uHurtAngle;
                m_fMoveSpeed = CSBuildingCfg.GetData(sBuildingID).f_uMoveSpeed * 0.01f;
                m_uViewRange = CSBuildingCfg.GetData(sBuildingID).f_uViewRange;
            }

            // The test field takes its HP from the building config whatever side the fort is on.
            if (sID == "test")
            {
                m_fCurHP = CSBuildingCfg.GetData("基地").f_fHP;
                m_fMaxHP = m_fCurHP;
            }

            //判断基地状态
            if (m_fort.f_uFortState == 2)
            {
                // Halving happens before the counsellor bonus, so any bonus is applied to the
                // halved value.
                m_fATK = m_fATK * 0.5f;
            }

            //攻击增幅属性
            if (CSCounsellor._sOnBattleCounsellorName != null && m_fort.team.f_bIsPlayer)
            {
                CSCounsellorCfg mData = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);

                // Player only: each counsellor entry whose target names the fort and whose buff is
                // 攻击 adds its value as a fraction, e.g. ATK 100 with 0.2 becomes 120; several
                // entries compound.
                for (int i = 0; i < mData.addInfoNum; i++)
                {
                    string buff_name, point_name;
                    float value;

                    mData.GetASkillAddInfo(i, out point_name, out buff_name, out value);

                    if (point_name.Contains("基地"))
                    {                        

                        switch (buff_name)
                        {
                            case "攻击":
                                {
                                    m_fATK = m_fATK + m_fATK * value;
                                    break;
                                }
                        }
                    }
                }                
            }

            // Gold rate that FightGoldHillDrop multiplies by the damage to get the coins awarded.
            CSBattleValueCfg Index = CSBattleValueCfg.GetData("金币比率");
            m_fGoldIndex = Index.f_fNum;

            if (CSSceneMgr.f_sCurFieldId.Contains("FightGoldHill"))
            {
                // The main camera is cached only on gold hill fields, where FightGoldHillDrop
                // copies its rotation onto the floating gold label.
                m_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();               
            }
        }
       

        /// <summary>
        /// Called after each damage application; it refreshes HP views first, then the one-shot
        /// smoke thresholds, then the throttled stone burst.
        /// </summary>
        protected override void OnDamageEnd()
        {           
            // Only the player's fort can raise the low-HP warning.
            if (m_fort.f_bIsPlayer)
            {
                //判断当前是否需要播放血量低的警报音
                HPWarning();              
            }
            m_fort.RefreshHP(m_fCurHP, m_fMaxHP);

            // Passes HP as a whole percentage to the fort for its display.
            OnPercentageUpdate();

            //采集满血受击点
            if (m_bCreateSufferEffect1)
            {
                // The first hit snapshots the hit-point positions. CreateSufferSomkeEffect and
                // CreateStoneEffect index these lists, so this snapshot must come before both.
                InitSufferPoint();
                m_bCreateSufferEffect1 = false;

                CreateSufferSomkeEffect(1);
            }

            //当小于2/3血量时
            if (m_bCreateSufferEffect2 && (m_fCurHP / m_fMaxHP) < 0.6666667f)
            {
                m_bCreateSufferEffect2 = false;

                CreateSufferSomkeEffect(1);
            }

            //当小于1/3血量时
            if (m_bCreateSufferEffect3 && (m_fCurHP / m_fMaxHP) < 0.33333334f)
            {
                m_bCreateSufferEffect3 = false;

                // Dropping below a third adds two smokes at once, for up to four across the whole
                // fight.
                CreateSufferSomkeEffect(2);
            }

            CreateStoneEffect();
        }

        /// <summary>
        /// 初始化基地受击特效点
        /// </summary>
        private void InitSufferPoint()
        {          
            // New lists are built on each call, but the first-hit flag makes this run only once
            // per fort.
            m_lstSufferPoint = new List<Vector3>();
            m_lstSufferRemovePoint = new List<Vector3>();            

            for (int i = 0;i < m_fort.f_lstSufferPoints.Count;++i)
            {
                m_lstSufferPoint.Add(m_fort.f_lstSufferPoints[i].transform.position);
                m_lstSufferRemovePoint.Add(m_fort.f_lstSufferPoints[i].transform.position);  
            }
        }

        /// <summary>
        /// 创建受击特效
        /// </summary>
        private void CreateSufferSomkeEffect(int uNum)
        {
            // Points are drawn without replacement; when none are left, the remaining smokes for
            // this call are skipped.
            for (int i = 0; i < uNum; i++)
            {
                if (m_lstSufferRemovePoint.Count == 0)
                {
                    return;
                }
                int index = UnityEngine.Random.Range(0, m_lstSufferRemovePoint.Count - 1);

                CSEffectControler.CreateParticleEffect("FortHitSmoke", m_lstSufferRemovePoint[index], -1f, 1.5f, false, null, default(Quaternion), true, false, true, true);

                m_lstSufferRemovePoint.RemoveAt(index);
            }
        }

        /// <summary>
        /// 基地被攻击爆炸金石
        /// </summary>
        private void CreateStoneEffect()
        {            
            // While the 500 ms tick is pending, further hits spawn nothing, so bursts come at most
            // twice a second.
            if (m_tickStoneEffect != null)
            {
                return;
            }

            m_tickStoneEffect = CSBattleMgr.f_instance.RegisterTick(OnTick, 500);

            int index = UnityEngine.Random.Range(0, m_lstSufferPoint.Count - 1);

            // Gold hill fields show gold debris; every other field shows stone.
            if (CSSceneMgr.f_sCurFieldId.Contains("FightGoldHill"))
            {

                CSEffectControler.CreateParticleEffect("FortHitGold", m_lstSufferPoint[index], 2f, 1f, false, null, default(Quaternion), false, false, true, true);
            }
            else
            {

                CSEffectControler.CreateParticleEffect("FortHitStone", m_lstSufferPoint[index], 2f, 1f, false, null, default(Quaternion), false, false, true, true);
            }      
        }

        private void OnTick()
        {
            // Clearing the handle lets the next hit start a new burst.
            CSBattleMgr.f_instance.UnRegisterTick(m_tickStoneEffect);
            m_tickStoneEffect = null;
        }

        #region 基地的Mp

        /// <summary>
        /// 开始Mp恢复协程
        /// </summary>		
        public void StartRecoverMp()
        {
            m_fortMP.StartRecoverMp();
        }

        /// <summary>
        /// 停止Mp恢复协程
        /// </summary>		
        public void StopRecoverMP()
        {
            m_fortMP.StopRecoverMP();
        }

        /// <summary>
        /// 是否拥有足够的魔法值
        /// </summary>
        /// <param name="uMP">魔法值</param>
        /// <returns>true：拥有；false：不足</returns>
        public bool IsHaveEnoughMP(int uMP, int uType = 1)
        {
            return m_fortMP.IsHaveEnoughMP(uMP, uType);
        }

        /// <summary>
        /// 使用魔法值
        /// </summary>
        /// <param name="uMP">本次使用的魔法值</param>
        /// <param name="uType">使用魔法值的类型
        /// 1：本次使用的魔法值只来自魔法叶。
        /// 2：本次使用的魔法值只来自魔法阵。（升级阵法用到，没开月亮叶也照样可以升级阵法）
        /// 3：本次使用的魔法值来自魔法叶和魔法阵。并且优先使用魔法叶的魔法值
        /// 4：本次使用的魔法值来自魔法叶和魔法阵。并且优先使用魔法阵的魔法值
        /// </param>
        public void UseMP(int uMP, int uType = 1)
        {
            m_fortMP.UseMP(uMP, uType);
        }

        /// <summary>
        /// 恢复魔法值
        /// </summary>
        /// <param name="uDmg">本次恢复的魔法值数量</param>
        /// <param name="bIsGather">是否是采集恢复的</param>
        /// <param name="bIsGuide">是否是引导星星恢复的</param>
        /// <param name="bImmediate">是否是瞬间补满魔法值的</param>
        public void RecoverMP(int uDmg, bool bIsGather = false
            , bool bIsGuide = false, bool bImmediate = false)
        {
            m_fortMP.RecoverMP(uDmg, bIsGather, bIsGuide, bImmediate);
        }


        /// <summary>
        /// Gm恢复魔法值
        /// </summary>
        /// <param name="uDmg">本次恢复的魔法值数量</param>
        /// <param name="bIsGather">是否是采集恢复的</param>
        /// <param name="bIsGuide">是否是引导星星恢复的</param>
        public void GM_RecoverMP(int uDmg, bool bIsGather = false
            , bool bIsGuide = false)
        {
            m_fortMP.GM_RecoverMP(uDmg, bIsGather, bIsGuide);
        }

        /// <summary>
        /// 获取当前的魔法值
        /// </summary>
        /// <param name="uType">
        /// 0:要求当前魔法值是魔法叶和魔法阵魔法值的总和
        /// 1:要求当前魔法值只有魔法叶的魔法值
        /// 2:要求当前魔法值只有魔法阵的魔法值
        /// </param>
        public float GetCurMP(int uType = 0)
        {
            return m_fortMP.GetCurMP(uType);
        }

        /// <summary>
        /// 设置是否可以将魔法值恢复到最大
        /// </summary>
        /// <param name="bState">是否可以将魔法值恢复到最大</param>
        public void SetBestRefreshState(bool bState)
        {
            m_fortMP.SetBestRefreshState(bState);
        }
        #endregion

        /// <summary>
        /// 恢复电量值
        /// </summary>
        /// <param name="uAddPower">本次恢复的电量数值</param>
        public void RecoverBatteryPower(int uAddPower)
        {
            // The cap is checked before adding, so an add that starts below the maximum is applied
            // in full.
            if (m_uCurBatteryPower >= m_uMaxBatteryPower)
            {
                return;
            }

            m_uCurBatteryPower = m_uCurBatteryPower + uAddPower;

            //刷新电量界面
            CSDll2Unity.RefreshBatteryPower(m_uCurBatteryPower, m_uMaxBatteryPower);
        }

        /// <summary>
        /// 重置电量
        /// </summary>
        public void ResetBatteryPower()
        {
            // Only the stored value is cleared; no display refresh is sent here.
            m_uCurBatteryPower = 0;
        }

        /// <summary>
        /// 科技升级
        /// </summary>
        public void TechUpgrade()
        {
            // The level goes up before the call, so the first upgrade passes 1 to the MP object.
            m_uCurTechLevel++;

            m_fortMP.TechUpgrade(m_uCurTechLevel);
        }

        private void OnPercentageUpdate()
        {
            // E.g. 450 of 900 HP gives 50; the int cast truncates, so 49.9 is shown as 49.
            float percentage = (m_fCurHP / m_fMaxHP) * 100;
            m_fort.OnPercentageUpdate((int)percentage);
        }

        /// <summary>
        /// 当基地血量低于配置的百分比时弹出警报窗口
        /// </summary>
        private void HPWarning()
        {
            // The threshold is a fraction such as 0.3, read from config on every call and compared
            // with the current HP ratio.
            float _WarnPercentage = CSBattleValueCfg.GetData("基地血量百分比").f_fNum;

            if ((m_fCurHP / m_fMaxHP) <= _WarnPercentage)
            {
                // m_bFlag is only ever set to true in this class, so the warning pauses the game
                // at most once per fort.
                if (!m_bFlag)
                {
                    m_bFlag = true;

                    //时间暂停
                    Time.timeScale = 0;

                    //保证在暂停情况下时间能继续走
                    SCR_Fort.m_fStaticTime = Time.realtimeSinceStartup;

                    // The warning window and the pause start time are stored on SCR_Fort statics
                    // so that code there can run while timeScale is 0.
                    SCR_Fort.m_warningWnd = CSPrefabMgr.CreateGameObject("WarningWnd");
                }   
            }
        }

        /// <summary>
        /// Entry point from the Unity side; it uses the default MP type 1.
        /// </summary>
        public void Unity2DllUseMP(int uMp)
        {
            this.UseMP(uMp);
        }

        /// <summary>
        /// 基地升级
        /// </summary>
        public bool UpgradeLevel()
        {
            // Only one upgrade can run at a time, and only below the max level.
            if (m_fFortLevel < m_fMaxFortLevel && !m_bUpLeveling)
            {               
                // The next level comes from the current level's row, while the cost and waiting
                // time come from the next level's row.
                float nextFortLevel = CSFortLevelCfg.GetData(m_fFortLevel).f_fNextFortLevel;

                int upgradeCost = CSFortLevelCfg.GetData(nextFortLevel).f_uConsume;
                int upgradeCD = CSFortLevelCfg.GetData(nextFortLevel).f_uUpgradeCD;

                // Upgrades are paid from the magic circle pool only (type 2).
                if(IsHaveEnoughMP(upgradeCost, 2))
                {
                    m_bUpLeveling = true;

                    UseMP(upgradeCost, 2);
                    // The config waiting time is in seconds and the tick takes milliseconds, e.g.
                    // 5 becomes 5000.
                    m_tickLevel = CSBattleMgr.f_instance.RegisterTick(OnUpgradeTick, upgradeCD * 1000);

                    //升级危机侦查
                    if (!m_fort.f_bIsPlayer)
                    {
                        CSBattleMgr.f_instance.DoUpgrade(upgradeCD);
                    }
                    else
                    {
                        SCR_FortLevelTechMgr.ms_instance.AutoUpgradeLevel();
                    }
                }              

                // Returns false both when the upgrade started and when MP was short; callers
                // cannot tell these two cases apart from the return value.
                return false;
            }
            else if (m_bUpLeveling)
            {
                return false;
            }

            // Returns true only when the fort is already at max level and no upgrade is pending.
            return true;
        }

        private void OnUpgradeTick()
        {
            // The level advances before the flag clears, so a new UpgradeLevel call cannot read
            // the old level.
            FortUpgradeFinish();

            m_bUpLeveling = false;
            CSBattleMgr.f_instance.UnRegisterTick(m_tickLevel);
        }

        /// <summary>
        /// 基地升级完成
        /// </summary>
        public void FortUpgradeFinish()
        {
            // Moves one step along the config chain, from the current level to its configured next
            // level.
            m_fFortLevel = CSFortLevelCfg.GetData(m_fFortLevel).f_fNextFortLevel;

            if (m_fort.f_bIsPlayer)
            {
                // Refreshes the population display against the player's limit for this
                // battlefield; the enemy branch uses the enemy limit.
                CSDll2Unity.SetPopulation(m_fort.f_bIsPlayer, m_fort.f_ownTeam.f_uCurPopulation, m_fort.f_ownTeam.f_bMaxGatherNum
                                                , CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit);

                //基地领军人物升级
                SCR_FortLevelTechMgr.ms_instance.AutoUpgradeLevelFinish();
            }
            else
            {
                CSDll2Unity.SetPopulation(m_fort.f_bIsPlayer, m_fort.f_ownTeam.f_uCurPopulation, m_fort.f_ownTeam.f_bMaxGatherNum
                                                    , CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit);

                //敌人升级完成
                CSBattleMgr.f_instance.EnemyFortUpgradeFinish();
            }

            // Only the enemy fort label is updated, and only when that UI instance exists.
            if (m_fort != null && !m_fort.f_bIsPlayer && SCR_EnemyMP.f_instance != null)
            {
                SCR_EnemyMP.f_instance.SetFortLevelInfo("基地等级:" + m_fFortLevel);
                
            }
            // The MP maximum always follows the new fort level.
            this.m_fortMP.SetFortMaxMp(m_fFortLevel);
        }

        /// <summary>
        /// 金山关基地每摧毁一块石头获得素材
        /// </summary>
        public void FightGoldHillDrop(CSBaseAttacker attacker, int damageNum)
        {
            // Break points are looked up on the first drop and then reused.
            if (m_breakPoints == null)
            {
                m_breakPoints = GameObject.FindGameObjectsWithTag("BreakPoint");
            }

            //试玩期间或正常打完一波不再加素材
            if (SCR_BattleDuration.f_instance.UTimer > 0)
            {
                // The awards below happen only while the battle timer is above 0.
                m_guiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();

                // Coins are damage times the gold rate, truncated, e.g. 120 damage at rate 0.5
                // adds 60.
                SCR_BattleDuration.m_fAmountGold += (int)(damageNum * m_fGoldIndex);

                if (CSTaskGoalStar.f_instance != null)
                {
                    CSTaskGoalStar.f_instance.RetGoldCount(SCR_BattleDuration.m_fAmountGold);
                }

                // The int overload excludes the upper bound, so any break point can be picked.
                int index = UnityEngine.Random.Range(0, m_breakPoints.Length);

                Vector3 CreatePoint = m_breakPoints[index].transform.position;

                GameObject resourceItem = CSPrefabMgr.CreateGameObject("GoldLabel");

                resourceItem.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
                resourceItem.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                resourceItem.transform.localPosition = UnityEngine.Vector3.zero;
                // Copies the main camera's rotation onto the label; m_mainCamera is set in the
                // constructor only on gold hill fields.
                resourceItem.transform.rotation = m_mainCamera.transform.rotation;
                resourceItem.transform.position = CreatePoint;

                // The scale set after parenting overrides the earlier 1,1,1 value.
                resourceItem.transform.localScale = UnityEngine.Vector3.one * 5;

                // Coins are added and the label is spawned before this check, so damage with no
                // attacker still pays but shows no number.
                if(attacker == null)
                {
                    return;
                }

                string attackName = attacker.GetModelName();

                int heroLevel = CSHeroData.GetHeroData(attackName).f_uCurHeroLevel;

                // The label size band scales with the attacker's hero level, e.g. level 2 with
                // indexes 10 and 30 gives a band of 20 to 60.
                int min = heroLevel * m_uMinFontIndex;
                int max = heroLevel * m_uMaxFontIndex;

                GameObject addNumObj = null;

                if (damageNum < min)
                {
                    addNumObj = resourceItem.transform.GetChild(0).gameObject;
                }

                else if (damageNum > max)
                {
                    addNumObj = resourceItem.transform.GetChild(4).gameObject; 
                }
                else
                {
                    // Position inside the band as 0 to 100, bucketed by integer division: 80 or
                    // more picks child 4, 60 child 3, 40 child 2, 20 child 1, else child 0; e.g.
                    // 50 damage in a band of 20 to 60 gives 75 and picks child 3.
                    int tempScale = (int)((float)(damageNum - min) / (float)(max - min) * 100);

                    if ((tempScale / 80) > 0)
                    {
                        addNumObj = resourceItem.transform.GetChild(4).gameObject; 
                    }

                    else if ((tempScale / 60) > 0)
                    {
                        addNumObj = resourceItem.transform.GetChild(3).gameObject; 
                    }

                    else if ((tempScale / 40) > 0)
                    {
                        addNumObj = resourceItem.transform.GetChild(2).gameObject; 
                    }

                    else if ((tempScale / 20) > 0)
                    {
                        addNumObj = resourceItem.transform.GetChild(1).gameObject; 
                    }

                    else
                    {
                        addNumObj = resourceItem.transform.GetChild(0).gameObject;
                    }
                }

                addNumObj.GetComponent<UILabel>().text = "+" + (int)(damageNum * m_fGoldIndex);
                addNumObj.SetActive(true);

                string clip = "";

                // Collects the clip names of the label's first Animation, in its own enumeration
                // order.
                string[] clips = new string[resourceItem.GetComponentInChildren<UnityEngine.Animation>().GetClipCount()];

                int i = 0;

                foreach (UnityEngine.AnimationState state in resourceItem.GetComponentInChildren<UnityEngine.Animation>())
                {
                    clips[i] = state.name;
                    i++;
                }

                // One of the first two clips is chosen at random, since the upper bound 2 is
                // excluded.
                clip = clips[UnityEngine.Random.Range(0, 2)];

                resourceItem.GetComponentInChildren<UnityEngine.Animation>().PlayQueued(clip);

                // The label removes itself one second after it is spawned.
                UnityEngine.Object.Destroy(resourceItem, 1);
            }
        }

        public void GMFortUpgrade()
        {
            // GM shortcut: jumps straight to max level without paying MP or waiting for a tick,
            // then resizes MP to match.
            m_fFortLevel = m_fMaxFortLevel;
            this.m_fortMP.SetFortMaxMp(m_fFortLevel);
        }


        public void GMFortMaxMp()
        {
            // GM shortcut: sets the MP object's maximum directly, outside the level-based value.
            this.m_fortMP.f_fMaxMP = 999999;
        }

        public float f_fFortHp
        {
            get
            {
                return m_fCurHP;
            }
        }

        public float f_fFortMaxtHp
        {
            get
            {
                return m_fMaxHP;
            }
        }

        public int f_uCurTechLevel
        {
            get
            {
                return m_uCurTechLevel;
            }
        }

        public int f_uAttackCD
        {
            get
            {
                return m_uAttackCD;
            }
        }

        public float f_fATK
        {
            get
            {
                return m_fATK;
            }
        }

        public float f_fAttackRange
        {
            get
            {
                return m_fAttackRange;
            }
        }

        public float f_fHurtRange
        {
            get
            {
                return m_fHurtRange;
            }
        }

        public float f_fHurtAngle
        {
            get
            {
                return m_fHurtAngle;
            }
        }

        public float f_fMoveSpeed
        {
            get
            {
                return m_fMoveSpeed;
            }
        }

        public float f_fFortLevel
        {
            get
            {
                return m_fFortLevel;
            }
        }

        public int f_uMpNum
        {
            get
            {
                return m_fortMP.f_uMpNum;
            }
        }

        public float f_fFortMaxLevel
        {
            get
            {
                return m_fMaxFortLevel;
            }

            // Changing the cap affects later UpgradeLevel checks but leaves the current level
            // unchanged.
            set
            {
                m_fMaxFortLevel = value;
            }
        }
    }
}
