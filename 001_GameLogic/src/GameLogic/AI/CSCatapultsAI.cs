/*
 * Per-frame AI for a catapult attacker. It defers to SuffererMove when m_bSuffererMove is set and
 * does nothing while m_bVertigo is set. Otherwise it searches for a target by attack range when
 * its current target dies or a timer runs out, and then either attacks or runs toward the target.
 * The code uses be as that timer: be is reset to the check-target limit at construction, after
 * each search and while the target is in range, and it drops by elapsed time only while bc is not
 * attacking. m_timeCheckPoint is marked again on every path past the stun checks, so each elapsed
 * reading covers one update.
 */
namespace GameLogic.AI
{
    internal class CSCatapultsAI : CSBaseAttackerAI
    {
        public CSCatapultsAI(GameLogic.Fight.Attacker.CSBaseAttacker character)
            : base(character)
        {
            be = GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;// 投石机开始时寻找目标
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
                // Marking the checkpoint here stops time spent with no live bc from being counted
                // later.
                m_timeCheckPoint.SetCheckPoint();
                return;
            }

            CheckMoveOut();

            // This reads as (target set and dead) or (be below zero). A missing target is
            // therefore searched for only after the timer runs out.
            if (m_target != null && m_target.f_bIsDie || be < 0) //投石机检查敌人
            {
                GameLogic.AI.CheckTarget.CSCheckTarget.CheckAttackTargetByAttackRange(m_attacker, false, new GameLogic.AI.CheckTarget.CSCheckTarget.OnChecktargetDelegate(this.CheckTarget));
                be = GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;
            }

            if (m_target == null)
            {
                bc.DoStopMove();
                bc.DoActionState(GameLogic.ConcretEntity.Character.EActionState.eAS_Stand01, false);
                bc.f_bIsAttacking = false;
                m_timeCheckPoint.SetCheckPoint();
                return;
            }

            UnityEngine.Vector3 vecNearestPoint = m_target.GetNearestPos(bc.f_position);
            UnityEngine.Vector3 tarPos = new UnityEngine.Vector3(vecNearestPoint.x, 0, vecNearestPoint.z);
            UnityEngine.Vector3 attackerPos = new UnityEngine.Vector3(bc.f_position.x, 0, bc.f_position.z);

            UnityEngine.Vector3 vecDis = tarPos - attackerPos;   //目标方向向量

            if (vecDis != UnityEngine.Vector3.zero)
            {
                float fDot = UnityEngine.Vector3.Dot(bc.f_transRVOModel.forward, vecDis.normalized);
                // The catapult turns only when its facing is off by more than about 26 degrees
                // (cosine 0.9), which avoids constant small turns.
                if (fDot < 0.9f)
                {
                    bc.f_vecDir = vecDis.normalized;
                }
            }
            float fBtlPosX = 0f;
            if (m_target.f_suffererType == "敌人")
            {
                if (bc.f_bIsPlayer)
                {
                    if (GameLogic.Scene.BattleScene.SCR_BattleCameraMove.f_instance != null)
                    {
                        // Extends the reach by the x gap between the opposing front line and the
                        // target.
                        fBtlPosX = UnityEngine.Mathf.Abs(GameLogic.Scene.BattleScene.SCR_BattleCameraMove.f_instance.f_fEnemyFrontPosX - m_target.f_position.x);
                    }
                }
                else
                {
                    if (GameLogic.Scene.BattleScene.SCR_BattleCameraMove.f_instance != null)
                    {
                        fBtlPosX = UnityEngine.Mathf.Abs(GameLogic.Scene.BattleScene.SCR_BattleCameraMove.f_instance.f_fPlayerFrontPosX - m_target.f_position.x);
                    }
                }
            }

            // Example: attack range 10, radii 1 and 1, and a front-line gap of 3 mean the target
            // is attacked within 15 units on the ground plane.
            if (vecDis.magnitude < bc.attackRange + m_target.f_fRadius + bc.f_fRadius + fBtlPosX)
            {
                be = GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;
                bc.DoStopMove();
                bc.Attack();
            }
            else
            {
                bc.SetMoveTarget();
                bc.DoActionState(GameLogic.ConcretEntity.Character.EActionState.eAS_Run01, false);
                bc.DoMove();
            }

            if (!bc.f_bIsAttacking)
            {
                be -= m_timeCheckPoint.GetElapse();
            }
            m_timeCheckPoint.SetCheckPoint();
        }
    }
}
