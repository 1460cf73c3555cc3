/*
 * Per-frame AI for a typhoon attacker. After the same m_bSuffererMove and m_bVertigo checks as the
 * catapult, it searches for a target at most every two seconds, using the maximum-range search
 * with 4.0 passed in. It attacks when the target is in range and otherwise runs toward it.
 */
using UnityEngine;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.Fight.Attacker;
using GameLogic.Scene.BattleScene;

namespace GameLogic.AI
{
    class CSTyphoonAI : CSBaseAttackerAI
    {
        private GameObject m_goTyphoon;

        public GameObject f_goTyphoon
        {
            get { return m_goTyphoon; }
            set { m_goTyphoon = value; }
        }
        private float m_fCheckTargetTime = 2f;  //寻找攻击目标的时间间隔
        /// <summary>
        /// Starts far in the past so that the first live update searches at once.
        /// </summary>
        private float m_fCurTime = -999f;               //计数器

        public CSTyphoonAI(GameLogic.Fight.Attacker.CSBaseAttacker character)
            : base(character)
        {

        }

        public override void OnUpdate()
        {
            if (m_bSuffererMove)
            {
                SuffererMove();
                return;
            }
            else if(!m_bSuffererMove && m_bVertigo)
            {
                return;
            }

            if (bc == null || bc.f_bIsDie)
            {
                return;
            }

            CheckMoveOut();
            // Scaled game time is used here, so the two-second interval stretches when time is
            // slowed.
            if (Time.time - m_fCurTime > m_fCheckTargetTime)
            {
                m_fCurTime = Time.time;
                GameLogic.AI.CheckTarget.CSCheckTarget.CheckAttackTargetMaxRange(m_attacker, false, new GameLogic.AI.CheckTarget.CSCheckTarget.OnChecktargetDelegate(this.CheckTarget), 4.0f);
            }
            // With no target, bc stops, plays its standing animation and clears its attacking
            // flag.
            if (m_target == null)
            {
                bc.DoStopMove();
                bc.DoActionState(GameLogic.ConcretEntity.Character.EActionState.eAS_Stand01, false);
                bc.f_bIsAttacking = false;
                return;
            }

            UnityEngine.Vector3 vecNearestPoint = m_target.GetNearestPos(bc.f_position);                      //与目标最近的点
            UnityEngine.Vector3 tarPos = new UnityEngine.Vector3(vecNearestPoint.x, 0, vecNearestPoint.z);
            UnityEngine.Vector3 attackerPos = new UnityEngine.Vector3(bc.f_position.x, 0, bc.f_position.z);

            UnityEngine.Vector3 vecDis = tarPos - attackerPos;   //目标方向向量

            // Heights are zeroed first, so only ground-plane distance counts; m_fAddRange widens
            // the reach.
            if (vecDis.magnitude < bc.attackRange + m_target.f_fRadius + bc.f_fRadius+m_fAddRange)       //当目标进入攻击范围
            {
                bc.DoStopMove();
                bc.Attack();
            }
            else
            {
                bc.SetMoveTarget();
                bc.DoActionState(GameLogic.ConcretEntity.Character.EActionState.eAS_Run01, false);
                bc.DoMove();
            }
        }
    }
}
