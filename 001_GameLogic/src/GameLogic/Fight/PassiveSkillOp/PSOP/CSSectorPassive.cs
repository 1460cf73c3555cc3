/*
 * Runs a one-shot sector-shaped area attack. The constructor spawns the effect bullet at the
 * caster, takes the effect's lifetime from its particle system and registers for updates. Each
 * OnUpdate adds up elapsed time and, every third update, damages living target-team members inside
 * the cone and within range, each at most once per cast. Once the elapsed time passes the
 * lifetime, it clears the owning passive op's busy flag, sets the super state, destroys the bullet
 * and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config.PassiveSkill;
using GameLogic.ConcretEntity.Bullet;
using GameEngine.TimeMgr;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.InitData;
using GameLogic.Fight.Attacker;
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using GameLogic.SuperMan;
using GameLogic.Framework;
using GameLogic.Guide;

namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSSectorPassive : IUpdateObserver
    {
        private float m_fTimeCount = 0.5f;
        private CSTimeCheckPoint m_timeCheckPoint;
        private IBullet m_bullet;
        private CSTeam m_targetTeam;
        private CSBaseSufferer m_battler;
        private float m_fAngleRange;
        private int m_uDmg;
        private float m_fHurtRange;
        /// <summary>
        /// Frame counter that cycles through 1, 2 and 3; hits are applied when it reaches 3, so
        /// HitEnemy runs once every three updates.
        /// </summary>
        private int m_uIntervalCount = 1;
        /// <summary>
        /// Targets already damaged in this cast; they are skipped, so each enemy is hit at most
        /// once.
        /// </summary>
        private List<CSBaseSufferer> m_lstHitEnemy;
        private float m_fTimes;

        private Vector3 m_dir;

        private CSFunctionPassiveSkillOp m_csPassiveSkillOp;

        public CSSectorPassive(CSHeroPassiveSKillValueCfg cfg, CSBaseSufferer battler, CSTeam targetTeam, string sPrefabName, CSFunctionPassiveSkillOp passiveSkill)
        {
            m_csPassiveSkillOp = passiveSkill;

            GameObject bulletGameObject = null;
            m_bullet = CSPrefabMgr.CreateBullet(sPrefabName, out bulletGameObject);
            m_bullet.f_position = battler.f_position;
            m_lstHitEnemy = new List<CSBaseSufferer>();
            m_targetTeam = targetTeam;
            m_battler = battler;

            // The cone always points along world +X; the caster's own facing is not used.
            m_dir = Vector3.right;
            m_fAngleRange = SetAngle(cfg.f_fHurtAngle);
            m_uDmg = (int)cfg.f_fHurtScale;
            m_fHurtRange = cfg.f_fHurtRange;

            ParticleSystem system = bulletGameObject.GetComponent<ParticleSystem>();
            if (system != null)
            {
                m_fTimeCount = system.duration;
            }

            CSUpdateMgr.RegisterUpdate(this);
            m_timeCheckPoint = new CSTimeCheckPoint();
            I_Unity2Dll.PlaySound("英雄技能");
        }

        public void OnUpdate()
        {
            if (m_fTimes > m_fTimeCount)
            {
                m_csPassiveSkillOp.f_bIsSkilling = false;

                // b decides whether the super state is turned back on. During the guide it is
                // false while the first named guide step is done but the second is not, or while
                // auto-guide is on. Otherwise it is false only while a skill is still being
                // released.
                bool bIsReleaseSkill = CSHeroPassiveSkillOpMgr.IsReleaseSkill();
                bool b = false;

                if (SCR_GuideMgr.m_bGuideState)
                {
                    //英雄控制指引
                    if ((I_Unity2Dll.CheckFinished("普通1_3士兵上阵") && !I_Unity2Dll.CheckFinished("英雄控制指引")) || CSCommunication._isAutoGuide == true)
                    {
                        b = false;
                    }
                    else
                    {
                        if (bIsReleaseSkill == true)
                        {
                            b = false;
                        }
                        else
                        {
                            b = true;
                        }
                    }
                }
                else
                {
                    if (bIsReleaseSkill == true)
                    {
                        b = false;
                    }
                    else
                    {
                        b = true;
                    }
                }

                CSSuperMan.ms_Instance.ChangeSuperState(b, b, false);

                m_fTimes = 0;
                m_bullet.DestroyBullet();
                CSSuperMan.ms_Instance.Clear();
                CSUpdateMgr.UnRegisterUpdate(this);
            }
            if (m_uIntervalCount >= 3)
            {
                HitEnemy();
                m_uIntervalCount = 1;
            }
            else
            {
                m_uIntervalCount++;
            }
            // Elapsed time is read before the checkpoint is reset, so each update adds only the
            // time since the previous one.
            m_fTimes += m_timeCheckPoint.GetElapse();
            m_timeCheckPoint.SetCheckPoint();
        }

        private void HitEnemy()
        {
            // Floor, sky and under members are all candidates. A hit lands only if the target is
            // alive, has not been hit yet, and the caster is a CSCharacter.
            List<List<CSBaseSufferer>> lstLstTemp = new List<List<CSBaseSufferer>>();
            lstLstTemp.Add(m_targetTeam.f_lstFloorMembers);
            lstLstTemp.Add(m_targetTeam.f_lstSkyMembers);
            lstLstTemp.Add(m_targetTeam.f_lstUnderMembers);

            for (int i = 0; i < lstLstTemp.Count; i++)
            {
                for (int k = 0; k < lstLstTemp[i].Count; k++)
                {
                    CSBaseSufferer target = lstLstTemp[i][k];
                    if (!target.f_bIsDie && (!m_lstHitEnemy.Contains(target)))
                    {
                        CSCharacter player = m_battler as CSCharacter;
                        if (player != null)
                        {
                            // Direction is taken on the XZ plane, so height differences do not
                            // change the angle test; the distance below still uses full 3D
                            // positions.
                            Vector3 enemyPos = new Vector3(target.f_position.x, 0, target.f_position.z);
                            Vector3 playerPos = new Vector3(player.f_position.x, 0, player.f_position.z);
                            Vector3 dirPos = (enemyPos - playerPos).normalized;
                            float fDis = (player.f_position - target.f_position).magnitude;
                            // The dot of two unit vectors is the cosine of the angle between the
                            // facing and the target. For example, a target straight along +X gives
                            // 1 and one at 90 degrees gives 0.
                            float fAngle = Vector3.Dot(m_dir, dirPos);
                            if (fAngle >= m_fAngleRange && fDis <= m_fHurtRange)
                            {
                                DoHit(target, dirPos, Vector3.zero);
                            }
                        }
                    }
                }
            }
        }

        private void DoHit(CSBaseSufferer target, Vector3 vecDir, Vector3 vecPos)
        {
            float fDmg = CSHeroSkillProperty.GetSkillAtk(m_battler.GetModelName(), true);
            target.Hurt(m_battler as CSBaseAttacker, vecDir, vecPos, 0f, true, fDmg);
            m_lstHitEnemy.Add(target);
        }

        /// <summary>
        /// Converts the full cone angle into a threshold on the dot product. It halves the angle
        /// and maps it linearly, so half-angles of 0, 90 and 180 give 1, 0 and -1. Example: a
        /// 120-degree cone halves to 60 and gives 1 - 60/90, about 0.33.
        /// </summary>
        private float SetAngle(float fAngle)
        {
            fAngle /= 2f;
            float fAngleRange;
            if (fAngle < 90)
            {
                fAngleRange = 1 - fAngle / 90;

            }
            else
            {
                fAngleRange = -((fAngle - 90) / 90);
            }
            return fAngleRange;
        }
    }
}
