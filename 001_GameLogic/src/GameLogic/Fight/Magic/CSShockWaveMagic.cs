/*
 * Fires a shock wave. Damage is applied once, at construction, to every living, not-yet-hit target
 * whose point falls inside a rectangle in front of the start point. After that a bullet object
 * travels along the direction for range/speed seconds and is then destroyed. In light-move mode,
 * game time is frozen and the bullet waits until a 15-unit unscaled countdown runs out. Damage is
 * either the attacker's ATK or a percentage of the target's max HP.
 */
using GameEngine.Polygon;
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Config;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using System.Collections.Generic;

namespace GameLogic.Fight.Magic
{
    class CSShockWaveMagic:IUpdateObserver
    {
        /// <summary>
        /// Targets already damaged. OnHurt checks this before every hit and DoHit adds to it, so no
        /// target is hit twice.
        /// </summary>
        private List<CSBaseSufferer> m_lstHitEnemy = null;
        private CSTimeCheckPoint m_timeCheckPoint = null;
        /// <summary>
        /// Unscaled countdown before the bullet may move. It is set to 0 when there is no light
        /// move, so movement starts on the first update.
        /// </summary>
        private float m_fLightMove = 15;

        private IBullet m_bullet = null;

        private CSTeam m_targetTeam;
        private CSBaseAttacker m_attacker;

        private Vector3 m_moveDir;
        private CSTick m_SkillTick;

        private float m_fScope = 0.0f;
        private float m_fSpeed = 0.0f;
        private float m_fRange = 0.0f;
        private int m_uDmg = 0;
        private float m_fTimes = 0.0f;
        private bool m_bFollowAttacker = false;


        public CSShockWaveMagic(CSBaseAttacker attacker, Vector3 startPos, Vector3 dir, CSTeam targetTeam, CSShockWaveMagicCfg cfg, bool bFollowAttacker, bool bLightMove = false, int uCount = 0)
        {
            m_attacker = attacker;

            GameObject goBullet = null;
            m_bullet = CSPrefabMgr.CreateBullet(cfg.prefabName, out goBullet, 1.0f);
            // The start is shifted by minus the bullet radius on x and 0.5 up; this shifted point
            // is also the rectangle origin passed to OnHurt.
            startPos += new Vector3(-m_bullet.f_fRadius, 0.5f, 0.0f);
            m_bullet.f_position = startPos;
            m_bullet.dir = Quaternion.LookRotation(dir);

            m_lstHitEnemy = new List<CSBaseSufferer>();

            m_moveDir = dir;
            m_targetTeam = targetTeam;

            m_fScope = cfg.scope;
            m_fSpeed = cfg.speed;
            m_fRange = cfg.range;
            m_uDmg = cfg.dmg;
            m_bFollowAttacker = bFollowAttacker;

            CSUpdateMgr.RegisterUpdate(this);

            m_timeCheckPoint = new CSTimeCheckPoint();
            if(bLightMove)
            {
                // Freezes game time for the light-move effect; the 15-unit counter in OnUpdate
                // counts down by unscaledDeltaTime and so is not affected by the time scale.
                Time.timeScale = 0;
                CSPrefabMgr.CreateGameObject("LightMove");
                CSDll2Unity.SetLightMove(new Vector3(startPos.x, startPos.y, -7.0f), uCount);
            }
            else
            {
                m_fLightMove = 0;
            }
            // This is the only damage pass; OnUpdate only moves the bullet.
            OnHurt(startPos, dir, cfg);
        }

        public void OnUpdate()
        {
            m_fLightMove-= Time.unscaledDeltaTime;
            if (m_fLightMove < 0)
            {
                // Lifetime is range/speed, e.g. range 15, speed 5 gives 3 seconds of summed
                // elapse. A speed of 0 makes the limit infinite (NaN if range is also 0), so the
                // comparison never ends the bullet.
                if (m_fTimes >= m_fRange/m_fSpeed)
                {
                    m_fTimes = 0.0f;
                    CSUpdateMgr.UnRegisterUpdate(this);
                    
                    m_bullet.DestroyBullet();
                    return;
                }
                m_bullet.f_position = m_bullet.f_position + m_moveDir * m_timeCheckPoint.GetElapse() * m_fSpeed;
                m_fTimes += m_timeCheckPoint.GetElapse();
                m_timeCheckPoint.SetCheckPoint();
            }
        }

        private void OnHurt(Vector3 startPos, Vector3 dir, CSShockWaveMagicCfg cfg)
        {
            // Rotates dir 90 degrees in the XZ plane to get the width axis, e.g. Vector3.back
            // (0,0,-1) gives (-1,0,0).
            Vector3 vDir = new Vector3(dir.z, dir.y, -dir.x);
            Vector3[] pos = new Vector3[4];
            // The corners run 0, 1, 2, 3 in order around the rectangle, as the polygon test needs.
            pos[0] = startPos + vDir.normalized * cfg.scope / 2;
            pos[1] = startPos - vDir.normalized * cfg.scope / 2;

            // The far corners sit range along dir. E.g. origin (0,0,0), dir back, scope 2, range
            // 15 gives corners (-1,0,0), (1,0,0), (1,0,-15), (-1,0,-15).
            pos[3] = pos[0] + dir.normalized * cfg.range;
            pos[2] = pos[1] + dir.normalized * cfg.range;

            // Only floor members are tested; dead ones and those already in the hit list are
            // skipped.
            for(int i = 0; i < m_targetTeam.f_lstFloorMembers.Count; i++)
            {
                CSBaseSufferer enemy = m_targetTeam.f_lstFloorMembers[i];
                if (enemy.f_bIsDie)
                    continue;

                if (m_lstHitEnemy.Contains(enemy))
                {
                    continue;
                }

                bool bOnHurt = CSCheckPolygonPoint.f_instance.InPolygon(enemy.f_position, pos);
                if(bOnHurt)
                {
                    Vector3 vecDir = enemy.f_position - m_bullet.f_position;
                    DoHit(enemy, vecDir.normalized, Vector3.zero);
                }
            }

            CSBaseSufferer wall = m_targetTeam.f_wall;
            
            if(wall != null && !m_lstHitEnemy.Contains(wall))
            {
                
                // Walls and forts are tested at their point nearest the bullet rather than at
                // their centre, and the hit direction uses the same point.
                bool bOnHurt = CSCheckPolygonPoint.f_instance.InPolygon(wall.GetNearestPos(m_bullet.f_position), pos);
                if (bOnHurt)
                {
                    Vector3 vDirection = wall.GetNearestPos(m_bullet.f_position) - m_bullet.f_position;
                    DoHit(wall, vDirection.normalized, Vector3.zero);
                }
            }

            CSBaseSufferer fort = m_targetTeam.f_fort;
            if(fort != null && !m_lstHitEnemy.Contains(fort))
            {
                bool bOnHurt = CSCheckPolygonPoint.f_instance.InPolygon(fort.GetNearestPos(m_bullet.f_position), pos);
                if(bOnHurt)
                {
                    Vector3 vDirection = fort.GetNearestPos(m_bullet.f_position) - m_bullet.f_position;
                    DoHit(fort, vDirection.normalized, Vector3.zero);
                }
            }

        }

        private void DoHit(CSBaseSufferer target, Vector3 vecDir, Vector3 vecPos)
        {
            // Follow mode uses the attacker's current ATK only while the attacker lives. Otherwise
            // damage is m_uDmg percent of max HP, truncated, e.g. 20 and 1234 HP give 246.
            if (m_bFollowAttacker && m_attacker != null && !m_attacker.f_bIsDie)
            {
                float atk = m_attacker.ATK;
                target.Hurt(m_attacker, vecDir, vecPos, 0, true, atk);
                m_lstHitEnemy.Add(target);
            }
            else
            {
                
                float maxHP = target.f_Property.m_fMaxHP;
                target.Hurt(m_attacker, vecDir, vecPos, 0, true, (int)(m_uDmg * maxHP / 100));
                m_lstHitEnemy.Add(target);
            }
        }

        /// <summary>
        /// Tick handler: unregisters and clears m_SkillTick and hides the scene's skill-black
        /// object.
        /// </summary>
        private void OnTickSkillBlack()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_SkillTick);
            m_SkillTick = null;
            SCR_Demo2SceneObj.f_instance._goSkillBlack.SetActive(false);
        }
    }
}
