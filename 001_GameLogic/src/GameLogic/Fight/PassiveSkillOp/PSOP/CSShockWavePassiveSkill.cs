/*
 * Shock-wave bullet that hurts each enemy at most once by a percentage of its max HP. The
 * constructor creates the bullet prefab, shifts the start back by the bullet's radius and up by
 * 0.5, reads the hurt range and damage percent from config, and registers for updates. Each
 * OnUpdate, until 3 s have accumulated, scans living enemies in the target team's floor, sky and
 * under lists and hits those whose x lies within half the hurt range of the bullet. m_lstHitEnemy
 * keeps any enemy from being hit twice. When time runs out, it destroys the bullet and clears
 * f_bIsSkilling on the owning passive op.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLogic.SuperMan;
using GameLogic.Scene.BattleScene;
using GameLogic.Common;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.TimeMgr;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config.PassiveSkill;
using GameLogic.ConcretEntity;
using GameEngine.Tick;

namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSShockWavePassiveSkill : IUpdateObserver
    {
        /// <summary>
        /// Every enemy already hurt by this wave; checked before each hit so nobody is hurt twice.
        /// </summary>
        List<CSBaseSufferer> m_lstHitEnemy;
        CSTimeCheckPoint m_timeCheckPoint;                                         //时间检查点
        IBullet m_bullet;                                                            //子弹
        CSTeam m_targetTeam;                                                     //目标队伍
        float m_fHurtRange;                                                         //伤害范围
        /// <summary>
        /// Hurt scale truncated to an int; used as a percentage of the target's max HP.
        /// </summary>
        int m_uDmg;                                                                  //伤害值

        /// <summary>
        /// Lifetime in seconds of accumulated elapsed time.
        /// </summary>
        float m_fTimeCount = 3.0f;                                                   //冲击波攻击时间

        float m_fTimes;              

        CSFunctionPassiveSkillOp m_csPassiveSkillOp;

        CSTick m_SkillTick;

        public CSShockWavePassiveSkill( Vector3 startPos, 
            CSTeam targetTeam, 
            CSHeroPassiveSKillValueCfg cfg, 
            string sPrafabName,
            CSFunctionPassiveSkillOp passiveSkill
            )
        {
            m_csPassiveSkillOp = passiveSkill;

            GameObject bulletObject = null;

            m_bullet = CSPrefabMgr.CreateBullet(sPrafabName, out bulletObject, 1f);

            // Example: radius 1 and start (8, 0, 3) give (7, 0.5, 3).
            startPos += new Vector3(-m_bullet.f_fRadius, 0.5f, 0);

            m_bullet.f_position = startPos;
            
            m_lstHitEnemy = new List<CSBaseSufferer>();           

            m_targetTeam = targetTeam;

            m_fHurtRange = cfg.f_fHurtRange;
            m_uDmg = (int)cfg.f_fHurtScale;

            CSUpdateMgr.RegisterUpdate(this);
            m_timeCheckPoint = new CSTimeCheckPoint();

           
        }

        public void OnUpdate()
        {
            // Cleanup comes before any hit check, so no hits land on the final update.
            if (m_fTimes >= m_fTimeCount)
            {
                m_fTimes = 0;
                CSUpdateMgr.UnRegisterUpdate(this);
                m_bullet.DestroyBullet();

                m_csPassiveSkillOp.f_bIsSkilling = false;
                return;
            }
            HitEnemy();

            // Adds time since the last checkpoint, then resets it, so each update adds only its
            // own interval.
            m_fTimes += m_timeCheckPoint.GetElapse();
            m_timeCheckPoint.SetCheckPoint();
        }

        private void HitEnemy()
        {
            List<List<CSBaseSufferer>> lstEnemys = new List<List<CSBaseSufferer>>();          
            lstEnemys.Add(m_targetTeam.f_lstFloorMembers);
            lstEnemys.Add(m_targetTeam.f_lstSkyMembers);
            lstEnemys.Add(m_targetTeam.f_lstUnderMembers);

            for (int i = 0; i < lstEnemys.Count; i++)             //对士兵
            {
                for (int j = 0; j < lstEnemys[i].Count; j++)
                {
                    CSBaseSufferer enemy = lstEnemys[i][j];
                    if (!enemy.f_bIsDie)
                    {
                        if (!m_lstHitEnemy.Contains(enemy))
                        {
                            float distance = Mathf.Abs(m_bullet.f_position.x - enemy.f_position.x);
                            // Only x distance counts, so any y or z passes; example: hurt range 4
                            // hits enemies within 2 units of the bullet's x.
                            if (distance < m_fHurtRange / 2)
                            {
                                // The normalized direction from the bullet to the enemy is passed
                                // to Hurt, with a zero position.
                                Vector3 dir = enemy.f_position - m_bullet.f_position;
                                DoHit(enemy, dir.normalized, Vector3.zero);
                            }


                        }
                    }
                }
            }
        }

        void DoHit(CSBaseSufferer target, Vector3 vecDir, Vector3 vecPos)
        {
            float fMaxValue = target.f_Property.m_fMaxHP;
            target.Hurt(null, vecDir, vecPos, 0, true,
           (int)(m_uDmg * fMaxValue / 100f), false, " ", " ", 1);

            m_lstHitEnemy.Add(target);
        }


        void OnTickSkillBlack()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_SkillTick);
            m_SkillTick = null;
            SCR_Demo2SceneObj.f_instance._goSkillBlack.SetActive(false);
        }
    }
}
