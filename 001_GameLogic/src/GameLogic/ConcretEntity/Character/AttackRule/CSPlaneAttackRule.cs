/*
 * Plane strafing attack. On a normal attack, InitBulletPos lays out eight ground points in a strip
 * that starts at attack range toward the target. DoAttack then registers a tick with a period of
 * one physics step, and each run of OnTick fires one bullet at the next point. The first bullet of
 * each run also triggers the vertical shock wave operation. A trail effect parented to f_goTrail
 * is kept during the run and despawned when the attack stops, the plane dies, or the attacker is
 * found dead.
 */
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.ConcretEntity.Character.Property;
using GameLogic.Config;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.MagicOp.MOP;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using UnityEngine;
using System.Collections.Generic;
namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSPlaneAttackRule:CSBaseAttackRule
    {
        /// <summary>
        /// Bullets per run; it matches the eight points InitBulletPos adds, so OnTick's index stays
        /// within 0 to 7.
        /// </summary>
        private int m_uBulletNum = 8;
        private List<CSBaseSufferer> m_lstTarget;
        private List<Vector3> m_lstTarPos; 
        private GameObject m_goEffect;
        /// <summary>
        /// Tick that fires the bullets; it is replaced on every new run and released after the last
        /// bullet.
        /// </summary>
        private CSTick m_tickBullet;
        CSHeroFightSkillCfg m_skillCfg;
        string m_sSkillName;
        /// <summary>
        /// Index of the next point to fire at, reset to zero at the start and end of a run.
        /// </summary>
        int m_uCurBulletNum;
        CSPlaneVerticalShockWaveMOP m_ShockWaveMOP;

        public CSPlaneAttackRule(CSBaseAttacker character)
            :base(character)
        {
            m_lstTarget = new List<CSBaseSufferer>();
            m_lstTarPos = new List<Vector3>();
            m_sSkillName = m_AIContor.f_sSkillName;
            m_skillCfg = CSHeroFightSkillCfg.GetData(m_sSkillName);
            m_ShockWaveMOP = new CSPlaneVerticalShockWaveMOP(); ;
        }

        /// <summary>
        /// After the base logic runs, a missing or dead attacker only has its effect removed.
        /// </summary>
        public override void DoAttack(bool bIsDoStopMove = false)
        {
            base.DoAttack(bIsDoStopMove);
            CSCharacter m_CSCharacter = m_CSAttacker as CSCharacter;

            if (m_CSCharacter == null || m_CSCharacter.f_bIsDie)
            {
                DestroyEffect();
                return;
            }
        }

        /// <summary>
        /// Layout example: attacker at the origin, nearest target point along +x, range 5. The
        /// strip starts at (5,0,0), the near and far points sit at z -0.5 and +0.5, and rows follow
        /// at x 5, 5.5, 6.5 and 7.5. The z offsets are fixed world offsets.
        /// </summary>
        void InitBulletPos()
        {
            m_lstTarPos.Clear();

            // With no target the list stays empty, and Attack then starts no run.
            if (m_AIContor == null || m_AIContor.f_target == null)
                return;

            // The attacker's position is flattened to y 0 before the nearest point and direction
            // are found.
            Vector3 temp = new Vector3(m_AIContor.f_position.x, 0, m_AIContor.f_position.z);

            Vector3 nearPos = m_AIContor.f_target.GetNearestPos(temp);

            Vector3 dir = (nearPos - temp).normalized;

            float angle = Vector3.Angle(dir, Vector3.left);

            temp = temp + dir * m_AIContor.attackRange;

            Vector3 bulletNearPos = temp + new Vector3(0, 0, -0.5f);
            Vector3 bulletFarPos = temp + new Vector3(0, 0, 0.5f);

            m_lstTarPos.Add(bulletNearPos);
            m_lstTarPos.Add(bulletFarPos);

            m_lstTarPos.Add(bulletNearPos + dir * 0.5f);
            m_lstTarPos.Add(bulletFarPos + dir * 0.5f);

            m_lstTarPos.Add(bulletNearPos + dir * 1.5f);
            m_lstTarPos.Add(bulletFarPos + dir * 1.5f);

            m_lstTarPos.Add(bulletNearPos + dir * 2.5f);
            m_lstTarPos.Add(bulletFarPos + dir * 2.5f);

        }

        /// <summary>
        /// Parameterless overload, separate from the DoAttack(bool) override; it starts a new run
        /// of eight bullets.
        /// </summary>
        void DoAttack()
        {
            m_uCurBulletNum = 0;
            m_AIContor.ClearBullet();
            // Any run still firing is cancelled, so runs never overlap.
            if (m_tickBullet != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickBullet);
                m_tickBullet = null;
            }
            // Period is fixedDeltaTime in milliseconds; with Unity's default 0.02 s step this is
            // 20.
            m_tickBullet = CSBattleMgr.f_instance.RegisterTick(OnTick, Mathf.RoundToInt(Time.fixedDeltaTime * 1000));
            
            // An effect that has gone inactive is detached and despawned, so a fresh one is
            // created below.
            if (m_goEffect != null && !m_goEffect.activeSelf)
            {
                m_goEffect.transform.parent = null;
                CSPoolManager.Despawn(m_goEffect);
                m_goEffect = null;
            }
            if (m_goEffect == null)
            {
                Vector3 v = m_AIContor.f_target.f_position -m_CSAttacker.f_position;

                v = v.normalized;

                m_goEffect = CSEffectControler.CreateParticleEffect("Hero16Gongji", m_CSAttacker.f_position, 2f, 4f, false, null, default(Quaternion), false, false, true, true);

                if (m_goEffect != null)
                {
                    // Parenting to f_goTrail at zero local offset makes the effect follow the
                    // plane, facing f_vecDir.
                    m_goEffect.transform.parent = m_AIContor.f_goTrail.transform;
                    m_goEffect.transform.rotation = Quaternion.LookRotation(m_AIContor.f_vecDir);
                    m_goEffect.transform.localPosition = Vector3.zero;
                }
            }
        }

        public override void DoStopAttack()
        {
            base.DoStopAttack();
            DestroyEffect();
        }

        public override void OnDie()
        {
            base.OnDie();
            DestroyEffect();
        }

        protected override void Attack()
        {
            CSCharacter m_CSCharacter = m_CSAttacker as CSCharacter;

            if (m_CSCharacter == null || m_CSCharacter.f_bIsDie)
            {
                DestroyEffect();
                return;
            }
            
            // Only normal attacks start a run here; during a skill, Attack does nothing further.
            if (!m_bIsDoSkill)
            {
                InitBulletPos();
				if(m_lstTarPos.Count > 0)
				{
					DoAttack();
				}
            }
        }

        private void AddTarget(CSBaseSufferer target)
        {
            m_lstTarget.Add(target);
        }

        protected override  void PlayAction()
        {
            m_AIContor.PlayAni(EActionState.eAS_Attack01, false);
        }

        void DestroyEffect()
        {
            // Detaching before despawning keeps the pooled object from staying under the plane's
            // trail.
            if (m_goEffect != null)
            {
                m_goEffect.transform.parent = null;
                CSPoolManager.Despawn(m_goEffect);
                m_goEffect = null;
            }
        }

        void OnTick()
        {
            // The shock wave operation runs once per run, on its first bullet.
            if (m_uCurBulletNum == 0)
            {
                m_ShockWaveMOP.Do(m_CSAttacker);
            }
            
            m_AIContor.LoadBullet(1, " ", " ", " ", false, 1f, -m_AIContor.ATK, 0f, " ");
            // Each tick fires at the next precomputed point, so one run covers all eight points
            // over eight ticks.
            m_AIContor.LaunchBullet(1, m_lstTarPos[m_uCurBulletNum], true);

            m_uCurBulletNum++;

            // After the eighth bullet the tick is released and the index resets for the next run.
            if (m_uCurBulletNum >= m_uBulletNum)
            {
                m_uCurBulletNum = 0;
                if (m_tickBullet != null)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickBullet);
                    m_tickBullet = null;
                }
            }
        }
    }
}
