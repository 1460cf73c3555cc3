/*
 * Runs fort technologies for both sides of a battle. Each side has a static dictionary from
 * (int)TaskTechStudyType to one tech object, created on the first StudyTech call for that type.
 * Studying moves a tech from NoStudy to Study and finishes at once through OnTick and the virtual
 * StudyFinish; the static UseTech then works only while the tech is in Study. Subclasses supply
 * the effects: property upgrades, repeatable farmer upgrades, timed fort skills that stay in Using
 * until a tick returns them to Study, and a battery that spawns soldiers. ClearTechState empties
 * both dictionaries.
 */
using System.Collections.Generic;

using UnityEngine;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using GameLogic.Config;
using GameLogic;
using GameEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.UI.Demo2Scene.Fort;

namespace GameLogic.Scene.BattleScene.Tech
{
    /// <summary>
    /// 基地科技的基类
    /// </summary>
    class CSBaseFortTech
    {
        //玩家科技字典
        public static Dictionary<int, CSBaseFortTech> ms_dictPlayerFortTech;
        //敌人科技字典
        public static Dictionary<int, CSBaseFortTech> ms_dictEnemyFortTech;

        /// <summary>
        /// Used only by CSFarmerTech, to count finished studies.
        /// </summary>
        protected int m_uTechLevel;
        protected EFortTechState m_techState;
        /// <summary>
        /// 科技的名称
        /// </summary>
        protected string m_sFortTechName;
        /// <summary>
        /// Chooses which side's team CSBatteryTech spawns for.
        /// </summary>
        protected bool m_bPlayer;
        
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sName">科技的名称</param>
        /// <param name="bPlayer">是否是玩家</param>
        public CSBaseFortTech(string sName,bool bPlayer = false)
        {
            m_sFortTechName = sName;
            m_techState = EFortTechState.efts_NoStudy;
            m_bPlayer = bPlayer;
        }

        /// <summary>
        /// 开始研究一项科技
        /// </summary>
        /// <returns></returns>
        private bool DoStudy()
        {
            m_techState = EFortTechState.efts_Study;
            // Nothing waits here: OnTick runs immediately, so a study completes within this call.
            this.OnTick();
            return true;
        }

        /// <summary>
        /// 时间的顺计时：用于Tick触发时，结束本次研究
        /// </summary>
        private void OnTick()
        {
            m_techState = EFortTechState.efts_Study;

            this.StudyFinish();
        }


        /// <summary>
        /// 每个科技结束后的处理方式
        /// </summary>
        protected virtual void StudyFinish()
        {
            
        }

        /// <summary>
        /// 使用该科技
        /// </summary>
        /// <returns></returns>
        virtual protected bool UseTech()
        {
            return false;
        }

        /// <summary>
        /// 返回科技的状态
        /// </summary>
        private EFortTechState f_FortTechState
        {
            get
            {
                return m_techState;
            }
        }


        /// <summary>
        /// 返回科技的状态
        /// </summary>
        /// <param name="studyType">科技类型</param>
        /// <param name="bPlayer">科技主人是否为玩家</param>
        /// <returns>科技的状态</returns>
        public static EFortTechState GetFortTechState(TaskTechStudyType studyType, bool bPlayer = false)
        {
            Dictionary<int, CSBaseFortTech> ptechs = bPlayer ? ms_dictPlayerFortTech : ms_dictEnemyFortTech;

            // A missing dictionary or entry reads as NoStudy.
            if (ptechs == null || ptechs.ContainsKey((int) studyType) == false)
            {
                return EFortTechState.efts_NoStudy; //默认没有足够科技研究的
            }
            return ptechs[(int)studyType].f_FortTechState;
        }

        /// <summary>
        /// 开始研究某一个科技
        /// </summary>
        /// <param name="studyType">科技的类型</param>
        /// <param name="bPlayer">科技主人是否为玩家</param>
        /// <returns>是否能够开始科技研究</returns>
        public static bool StudyTech(TaskTechStudyType studyType, bool bPlayer = false)
        {
            if (bPlayer==true && ms_dictPlayerFortTech == null)
            {
                ms_dictPlayerFortTech = new Dictionary<int, CSBaseFortTech>();
            }
            else if(bPlayer==false && ms_dictEnemyFortTech==null)
            {
                ms_dictEnemyFortTech = new Dictionary<int, CSBaseFortTech>();
            } 

            // The first request for a type creates its object; later requests reuse it and keep
            // its state.
            if ((bPlayer==true && ms_dictPlayerFortTech.ContainsKey((int)studyType) == false)
                || ( bPlayer==false && ms_dictEnemyFortTech.ContainsKey((int)studyType) == false))
            {
                //如果没有研究过
                //1-生成科技对象
                CSBaseFortTech pTech = null;
                switch (studyType)
                {
                    case TaskTechStudyType.出农民:
                        pTech = new CSFarmerTech("出农民", bPlayer);
                        break;
                    case TaskTechStudyType.电池:
                        pTech = new CSBatteryTech("电池", bPlayer);
                        break;
                    case TaskTechStudyType.升级攻防:
                        pTech = new CSUpPropertyTech("升级攻防", bPlayer);
                        break;
                    case TaskTechStudyType.加速:
                        // This type uses the base class, whose StudyFinish does nothing and whose
                        // UseTech returns false.
                        pTech = new CSBaseFortTech("加速", bPlayer);
                        break;
                    case TaskTechStudyType.轰炸:
                        // The string is the skill name used by DoSkill and CSSkillValueCfg; for 轰炸
                        // and 回城 it differs from the enum name.
                        pTech = new CSFortSkill("英雄横向冲击波", bPlayer);
                        break;
                    case TaskTechStudyType.回城:
                        pTech = new CSFortSkill("集火", bPlayer);
                        break;
                    case TaskTechStudyType.核武器:
                        pTech = new CSFortSkill("核武器", bPlayer);
                        break;
                }
                //2-加入到科技字典中
                if (bPlayer)
                {
                    ms_dictPlayerFortTech[(int) studyType] = pTech;
                }
                else
                {
                    ms_dictEnemyFortTech[(int) studyType] = pTech;
                }

            }

            //3-开始研究
            Dictionary<int, CSBaseFortTech> ptechs = bPlayer ? ms_dictPlayerFortTech : ms_dictEnemyFortTech;
            // A tech already in Study or Using is not restarted, and the call still returns true.
            if (ptechs == null || ptechs.ContainsKey((int) studyType) == false || ptechs[(int)studyType].m_techState != EFortTechState.efts_NoStudy)
            {
                return true;
            }
            return ptechs[(int)studyType].DoStudy();
        }

        /// <summary>
        /// 清除科技状态
        /// </summary>
        public static void ClearTechState()
        {
            if (ms_dictPlayerFortTech != null)
            {
                ms_dictPlayerFortTech.Clear();
            }
            if (ms_dictEnemyFortTech != null)
            {
                ms_dictEnemyFortTech.Clear();
            }
        }

        /// <summary>
        /// 使用某项科技
        /// </summary>
        /// <param name="studyType">科技类型</param>
        /// <param name="bPlayer">科技主人是否为玩家</param>
        /// <returns>科技使用是否成功</returns>
        public static bool UseTech(TaskTechStudyType studyType, bool bPlayer = false)
        {
            Dictionary<int, CSBaseFortTech> ptechs = bPlayer ? ms_dictPlayerFortTech : ms_dictEnemyFortTech;
            if (ptechs == null)
            {
                // A missing dictionary becomes an empty one, so the lookup below fails and the
                // call returns false.
                ptechs = new Dictionary<int,CSBaseFortTech>();
            }
            // Only a tech in Study can be used. A fort skill in Using is refused until its tick
            // returns it to Study.
            if (ptechs.ContainsKey((int)studyType) 
                && ptechs[(int)studyType].f_FortTechState == EFortTechState.efts_Study
                && ptechs[(int)studyType].UseTech())
                    return true;

            return false;
        }
    }

    /// <summary>
    /// 属性类科技
    /// </summary>
    class CSUpPropertyTech : CSBaseFortTech
    {
        public CSUpPropertyTech(string sName, bool bPlayer = false)
            : base(sName, bPlayer)
        {

        }
        protected override void StudyFinish()
        {
            // Raises character properties once per study; the tech then stays in Study.
            CSBattleMgr.f_instance.UpCharacterProperty(false);
        }
    }

    /// <summary>
    /// 技能类科技
    /// </summary>
    class CSFortSkill : CSBaseFortTech
    {
        //小兵配置
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
        private CSTick m_tick;

        public CSFortSkill(string sName, bool bPlayer = false)
            : base(sName, bPlayer)
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
        }

        protected override bool UseTech()
        {
            // The tech enters Using only if DoSkill succeeds; on failure it stays in Study and can
            // be tried again.
            if(CSBattleMgr.f_instance.DoSkill(m_sFortTechName,false))
            {
                // The config value is scaled by 1000 and truncated to give the tick delay, so 2.5
                // becomes 2500.
                int n_gameTime = (int)(CSSkillValueCfg.GetData(m_sFortTechName).f_fNum*1000);
                m_techState = EFortTechState.efts_Using;
                m_tick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTick), n_gameTime);
                return true;
            }
    
            return false;
        }
        void OnTick()
        {
            // Back to Study so the skill can be used again, and the tick is unregistered.
            m_techState = EFortTechState.efts_Study;
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        }
    }

    /// <summary>
    /// 农民科技
    /// </summary>
    class CSFarmerTech : CSBaseFortTech
    {
        private string m_sTechName;
        public CSFarmerTech(string sName, bool bPlayer = false) : base(sName, bPlayer)
        {
            m_sTechName = sName;
            m_uTechLevel = 0;
        }

       protected override void StudyFinish()
       {
            CSBattleMgr.f_instance.TechUpgrade(false);

            // The first two studies end at levels 1 and 2 and reset to NoStudy, so the tech can be
            // studied again. The third study reaches level 3 and stays in Study.
            ++m_uTechLevel;

            //科技转换
            if (m_uTechLevel < 3)
            {
                m_techState = EFortTechState.efts_NoStudy;
                // Each non-final level also finishes the matching item in SCR_EnemyLevelTechMgr.
                SCR_EnemyLevelTechMgr.f_instance.GetCSEnemyTechItem(m_sTechName).StudyFinish();
            }
       }
    }

    /// <summary>
    /// 电池科技
    /// </summary>
    class CSBatteryTech : CSBaseFortTech
    {
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;

        public CSBatteryTech(string sName, bool bPlayer = false)
            : base(sName, bPlayer)
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
        }

        protected override bool UseTech()
        {
            var pTeam = m_bPlayer?CSBattleMgr.f_instance.f_playerTeam:CSBattleMgr.f_instance.f_enemyTeam;

            string[] arrSoliderLine = m_BattlefieldSolidesCfg.f_arrSolider;
            if (null == arrSoliderLine)
            {
                arrSoliderLine = new string[0];
            }
            int[] arrSoliderWeight = m_BattlefieldSolidesCfg.f_arrWeight;

            int nSoliderMaxWeight = -1;
            string strMaxSoliderName = "";
            for (int i = 0; i < arrSoliderLine.Length; ++i)
            {
                // Picks the highest weight, and with <= a later entry wins ties: weights 3, 5, 5
                // choose the third soldier.
                if (nSoliderMaxWeight <= arrSoliderWeight[i])
                {
                    nSoliderMaxWeight = arrSoliderWeight[i];
                    strMaxSoliderName = arrSoliderLine[i];
                }
            }

            // The battery variant's prefab name is the soldier name with 电 appended.
            string soliderPrefab = strMaxSoliderName + "电";

            // All three soldiers spawn at the same point: camera x plus 5, y 3, z 9.
            float x = SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5;
            Vector3 n_pos = new Vector3(x, 3, 9);
            for (int i = 0; i < 3; ++i)
            {
                CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(soliderPrefab, n_pos, m_bPlayer, false, true, false, 0);
            }
            

            // Returns true without checking the spawns, so the static UseTech reports success.
            return true;
        }


    }
}
