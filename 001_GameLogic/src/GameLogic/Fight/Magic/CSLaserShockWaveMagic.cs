/*
 * Plays a laser in two phases. First it moves a point from firstPos toward secondPos at a speed
 * read from config, until the point is no lower than secondPos. Then it sweeps the point along dir
 * at the configured speed for range/speed seconds. During the sweep, each frame, it hurts every
 * living floor member of the target team within half the scope horizontally, and hits each target
 * at most once per cast. Updates stop early if the owning monster dies.
 */
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using GameLogic.ConcretEntity.Monster;
using System.Collections.Generic;
using GameLogic.Config;
using GameEngine.TimeMgr;

namespace GameLogic.Fight.Magic
{
    /// <summary>
    /// 激光挥舞技能
    /// </summary>
    class CSLaserShockWaveMagic : IUpdateObserver
    {
        GameLogic.ConcretEntity.Monster.CSMonster m_Monster = null;

        public CSLaserShockWaveMagic(GameLogic.ConcretEntity.Monster.CSMonster monster)
        {
            m_Monster = monster;
            m_timeCheckPoint = new CSTimeCheckPoint();
        }

        //投射出的方向
        private Vector3 m_moveDir;

        private Vector3 m_LaunchDir;

        //对应的目标阵营
        CSTeam m_targetTeam;

        //蔓延范围
        float m_fScope;

        //运动速度
        float m_fSpeed;

        //射程
        float m_fRange;

        /// <summary>
        /// 施放技能
        /// </summary>
        public void DoMagic(Vector3 firstPos, Vector3 secondPos, Vector3 dir, CSTeam targetTeam, CSShockWaveMagicCfg cfg)
        {
            // The flag is true while the laser is playing and becomes false only when the sweep
            // finishes. If the monster dies, the flag stays true.
            m_bPlayOver = true;
            m_bFirstToSecond = true;
            m_vecCurPos = firstPos;
            m_vecSecondPos = secondPos;
            m_LaunchDir= (secondPos - firstPos).normalized;
            // A new list for each cast lets targets hit in an earlier cast be hit again.
            m_lstHitEnemy = new List<CSBaseSufferer>();
            m_moveDir = dir;
            m_targetTeam = targetTeam;
            m_fScope = cfg.scope;
            m_fSpeed = cfg.speed;
            m_fRange = cfg.range;
            m_uDmg = cfg.dmg;
            CSUpdateMgr.RegisterUpdate(this);
            m_timeCheckPoint.SetCheckPoint();
        }

        private Vector3 m_vecCurPos;
        private Vector3 m_vecSecondPos;
        
        private int m_uDmg;

        private float m_fTimes;
        
        private List<CSBaseSufferer> m_lstHitEnemy;
        
        private bool m_bPlayOver=false;
        private bool m_bFirstToSecond = true;


        public void OnUpdate()
        {
            if (m_Monster.f_bIsDie)
            {
                m_fTimes = 0;
                CSUpdateMgr.UnRegisterUpdate(this);
                return;
            }
            if (m_bFirstToSecond)
            {
                // If firstPos is no higher than secondPos, this phase ends on the first frame.
                if (m_vecCurPos.y > m_vecSecondPos.y)
                {
                    // Looks up the config entry every frame and triples its value for this phase.
                    m_vecCurPos += m_LaunchDir * m_timeCheckPoint.GetElapse() * CSSkillValueCfg.GetData("激光发射速度").num*3;
                }
                else
                {
                    // Resetting the timer here means the sweep duration counts only from the end
                    // of the first phase.
                    m_fTimes = 0;
                    m_bFirstToSecond = false;
                }
            }
            else 
            {
                // Example: range 20 and speed 10 sweep for 2 seconds. A speed of 0 makes the limit
                // infinite, so only the monster's death stops the updates.
                if (m_fTimes >= m_fRange / m_fSpeed)
                {
                    m_fTimes = 0;
                    m_bPlayOver=false;
                    CSUpdateMgr.UnRegisterUpdate(this);
                    return;
                }
                // Hits are checked before moving, so the first check is at the point where the
                // first phase ended.
                HitEnemy();

                m_vecCurPos += m_moveDir * m_timeCheckPoint.GetElapse() * m_fSpeed;
            }
            m_fTimes += m_timeCheckPoint.GetElapse();
            m_timeCheckPoint.SetCheckPoint();
        }


        /// <summary>
        /// 伤害敌人
        /// </summary>
        private void HitEnemy()
        {
            for (int j = 0; j < m_targetTeam.f_lstFloorMembers.Count; j++)
            {
                CSBaseSufferer target = m_targetTeam.f_lstFloorMembers[j];
                if (target.f_bIsDie || m_lstHitEnemy.Contains(target)) continue;

                // Distance is measured on the ground plane with height ignored. Example: scope 4
                // hits targets closer than 2 units.
                float fGroundDis = (new Vector3(m_vecCurPos.x, 0, m_vecCurPos.z) - new Vector3(target.f_position.x, 0, target.f_position.z)).magnitude;
                if (fGroundDis < m_fScope / 2)
                {
                    Vector3 vec = target.f_position - m_vecCurPos;
                    // Pushes the target away from the laser point. No hit position is given.
                    DoHit(target, vec.normalized, Vector3.zero);
                }
            }
        }


        /// <summary>
        /// 造成伤害
        /// </summary>
        private void DoHit(CSBaseSufferer target, Vector3 vecDir, Vector3 vecPos)
        {
            float totalHp = target.f_Property.m_fMaxHP;
            // The damage is a percentage of the target's maximum HP, truncated to int, with no
            // attacker passed. Example: damage 10 and max HP 855 give 85.
            target.Hurt(null, vecDir, vecPos, 0, true, (int)(m_uDmg * totalHp / 100), false, " ", " ");
            m_lstHitEnemy.Add(target);
        }

        public bool f_bPlayOver {
            get { return m_bPlayOver; }
        }
        //播放计时
        private CSTimeCheckPoint m_timeCheckPoint;
    }
}
