/*
 * Moves a gatherer back and forth between a mine and its team's fort. m_bIsgather chooses the leg:
 * CheckTarget points m_vecTarPos at the mine or at the fort, and OnUpdate moves toward it. On
 * arrival at the mine, DoGather switches to the home leg at once. On arrival at the fort, DoGoHome
 * plays one attack clip and, through a battle tick as long as the clip, switches back to the mine
 * leg. Mine and fort positions are looked up once and kept, with Vector3.zero meaning not yet
 * known. Movement is computed by hand from m_timeCheckPoint, so OnUpdate marks the checkpoint at
 * the end of every call.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene;
using GameEngine.TimeMgr;
using GameLogic.Common;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Building.Mine;
using GameLogic.Framework;
using GameLogic.Guide;
using GameEngine.Tick;

namespace GameLogic.AI.GatherAI
{
    class CSBaseGatherAI : CSBaseAttackerAI
    {
        protected CSCharacter m_gather;                                  //采集者
        private Vector3 m_vecTarPos = Vector3.zero;                      //要去的地方
        private Vector3 m_vecMinePos = Vector3.zero;                     //目标矿的位置
        private Vector3 m_vecFortPos = Vector3.zero;                     //目标基地位置

        private int m_uGatherCount = 0;                                  //到达矿后采集的次数
        private int m_uHomeCount = 0;                                    //采集后到家的次数

        private bool m_bIsgather = true;                                 //是否前往矿

        private float m_fTarRadius = 0f;                                 //目标半径
        private float m_fMineRadius = 0f;                                //矿半径
        private float m_fFortRadius = 0f;                                //基地半径
        private CSTick m_tickMove;
        private CSTimeCheckPoint m_timeCheckPoint;                        //计时器
        private CSTick m_tickAttack;
        /// <summary>
        /// Guards DoGoHome so that the clip and the tick start only once per visit; OnTickAttack
        /// sets it back to true.
        /// </summary>
        private bool m_bCanAttack;

        public CSBaseGatherAI(GameLogic.Fight.Attacker.CSBaseAttacker gather)    //构造函数
            : base(gather)
        {
            // The movement code uses this reference on every update, so the attacker must be a
            // CSCharacter.
            m_gather = (object)gather as CSCharacter;
            StopAI();
            m_timeCheckPoint = new CSTimeCheckPoint();
            m_bCanAttack = true;
        }

        public override void OnUpdate()         //更新函数
        {
            // Arrival uses full 3D distance and allows attack range plus both radii. m_vecTarPos
            // stays zero until ResetTarget or CheckTarget sets a target.
            if ((m_gather.f_position - m_vecTarPos).magnitude < m_gather.attackRange + m_gather.f_fRadius + m_fTarRadius)       //当到达目标点时 
            {
                if (m_bIsgather)            //处要去矿直采集时 
                {
                    m_gather.DoStopMove();
                    DoGather();
                }
                else                        //处要回基地状态时 
                {
                    DoGoHome();
                }
            }
            else                                            // 没有到达目标点时
            {
                Move();
            }

            // Marking the time here makes Move's next elapsed reading cover exactly one update.
            m_timeCheckPoint.SetCheckPoint();
        }

        void CheckTarget()      //为采集者远离万节点重新寻找目标
        {
            if (m_bIsgather)
            {
                SetGatherTarget();
            }
            else
            {
                SetGoHomeTarget();
            }
        }

        private void SetGatherTarget()    //采集时寻找目标
        {
            // A zero position counts as not yet chosen, so each gatherer picks and registers with
            // a mine only once.
            if (m_vecMinePos == Vector3.zero)       //当矿位置为未知时
            {
                List<CSMine> Hacienda = m_gather.f_ownTeam.f_lstHaciendas;      //获得矿数组
                int iMineNum = Hacienda.Count;                                   //获得矿数组长度
                if (iMineNum <= 0)                                               //没有矿时
                {
                    return;
                }


                m_uGatherCount = UnityEngine.Random.Range(CSBattleValueCfg.GetData("采集兵最小采集次数").num, CSBattleValueCfg.GetData("采集兵最大采集次数").num);      //次数随机确定
                m_uGatherCount = 1;
                m_uHomeCount = 1;

                int choose = -1;                        //a挑选到的矿
                float dis = float.MaxValue;             //a与基地的距离
                int iCount = 0;

                // Pass iCount picks the mine nearest the fort top among the mines with exactly
                // iCount gatherers, so gatherers spread to the least-used mines. Example: mine A
                // is at distance 5 with 2 gatherers and mine B is at 8 with 1. Pass 0 finds
                // nothing and pass 1 picks B. The loop ends because the list is non-empty and some
                // mine has the fewest gatherers.
                while (choose == -1)
                {
                    for (int i = 0; i < Hacienda.Count; ++i)
                    {

                        float d = Vector3.Distance(m_gather.f_ownTeam.f_vec3FortTopPos, Hacienda[i].f_position);  //矿到基地的距离

                        if (d < dis && Hacienda[i].f_Gather.Count == iCount)    //将就最近的矿赋给choose 
                        {
                            dis = d;
                            choose = i;
                        }

                    }

                    iCount++;
                }


                if (choose != -1)       //选中的矿有效 
                {
                    m_vecMinePos = Hacienda[choose].f_position;
                    m_fMineRadius = Hacienda[choose].f_fRadius;

                    // Adding the gatherer to the mine's list raises that mine's count, which
                    // steers later choices by other gatherers.
                    Hacienda[choose].f_Gather.Add(m_gather);
                }


                if (m_vecMinePos == Vector3.zero)       //没能获得矿的位置时
                {
                    StopAI();
                    m_gather.DoStopMove();
                    return;
                }

                m_vecTarPos = m_vecMinePos;
                m_fTarRadius = m_fMineRadius;
            }
            else            //矿位置已知时 
            {
                m_vecTarPos = m_vecMinePos;
                m_fTarRadius = m_fMineRadius;

                m_uGatherCount = UnityEngine.Random.Range(CSBattleValueCfg.GetData("采集兵最小采集次数").num, CSBattleValueCfg.GetData("采集兵最大采集次数").num);
                m_uGatherCount = 1;
                m_uHomeCount = 1;
            }
        }

        private void SetGoHomeTarget()      //回家时寻找目标
        {
            if (m_vecFortPos == Vector3.zero)       //基地位置未知时
            {
                // With no gatherer or no fort there is nowhere to return to, so StopAI is called
                // and the target is left unchanged.
                if (m_gather == null || m_gather.f_ownTeam.f_fort == null)
                {
                    this.StopAI();
                    return;
                }
                m_vecFortPos = m_gather.f_ownTeam.f_fort.f_position;
                m_fFortRadius = m_gather.f_ownTeam.f_fort.f_fRadius;



                m_vecTarPos = m_vecFortPos;
                m_fTarRadius = m_fFortRadius;
            }
            else                                  //基地位置已知时 
            {
                m_vecTarPos = m_vecFortPos;
                m_fTarRadius = m_fFortRadius;
            }
        }

        private void DoGather()       //执行采集行为
        {
            m_attacker.LoadBullet(1, " ", " ", " ", false, 1f, 1f, 0f, " ");
            // The leg switches before CheckTarget is called, so CheckTarget picks the fort.
            m_bIsgather = false;
            CheckTarget();
            m_gather.DoResumeMove();
        }

        private void OnTickMove()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickMove);
            m_tickMove = null;
            m_uGatherCount--;
        }

        private void DoGoHome()      //执行采集后回家的行为
        {
            if (m_bCanAttack)
            {
                m_gather.PlayAnimation(EActionState.eAS_Attack01, false);
                float fime = m_gather.GetClipLength(EActionState.eAS_Attack01);
                if (m_tickAttack == null)
                {
                    // The tick delay is in milliseconds: a 0.8 second clip gives 800.
                    m_tickAttack = CSBattleMgr.f_instance.RegisterTick(OnTickAttack, (int)(fime * 1000.0f));
                }

                m_bCanAttack = false;
            }
        }

        void OnTickAttack()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickAttack);
            m_tickAttack = null;
            m_uHomeCount--;
            
            // Switches back to the mine leg; CheckTarget reuses the stored mine position.
            m_bIsgather = true;
            CheckTarget();
            m_bCanAttack = true;
        }

        private void Move()
        {
            m_gather.DoActionState(GameLogic.ConcretEntity.Character.EActionState.eAS_Run01);
            Vector3 oriToTar = m_vecTarPos - m_gather.f_position;

            m_gather.f_vecDir = oriToTar.normalized;

            // Moves speed times elapsed time along the direction to the target; for example, speed
            // 2 over an elapse of 0.5 moves 1 unit.
            m_gather.f_position = m_gather.f_position + oriToTar.normalized * m_timeCheckPoint.GetElapse() * m_gather.f_fMoveSpeed;
            // The height is set to the target's y on each step.
            m_gather.f_position = new Vector3(m_gather.f_position.x, m_vecTarPos.y, m_gather.f_position.z);
        }

        public override void ResetTarget()      //重新确定目标
        {
            CheckTarget();
        }

        public override void OnDie()    //死亡时执行该函数内容
        {
            base.OnDie();
            // Frees a gatherer slot for the team and clears its max-gatherer flag, then sends the
            // population to CSDll2Unity.SetPopulation with that side's limit from the field
            // config.
            m_attacker.f_ownTeam.f_uCurGatherNum -= 1;
            m_attacker.f_ownTeam.f_bMaxGatherNum = false;
            if (m_attacker.f_ownTeam.f_bIsPlayer)
            {
                CSDll2Unity.SetPopulation(m_attacker.f_ownTeam.f_bIsPlayer, m_attacker.f_ownTeam.f_uCurPopulation, m_attacker.f_ownTeam.f_bMaxGatherNum, CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit);
            }
            else
            {
                CSDll2Unity.SetPopulation(m_attacker.f_ownTeam.f_bIsPlayer, m_attacker.f_ownTeam.f_uCurPopulation, m_attacker.f_ownTeam.f_bMaxGatherNum, CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit);
            }
        }
    }
}
