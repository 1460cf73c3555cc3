/*
 * Monster skills driven by CSMonsterBaseAttackRule. The base class holds the CD, the delay, the
 * range list and the f_uTimeCount counter that the rule advances; each skill overrides DoSkill and
 * CheckFinishSkill. CSMonsterPushSkil plays a push animation and spawns a palm monster when the
 * animation ends, then moves it left each update, holding nearby enemies, until it has travelled
 * the configured distance. CSMonsterAddSolidersSkill recruits "蛋壳" soldiers at the attacker.
 * CSMonsterShockWaveSkill shows a warning marker and, after the ready time, fires two laser shock
 * waves from the eye bones.
 */
using GameLogic.Fight.Attacker;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GameLogic.ConcretEntity.Monster.Skill
{
    class CSBaseMonsterSkill
    {
        protected CSBaseAttacker m_Attacker;
        protected string m_sSkillName;

        protected int m_uStage;
        protected int m_uSkillCD;
        protected int m_uSkillDelayTime;
        /// <summary>
        /// Negative during the start delay; zero means fire in this DoAttack call; after firing it
        /// grows by the elapsed time of each call.
        /// </summary>
        protected float m_uTimeCount;
        protected bool m_bFinishSkill;
        protected List<int> m_lstSkillRange;
        protected int m_uSkillReadyTime;

        public CSBaseMonsterSkill(CSBaseAttacker attacker)
        {
            m_Attacker = attacker;
        }

        public void InitSkill(int uStage, string sSkillName, int uSkillCD, int uSkillDelayTime, List<int> lstSkillRange, int uSkillReadyTime)
        {
            m_sSkillName = sSkillName;
            m_uStage = uStage;
            m_uSkillCD = uSkillCD;
            m_uSkillDelayTime = uSkillDelayTime;
            // A delay of 3 gives -3, so the first firing comes once 3 units of elapsed time have
            // passed.
            m_uTimeCount = - m_uSkillDelayTime;
            // Starts as finished so the rule's CD reset can apply after the first firing.
            m_bFinishSkill = true;
            m_lstSkillRange = lstSkillRange;
            m_uSkillReadyTime = uSkillReadyTime;
        }

        /// <summary>
        /// 执行技能
        /// </summary>
        public virtual void DoSkill()
        {
        }

        public virtual bool CheckFinishSkill()
        {
            return m_bFinishSkill;
        }

        public string f_sSkillName
        {
            get
            {
                return m_sSkillName;
            }
        }

        public int f_uSkillCD
        {
            get
            {
                return m_uSkillCD;
            }
        }

        public float f_uTimeCount
        {
            get
            {
                return m_uTimeCount;
            }
            set
            {
                m_uTimeCount = value;
            }
        }
    }

    /// <summary>
    /// 如来神掌技能
    /// </summary>
    class CSMonsterPushSkil : CSBaseMonsterSkill, GameLogic.Scene.BattleScene.Update.IUpdateObserver
    {
        private GameObject m_goPlam;
        private CSMonster m_Monster;
        private CSMonster m_PlamMonster;
        private GameObject m_goHandpush;
        private GameEngine.Tick.CSTick m_tick;
        /// <summary>
        /// The position of the palm's "Center" child, refreshed each update; enemies are held along
        /// the line x = center.x - 1.
        /// </summary>
        private Vector3 m_fPlamCenter;
        /// <summary>
        /// Total leftward travel of the palm before it stops, read from CSSkillValueCfg.
        /// </summary>
        private float m_fPushDis;
        /// <summary>
        /// Palm speed per unit of elapsed time; DoSkill sets it to 20.
        /// </summary>
        private float m_fPreMoveDis;
        private float m_fCurMoveDis;
        private GameEngine.TimeMgr.CSTimeCheckPoint m_timeCheckPoint;

        //暂时处理方式
        private float m_fScal = 1f;

        public CSMonsterPushSkil(CSBaseAttacker attacker)
            :base(attacker)
        {
            m_Monster = m_Attacker as CSMonster;
            m_fPushDis = Config.CSSkillValueCfg.GetData("Boss推掌距离").num;
            m_timeCheckPoint = new GameEngine.TimeMgr.CSTimeCheckPoint();
        }

        public override void DoSkill()
        {
            // Marks the skill unfinished and schedules OnTick for the end of the push animation
            // (1.2 long gives 1200 ms), which is when the palm spawns.
            m_bFinishSkill = false;
            m_Monster.PlayAni(GameLogic.ConcretEntity.Character.EActionState.eAS_Push, false);
            m_goHandpush = m_Monster.GetChildren("Handpush");
            m_tick = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(OnTick, (int)(m_Monster.GetAniLength(GameLogic.ConcretEntity.Character.EActionState.eAS_Push) * 1000));
            m_fPreMoveDis = 20f;
            m_fCurMoveDis = 0f;
        }

        public override bool CheckFinishSkill()
        {
            // Reports not finished before the palm spawns, and while the palm exists and the boss's
            // push flag is still set; the flag is cleared by ObserverDie.
            if (!m_bFinishSkill)
                return false;
            if (m_PlamMonster!=null && m_Monster.f_bPlayPushOver)
            return false;
            return true;
        }

        public void OnUpdate()
        {
            // Each update moves the palm left by speed × elapsed, for example 20 × 0.05 = 1, and
            // adds that to the travelled distance. The check point is reset at the end, so the
            // next elapse covers one update.
            m_fCurMoveDis += m_fPreMoveDis * m_timeCheckPoint.GetElapse();
            m_PlamMonster.f_position += new Vector3(- m_fPreMoveDis * m_timeCheckPoint.GetElapse(), 0, 0);
            m_fPlamCenter = m_goPlam.transform.position;
            m_PlamMonster.f_fScal = m_fScal;

            StopEmeny();
            // Once travel exceeds the push distance, updates stop, held enemies are resumed, and
            // the palm returns to its stand animation.
            if (m_fCurMoveDis > m_fPushDis)
            {
                GameLogic.Scene.BattleScene.Update.CSUpdateMgr.UnRegisterUpdate(this);
                ResumeEmeny();
                m_PlamMonster.PlayAni(GameLogic.ConcretEntity.Character.EActionState.eAS_Stand01, false);
            }
            m_timeCheckPoint.SetCheckPoint();
        }

        /// <summary>
        /// Runs once when the palm appears. Any floor enemy right of x = center.x - 1 is moved to x
        /// = center.x - 1 - one step, with y and z set to 0; z is then pulled 3 toward the centre
        /// if it lies more than 3 away. With the centre at (10, 0, 2), an enemy at (12, 0, 5) ends
        /// at (9 - step, 0, 0), which is within the z band.
        /// </summary>
        private void MoveEnemyToPlamForward()
        {
            List<GameLogic.Fight.Sufferer.CSBaseSufferer> lstEnemies = m_Attacker.f_enemyTeam.f_lstFloorMembers;
            for (int i = 0; i < lstEnemies.Count; i++)
            {
                if (lstEnemies[i].f_position.x > m_fPlamCenter.x - 1f)
                {
                    Vector3 tmp = new Vector3(m_fPlamCenter.x - 1f - m_fPreMoveDis * m_timeCheckPoint.GetElapse(), 0, 0);
                    lstEnemies[i].f_position = tmp;
                }

                if (lstEnemies[i].f_position.z > m_fPlamCenter.z + 3f)
                {
                    Vector3 tmp = new Vector3(0, 0, - 3f);
                    lstEnemies[i].f_position += tmp;
                }
                else if (lstEnemies[i].f_position.z < m_fPlamCenter.z - 3f)
                {
                    Vector3 tmp = new Vector3(0, 0, 3f);
                    lstEnemies[i].f_position += tmp;
                }
            }
        }

        private void StopEmeny()
        {
            List<GameLogic.Fight.Sufferer.CSBaseSufferer> lstEnemies = m_Attacker.f_enemyTeam.f_lstFloorMembers;
            Vector3 posAdd = new Vector3(- m_fPreMoveDis * m_timeCheckPoint.GetElapse(), 0, 0);
            for (int i = 0; i < lstEnemies.Count; i++)
            {
                // Catches enemies within two steps of the hold line, pushes them left one step and
                // stops their AI. With a step of 1 and the line at 9, an enemy at 8.5 is caught
                // and moved to 7.5. Only CSCharacter members are affected.
                if (Mathf.Abs(lstEnemies[i].f_position.x - (m_fPlamCenter.x - 1f)) < m_fPreMoveDis * m_timeCheckPoint.GetElapse() * 2)
                {
                    Character.CSCharacter te = lstEnemies[i] as Character.CSCharacter;
                    if(te != null)
                    {
                        te.f_position += posAdd;
                        te.StopAI();
                    }
                }
            }
        }
        private void ResumeEmeny()
        {
            // Nothing is resumed when the own team has no boss or its boss is dead; otherwise
            // characters within the push distance of the hold line get their AI back.
            if(m_Monster.f_ownTeam.f_Boss == null || m_Monster.f_ownTeam.f_Boss.f_bIsDie)
                return;
            List<GameLogic.Fight.Sufferer.CSBaseSufferer> lstEnemies = m_Attacker.f_enemyTeam.f_lstFloorMembers;
            for (int i = 0; i < lstEnemies.Count; i++)
            {
                if (Mathf.Abs(lstEnemies[i].f_position.x - (m_fPlamCenter.x - 1f)) < m_fPushDis)
                {
                    Character.CSCharacter te = lstEnemies[i] as Character.CSCharacter;
                    if(te != null)
                    {
                        te.ResumeAI(true);
                        m_timeCheckPoint.SetCheckPoint();
                    }
                }
            }

        }

        private void OnTick()
        {
            // The palm is registered as observed by the boss, so the palm's death calls the boss's
            // ObserverDie. SetParent is called with the hand object and then with null, so the
            // palm ends with no parent.
            m_PlamMonster = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RecruitSingleMonsters("如来佛手掌", Vector3.zero, false, null) as CSMonster;
            m_PlamMonster.AddParentObserver(m_Monster);
            m_PlamMonster.SetParent(m_goHandpush);
            m_PlamMonster.SetParent(null);
            m_goPlam = m_PlamMonster.GetChildren("Center");
            m_fPlamCenter = m_goPlam.transform.position;
            MoveEnemyToPlamForward();
            GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            // The skill is marked finished here, but CheckFinishSkill keeps reporting unfinished
            // while the palm exists and the boss's push flag is set.
            m_bFinishSkill = true;
            if(m_Monster != null)
                m_Monster.HaveNewSoliders();
            GameLogic.Scene.BattleScene.Update.CSUpdateMgr.RegisterUpdate(this);
            m_timeCheckPoint.SetCheckPoint();
        }
    }
    /// <summary>
    /// 张嘴出兵技能
    /// </summary>
    class CSMonsterAddSolidersSkill : CSBaseMonsterSkill
    {
        public CSMonsterAddSolidersSkill(CSBaseAttacker attacker)
            : base(attacker)
        {

        }
        public override void DoSkill()
        {
            // The recruit count comes from config. This skill never sets m_bFinishSkill to false,
            // so it counts as finished and repeats after each CD.
            GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RecruitSoldiersWithoutFort("蛋壳", Config.CSSkillValueCfg.GetData("Boss家蛋壳数量").num, m_Attacker.f_position, false);
            CSMonster monster = m_Attacker as CSMonster;
            if (monster != null)
                monster.PlayAni(GameLogic.ConcretEntity.Character.EActionState.eAS_Attack01, false);
        }
    }
    /// <summary>
    /// 眼神技能
    /// </summary>
    class CSMonsterShockWaveSkill : CSBaseMonsterSkill
    {
        private GameObject m_goWarn;
        private GameObject m_goREyeEffectBone;
        private GameObject m_goLEyeEffectBone;
        private GameLogic.Fight.Magic.CSLaserShockWaveMagic m_magicL;
        private GameLogic.Fight.Magic.CSLaserShockWaveMagic m_magicR;
        private CSMonster m_Monster;
        private GameEngine.Tick.CSTick m_tick;
        private float m_fSkillRange;

        public CSMonsterShockWaveSkill(CSBaseAttacker attacker)
            :base(attacker)
        {
            m_Monster = m_Attacker as CSMonster;
        }

        public override bool CheckFinishSkill()
        {
            // Returns false only when both magics exist and both report f_bPlayOver; in every
            // other case it returns true.
            if (m_magicL!=null && m_magicL.f_bPlayOver && m_magicR!=null && m_magicR.f_bPlayOver)
                return false;
            return true;
        }

        public override void DoSkill()
        {
            // The warning object is created once and reused on later casts.
            if (m_goWarn == null)
            {
                m_goWarn = Common.CSPrefabMgr.CreateGameObject("BossWarn");
            }
            else
            {
                m_goWarn.SetActive(true);
            }
            m_goREyeEffectBone = m_Monster.GetChildren("Jiguang_R");
            m_goLEyeEffectBone = m_Monster.GetChildren("Jiguang_L");
            // Any pending tick is cancelled, so only one OnTick is outstanding at a time.
            if (m_tick != null)
            {
                UnRegisterTick();
            }
            m_tick = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(OnTick, m_uSkillReadyTime * 1000);
            // Picks a random range from the list, which must be non-empty. The marker sits at
            // attacker x - range, y -0.5, z 4; an attacker at x 20 with range 8 puts it at x 12.
            int nIdx = UnityEngine.Random.Range(0, m_lstSkillRange.Count);
            m_fSkillRange = m_lstSkillRange[nIdx];
            m_goWarn.transform.position = new Vector3(m_Attacker.f_position.x - m_fSkillRange, -0.5f, 4);
        }

        private void OnTick()
        {
            // Hides the warning and creates two new magics for each firing. m_magicL fires from
            // the "Jiguang_R" bone along Vector3.forward and m_magicR from "Jiguang_L" along
            // Vector3.back; each targets bone x - range at y -0.5.
            m_goWarn.SetActive(false);
            m_magicL = new Fight.Magic.CSLaserShockWaveMagic(m_Monster);
            m_magicR = new Fight.Magic.CSLaserShockWaveMagic(m_Monster);
            Vector3 pos = new Vector3(m_goREyeEffectBone.transform.position.x - m_fSkillRange, -0.5f, m_goREyeEffectBone.transform.position.z);
            m_magicL.DoMagic(m_goREyeEffectBone.transform.position, pos, Vector3.forward,
                                    m_Monster.f_enemyTeam, Config.CSShockWaveMagicCfg.GetData("Boss纵向冲击波"));
            pos = new Vector3(m_goLEyeEffectBone.transform.position.x - m_fSkillRange, -0.5f, m_goLEyeEffectBone.transform.position.z);
            m_magicR.DoMagic(m_goLEyeEffectBone.transform.position, pos, Vector3.back,
                        m_Monster.f_enemyTeam, Config.CSShockWaveMagicCfg.GetData("Boss纵向冲击波"));
            UnRegisterTick();
        }

        private void UnRegisterTick()
        {
            GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            // Set to null so DoSkill can tell that no tick is pending.
            m_tick = null;
        }
    }
}
