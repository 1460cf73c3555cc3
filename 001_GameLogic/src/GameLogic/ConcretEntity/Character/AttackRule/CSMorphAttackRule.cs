/*
 * Drives a unit that dives onto its target and spends itself in one hit. Attack resets the phase
 * flags, picks the dive direction from the height gap, detaches the shadow and registers OnUpdate.
 * OnUpdate dives toward the target until its height nears the target's height taken at Attack. It
 * then rushes with a slowly growing step until it reaches the target's radius. Finally it hurts
 * every target found by CheckNormalHurtTarget, plays the death clip and schedules OnTickDie.
 * m_timeCheckPoint is reset at the end of each OnUpdate, so GetElapse covers one update.
 */
using GameEngine.Pool;
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using System.Collections.Generic;


namespace GameLogic.ConcretEntity.Character.AttackRule
{
    /// <summary>
    /// 变形飞机的攻击规则类
    /// </summary>
    class CSMorphAttackRule:CSBaseAttackRule, IUpdateObserver
    {
        public CSMorphAttackRule(CSBaseAttacker character)
            : base(character)
        {
            m_timeCheckPoint = new CSTimeCheckPoint();
        }
        /// <summary>
        /// 角色
        /// </summary>
        private CSCharacter m_character;
       /// <summary>
       /// 目标类型
       /// </summary>
        private string m_sTarType;
        /// <summary>
        /// 目标
        /// </summary>
        private List<CSBaseSufferer> m_lstTargets;
        /// <summary>
        /// 俯冲加速度
        /// </summary>
        private float m_fDownAcceleration = -10;
        /// <summary>
        /// 冲刺加速度
        /// </summary>
        private float m_fRushAcceleration = 10;
        /// <summary>
        /// 更新上下运动速度
        /// </summary>
        private float m_fDownSpeed = 5;
        /// <summary>
        /// 冲刺阶段
        /// </summary>
        private bool m_bRush;
        /// <summary>
        /// 攻击阶段
        /// </summary>
        private bool m_bAttack;
        /// <summary>
        /// 临时的下冲高度
        /// </summary>
        private float m_fDownPosY;
        /// <summary>
        /// 当前目标
        /// </summary>
        private CSBaseSufferer m_target;
        /// <summary>
        /// 死亡延时
        /// </summary>
        private CSTick m_tickDie;
        /// <summary>
        /// 注册一次
        /// </summary>
        private bool m_bCanRegiste = true;
        /// <summary>
        /// 阴影父集
        /// </summary>
        private Transform m_shadowPar;
        /// <summary>
        /// 时间
        /// </summary>
        private CSTimeCheckPoint m_timeCheckPoint;

        public void OnUpdate()
        {
            if (m_character.f_target == null)
            {
                return;
            }
            // The detached shadow is kept under the character at a fixed world height of -0.7 each
            // update.
            m_character.f_gShadow.transform.position = new Vector3(m_character.f_position.x, -0.7f, m_character.f_position.z);
            // A target change restarts timing, calls SetRvoControllerActive(false) and resets the
            // step to 0.07, while the dive or rush phase stays as it was.
            if (m_character.f_target != m_target)
            {
                m_character.ResetTarget();
                m_target = m_character.f_target;
                m_timeCheckPoint.SetCheckPoint();            
                m_character.SetRvoControllerActive(false);
                m_fRushAcceleration = 0.07f;
            }
            if(!m_bRush)
            {
                // Each dive update moves 0.07 * elapse * 100 toward the target, so an elapse of
                // 0.02 gives 0.14 units. Vertical speed grows by m_fDownAcceleration * elapse: at
                // -10 and 0.02 it is -0.2 after the first update, adding -0.004 to the height.
                m_fRushAcceleration = 0.07f;
                var tarPos = m_character.f_target.f_position - m_character.f_position;
                    var tarDir = tarPos.normalized;
                    m_character.f_position = m_character.f_position + tarDir * m_fRushAcceleration * m_timeCheckPoint.GetElapse() * 100;
                    m_fDownSpeed += m_fDownAcceleration * m_timeCheckPoint.GetElapse();
                    float myPosY = m_character.f_position.y + m_fDownSpeed * m_timeCheckPoint.GetElapse();
                    // The dive ends once the computed height is within 0.5 of m_fDownPosY; the
                    // path graph mask then switches to the single graph named for the target type.
                    if (Mathf.Abs(myPosY - m_fDownPosY) < 0.5f)
                    {
                        myPosY = m_fDownPosY;
                        m_bRush = true;
                        m_fRushAcceleration = 0.07f;
                        int graphIndex;
                        if (m_sTarType == "地面")
                        {
                            graphIndex = (int)AstarPath.active.GetGraphIndexByName("地面");
                        }
                        else
                        {
                            graphIndex = (int)AstarPath.active.GetGraphIndexByName("天空");
                        }
                        // One bit per graph: index 2 gives a mask of 1 << 2 = 4.
                        LayerMask selfMask = (LayerMask)(1 << graphIndex);
                        m_character.f_uGraphMask = (int)selfMask;
                    }
                    else
                    {
                        m_character.f_position = new Vector3(m_character.f_position.x, myPosY, m_character.f_position.z);
                        m_character.PlayAnimation(EActionState.eAS_Rush);
                    }
            }
            if (m_bRush)
            {
                if (m_sTarType == "天空")
                {
                    m_character.PlayAnimation(EActionState.eAS_Rush);
                }
                else
                {
                    m_character.PlayAnimation(EActionState.eAS_Run01);
                }
                var tarPos = m_character.f_target.f_position - m_character.f_position;
                var tarDir = tarPos.normalized;
                m_character.f_position = m_character.f_position + tarDir * m_fRushAcceleration * m_timeCheckPoint.GetElapse() * 100;
                m_character.f_quaRotation = Quaternion.LookRotation(tarDir);
                // The step grows by 0.0001 per rush update rather than per unit of time, so a
                // higher update rate accelerates faster.
                m_fRushAcceleration += 0.0001f;
                // tarDir is a unit vector unless the positions coincide, so speed equals
                // m_fRushAcceleration. At 0.0701, a distance of 1.05 to a target of radius 1
                // leaves 0.05 < 0.0701, and the hit triggers.
                float speed = (tarDir * m_fRushAcceleration).magnitude;
                if (tarPos.magnitude - m_character.f_target.f_fRadius < speed)
                {
                    m_character.f_position = m_character.f_position + tarDir * m_fRushAcceleration * m_timeCheckPoint.GetElapse() * 100;
                    m_bAttack = true;
                }
            }

            // The hit unregisters OnUpdate, so this block runs once per registration; the shadow
            // goes back under the parent saved in Attack.
            if (m_bAttack)
            {
                m_character.f_gShadow.transform.parent = m_shadowPar;
                m_character.f_gShadow.transform.localRotation = Quaternion.Euler(Vector3.zero);
                m_character.f_gShadow.transform.localPosition = Vector3.zero;
                CSUpdateMgr.UnRegisterUpdate(this);
                m_character.DoStopMove();
                // CheckNormalHurtTarget fills m_lstTargets through SetTargets; each target is hurt
                // with a direction from the character to that target's nearest point.
                CSCheckTarget.CheckNormalHurtTarget(m_character, SetTargets, true);
                for (int i = 0; i < m_lstTargets.Count; i++)
                {
                    if (m_character == null)
                    {
                        m_timeCheckPoint.SetCheckPoint();
                        return;
                    }
                    if (m_lstTargets[i] != null)
                    {
                        Vector3 tarDir = m_lstTargets[i].GetNearestPos(m_character.f_position) - m_character.f_position;
                        m_lstTargets[i].Hurt(m_character, tarDir.normalized, Vector3.zero, 0, false, 0, false, " ", " ", 1);
                    }
                }
                //毕竟是个子弹，不能待太久
                m_character.f_bIsImmediately = true;
                m_character.DoActionState(EActionState.eAS_Die01,false);
                float ani = m_character.GetClipLength(EActionState.eAS_Die01);
                // Death waits the die clip length times 1000 so the clip can finish; OnTickDie
                // unregisters the tick and then calls Death.
                m_tickDie = CSBattleMgr.f_instance.RegisterTick(OnTickDie, (int)(ani * 1000));
                CSSoldierCfg.GetData(m_character.f_sModelName);
                CSEffectControler.CreateParticleEffect("wenzibaozhaEffect", m_character.f_position + Vector3.up * 0.3f, 3, 1, false);
            }           
            m_timeCheckPoint.SetCheckPoint();
        }

        private void OnTickDie()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDie);
            m_character.Death(Vector3.zero, m_character.f_position, false, true, false, null);
        }

        /// <summary>
        /// 攻击
        /// </summary>
        protected override void Attack()
        {
            // Attack is where m_character is set; OnUpdate and OnTickDie rely on it.
            m_character = bh as CSCharacter;
            // The shadow's parent is saved only once, and the shadow is detached, so OnUpdate can
            // place it in world space and the hit can reattach it.
            if (m_shadowPar == null)
            {
                m_shadowPar = m_character.f_gShadow.transform.parent;
                m_character.f_gShadow.transform.parent = null;
            }

            if (m_character == null)
            {
                return;
            }
            if (m_lstTargets == null)
            {
                m_lstTargets = new List<CSBaseSufferer>();
            }

            // Each Attack restarts the cycle: cleared targets, the dive phase, and the target's
            // type, reference and height as the dive goal.
            m_lstTargets.Clear();
            m_bRush = false;
            m_bAttack = false;
            m_sTarType = m_character.f_target.f_sSoliderType;
            m_target = m_character.f_target;
            // A character above or level with its target dives with -10; one below it uses +10.
            float gap = m_character.f_position.y - m_character.f_target.f_position.y;
            if (gap >= 0)
            {
                m_fDownAcceleration = -10;
            }
            else if (gap <= 0)
            {
                m_fDownAcceleration = 10;
            }

            m_fDownSpeed = 0;
            m_fDownPosY = m_character.f_target.f_position.y;
            m_character.SetRvoControllerActive(false);
            // OnUpdate is registered at most once per instance, because m_bCanRegiste is cleared
            // after the first registration and never set again.
            m_character.UnRegistUpdate(false);
            if (m_bCanRegiste)
            {
                CSUpdateMgr.RegisterUpdate(this);
                m_timeCheckPoint.SetCheckPoint();
                m_bCanRegiste = false;
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        protected override void PlayAction()
        {

        }
        private void SetTargets(CSBaseSufferer target)
        {
            m_lstTargets.Add(target);
        }
    }
}
