/*
 * Fort attack rule. Each Attack plays a sound and starts a rotation toward an angle computed from
 * the target's height. In fields whose id contains one of two names, a non-player fort then fires
 * a bullet; every other fort hurts each sufferer the sector check reports. Changebool registers
 * OnUpdate, which nudges the rotation's w by 0.01 per frame toward cos(angle/2) and unregisters
 * once it gets there. Attack needs f_target to be set, because Changebool reads its position and
 * radius.
 */
using System;
using GameLogic.Fight.Attacker;
using UnityEngine;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.AI.CheckTarget;
using GameLogic.Common.Audio;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene.Update;
namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSFortBulletAttackRule : CSBaseAttackRule,IUpdateObserver
    {
        public CSFortBulletAttackRule(CSBaseAttacker character) : base(character)
        { }
        
        Vector3 VecPo = Vector3.one;
        /// <summary>
        /// Last angle the fort turned to, in radians; it starts at 2π/3 and is replaced by each
        /// finished turn's angle.
        /// </summary>
        float m_fAngel = Mathf.PI * 2 / 3;
        /// <summary>
        /// True while a turn is in progress and OnUpdate is registered.
        /// </summary>
        bool m_bChangeAngel = false;
        /// <summary>
        /// Angle the current turn is heading for, set by Changebool.
        /// </summary>
        float Anglel = 0f;

        protected override void Attack()
        { 
            CSAudioMgr.PlaySound("基地攻击");
            Changebool();

            string fieldId = CSSceneMgr.f_sCurFieldId;
            // A non-player fort in these fields loads and launches one bullet and returns early,
            // skipping the sector damage.
            if (fieldId.Contains("FightThreeHeadsDragon") || fieldId.Contains("NewGamingType"))
            {
				if(!m_CSAttacker.f_bIsPlayer)
				{
					m_CSAttacker.LoadBullet(1, " ", " ", " ", false, 1f, 1f, 0f, " ");
					m_CSAttacker.LaunchBullet(-1);
					return;
				}
            }

			// 扇形攻击
			CSCheckTarget.CheckSectorHurtTarget(m_CSAttacker, AddTarget, true);
        }

        void AddTarget(CSBaseSufferer target)
        {
            // The sector check's callback skips null and dead sufferers.
            if (target != null && !target.f_bIsDie)
            {
                target.Hurt(m_CSAttacker, Vector3.zero, Vector3.zero, 0f, false, 0f, false, " ", " ", 1f);
            }
        }

        protected override void PlayAction()
        {
            CSFort m_CSFort = m_CSAttacker as CSFort;
            if (m_CSFort != null && !m_CSFort.f_bIsDie)
            {
                m_CSFort.PlayAniByName("攻击");
            }
        }


        public void OnUpdate()
        {
            if (m_bChangeAngel == true)
            {
                // Turning toward a smaller or equal angle lowers w by 0.01 each frame until it
                // reaches cos(angle/2); turning toward a larger angle raises it instead. Either
                // way m_fAngel is saved and updates stop.
                if (Anglel >= m_fAngel)
                {
                    float m_RotationW = Mathf.Cos(Anglel / 2);
                    Quaternion tempRotation = m_CSAttacker.f_quaRotation;
                    tempRotation.w = tempRotation.w - 0.01f;
                    m_CSAttacker.f_quaRotation = new Quaternion(tempRotation.x, tempRotation.y, tempRotation.z, tempRotation.w);

                    if (tempRotation.w <= m_RotationW)
                    {
                        m_fAngel = Anglel;
                        m_bChangeAngel = false;
                        CSUpdateMgr.UnRegisterUpdate(this);
                    }

                }
                // Worked case: from the starting 2π/3 toward π/3, the target w is cos(π/6) ≈
                // 0.866, and w climbs by 0.01 per frame until it reaches that value.
                if (Anglel < m_fAngel)
                {
                    float m_RotationW = Mathf.Cos(Anglel / 2);
                    Quaternion tempRotation = m_CSAttacker.f_quaRotation;
                    tempRotation.w = tempRotation.w + 0.01f;
                    m_CSAttacker.f_quaRotation = new Quaternion(tempRotation.x, tempRotation.y, tempRotation.z, tempRotation.w);

                    if (tempRotation.w >= m_RotationW)
                    {
                        m_fAngel = Anglel;
                        m_bChangeAngel = false;
                        CSUpdateMgr.UnRegisterUpdate(this);
                    }
                }
            }
        }

        void Changebool()
        {
             CSUpdateMgr.RegisterUpdate(this);
             VecPo = m_CSAttacker.f_position;
             Vector3 m_target = m_CSAttacker.f_target.f_position;
            
             // Reach used as the hypotenuse: attack range plus both radii.
             float distens = m_CSAttacker.attackRange + m_CSAttacker.f_target.f_fRadius + m_CSAttacker.f_fRadius;
             // Example: a target 2 units higher with a reach of 4 gives Acos(0.5) = π/3.
             Anglel = Mathf.Acos((m_target.y - VecPo.y) / distens);

             m_bChangeAngel = true;
        }
    }
}
