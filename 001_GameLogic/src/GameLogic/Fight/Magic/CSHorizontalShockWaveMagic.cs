/*
 * Launches a shock-wave bullet that flies along a parabola, one step per update. It damages each
 * living floor member of the target team that it passes close to, hitting each one at most once.
 * It explodes when its flight time runs out. The constructor creates the bullet and derives a
 * flight time t from range over speed, plus a vertical acceleration and a z speed from t, then
 * registers for updates. OnUpdate advances the elapsed time from a check-point timer, moves the
 * bullet by the difference between the curve positions at the current and previous times, and
 * calls HitEnemy. When the elapsed time reaches t, it unregisters, spawns the explosion, shakes
 * the camera, destroys the bullet and despawns the aim effect.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Common;
using GameEngine.Pool;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Config.MultiLevelMatEffect;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Fight.MagicEffect;
using GameLogic.Framework;
using GameEngine.TimeMgr;

namespace GameLogic.Fight.Magic
{
    class CSHorizontalShockWaveMagic : IUpdateObserver
    {
        /// <summary>
        /// Enemies already damaged by this wave; HitEnemy skips anyone listed here, so a target
        /// standing in the path is hurt once, not every step.
        /// </summary>
        List<CSBaseSufferer> m_lstHitEnemy;
        IBullet m_bullet;
        CSTeam m_targetTeam;
        GameObject m_goAimEffect;
        Vector3 m_moveDir;

        float m_fScope; //攻击范围
        float m_fSpeed; //子弹移动速度
        /// <summary>
        /// Divided by m_fSpeed to give the flight time t, so a larger range means a longer flight,
        /// not a faster one.
        /// </summary>
        float m_fRange; //作用范围

        /// <summary>
        /// Read in DoHit as a percentage of the target's max HP, split across the configured wave
        /// count.
        /// </summary>
        int m_uDmg;  //伤害值

        //二次抛物线参数
        private float m_fTimes;
        /// <summary>
        /// Elapsed time at the previous step; the bullet moves by the difference between the curve
        /// at m_fTimes and at this time, rather than by integrating a velocity.
        /// </summary>
        private float m_fLastTime;
        /// <summary>
        /// Countdown that must go below zero before the wave moves; the constructor resets it to 0,
        /// so movement starts on the first update.
        /// </summary>
        private float m_fLightMove = 15;


        float m_fAccelerationY;//Y轴加速度
        float m_fSpeedZ;  //Z轴固定速度
        /// <summary>
        /// Measures real elapsed time between updates; it drives m_fTimes.
        /// </summary>
        CSTimeCheckPoint m_timeCheckPoint;
        /// <summary>
        /// False mirrors the x movement, so enemy-side waves travel in -x.
        /// </summary>
        private bool m_bPlayer;

        public CSHorizontalShockWaveMagic(bool bPlayer, Vector3 startPos, Vector3 dir, float fEndZ, GameObject goEfect, CSTeam targetTeam, 
            CSShockWaveMagicCfg cfg, int uIndex)
        {
            m_goAimEffect = goEfect;
            m_bPlayer = bPlayer;

            GameObject model = null;
            m_bullet = CSPrefabMgr.CreateBullet(cfg.prefabName, out model, 1.5f);
            // Shifts the start back along -x by the bullet radius and up by 0.5, whichever side
            // fires.
            startPos += new Vector3(-m_bullet.f_fRadius, 0.5f, 0);
            m_bullet.f_position = startPos;
            m_bullet.dir = Quaternion.LookRotation(dir);
            m_lstHitEnemy = new List<CSBaseSufferer>();
            m_moveDir = dir;

            m_targetTeam = targetTeam;

            m_fScope = cfg.scope;
            m_fSpeed = cfg.speed;
            // Later waves in a volley reach further; for example, range 10, uIndex 2 and a
            // configured spacing of 3 give 16.
            m_fRange = cfg.range + uIndex * CSSkillValueCfg.GetData("横向冲击波间隔距离").num;
            m_uDmg = cfg.dmg;
      
            CSUpdateMgr.RegisterUpdate(this);

            m_timeCheckPoint = new CSTimeCheckPoint();
            m_fLightMove = 0;
            m_fTimes = 0;
            m_fLastTime = 0;

            // Flight time in seconds. For example, range 10 and speed 5 give t = 2; with
            // startPos.y 1.5, the acceleration is (-1.5 - 10) * 2 / 4 = -5.75, and y(2) = 10 -
            // 11.5 = -1.5, which cancels the start height. A speed of 0 makes t infinite.
            float t = m_fRange / m_fSpeed;
            // Vertical acceleration chosen so y rises at m_fSpeed and arcs down to ground height over time t.
            m_fAccelerationY = (-startPos.y - m_fSpeed * t) * 2 / (t * t);

            float fMoveZ = fEndZ;
            // fEndZ is a z displacement spread evenly over t, because the z offset is added to the
            // start position, not assigned.
            m_fSpeedZ = fMoveZ / t;
        }

        public void OnUpdate()
        {
            // The countdown uses the fixed time step, while the flight itself uses the check-point
            // timer.
            m_fLightMove -= Time.fixedDeltaTime;

            if (m_fLightMove < 0)
            {
                // m_fTimes grows only after a move, so the explosion happens where the bullet was
                // last placed, at the last sampled time below t.
                if (m_fTimes >= m_fRange / m_fSpeed)
                {
                    m_fTimes = 0;
                    m_fLastTime = 0;
                    // Unregistering first stops any further OnUpdate calls once the wave has been
                    // torn down.
                    CSUpdateMgr.UnRegisterUpdate(this);
                    GameObject goEffect = CSEffectControler.CreateParticleEffect("ChongjiboBaozhaEffect", m_bullet.f_position, 1f);
                    // The heat-wave distortion is added only at high effect complexity; the
                    // component is attached when the effect lacks one, and Init runs either way.
                    if (CSMultiLevelMatEffect.f_CurEffectComplexLevel == EEffectComplexLevel.eECL_High)
                    {
                        SCR_Heatwave script = goEffect.GetComponent<SCR_Heatwave>();
                        if (script == null)
                        {
                            script = goEffect.AddComponent<SCR_Heatwave>();
                        }
                        script.Init();
                    }
                    CSDll2Unity.ShakeCamera(m_bullet.f_position, 1);
          
                    m_bullet.DestroyBullet();
                    // The aim effect passed to the constructor is despawned here, so its lifetime
                    // ends with the wave.
                    CSPoolManager.Despawn(m_goAimEffect);
                    return;
                }
                else
                {
                    // x and z are linear in time; y starts with the same speed as x and is bent by
                    // the acceleration. Each position is a closed-form value at a time, so
                    // subtracting the value at m_fLastTime gives this step's offset.
                    float x = m_fSpeed * m_fTimes;
                    float y = m_fSpeed * m_fTimes + m_fAccelerationY * m_fTimes * m_fTimes / 2f;
                    float z = m_fSpeedZ * m_fTimes;
                    float xLast = m_fSpeed * m_fLastTime;
                    float yLast = m_fSpeed * m_fLastTime + m_fAccelerationY * m_fLastTime * m_fLastTime / 2f;
                    float zLast = m_fSpeedZ * m_fLastTime;
                    Vector3 oldpos = m_bullet.f_position;

                    if (m_bPlayer)
                    {
                        m_bullet.f_position += new Vector3(x - xLast, y - yLast, z - zLast);
                    }
                    else
                    {
                        m_bullet.f_position += new Vector3(-(x - xLast), y - yLast, z - zLast);
                    }

                    Vector3 dir = m_bullet.f_position - oldpos;
                    // On the first update both times are 0, so the offset is zero; skipping
                    // LookRotation then keeps the constructor's facing.
                    if (dir != Vector3.zero)
                    {
                        m_bullet.dir = Quaternion.LookRotation(dir.normalized);
                    }

                    // Order matters: the current time becomes the previous time, then the elapsed
                    // time is added, then the timer is reset for the next interval.
                    m_fLastTime = m_fTimes;
                    m_fTimes += m_timeCheckPoint.GetElapse();
                    m_timeCheckPoint.SetCheckPoint();
                    HitEnemy();
                }
            }
        }

        /// <summary>
        /// Checks every floor member of the target team against the bullet's current position;
        /// those that are alive, not yet hit and strictly closer than m_fScope are hurt, pushed in
        /// the direction from the bullet to the enemy.
        /// </summary>
        void HitEnemy()
        {
            CSBaseSufferer battler;
            for (int i = 0; i < m_targetTeam.f_lstFloorMembers.Count; i++)
            {
                battler = m_targetTeam.f_lstFloorMembers[i];

                if (!battler.f_bIsDie && !m_lstHitEnemy.Contains(battler))
                {
                    float fDis = (m_bullet.f_position - battler.f_position).magnitude;
                    Vector3 atkDir;
                    if (fDis < m_fScope)
                    {
                        atkDir = battler.f_position - m_bullet.f_position;

                        DoHit(battler, atkDir.normalized, Vector3.zero);
                    }
                }
            }
        }

        /// <summary>
        /// Damage is m_uDmg percent of max HP divided by the configured wave count; for example,
        /// dmg 30, max HP 1000 and count 3 give 30 * 1000 / 300 = 100, and the int cast truncates.
        /// No attacker is passed.
        /// </summary>
        void DoHit(CSBaseSufferer target, Vector3 vecDir, Vector3 vecPos)
        {
            int uStage = CSSkillValueCfg.GetData("横向冲击波发射个数").num;
            float fMaxHp = target.f_Property.m_fMaxHP;
            target.Hurt(null, vecDir, vecPos, 0, true, (int)(m_uDmg * fMaxHp / (100*uStage)), false);
            m_lstHitEnemy.Add(target);
        }
    }
}
