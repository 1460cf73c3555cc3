/*
 * Drives a bullet each frame in one of two ways. A normal bullet homes until it is inside a hit
 * distance of its target; it then plays an impact effect and sound, applies damage and destroys
 * itself. A bomb falls until it reaches the floor height at its target point. Both read position,
 * target and effect names from the CSBullet passed to the base class, and both end with
 * OnBulletBombHurt before DestroyBullet. The bomb can also slow global time and registers a battle
 * tick that restores time later.
 */
using GameLogic.Scene.BattleScene;
using GameEngine.Tick;
using GameLogic.Fight.MagicEffect;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Bullet;
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.Common.Audio;
using GameLogic.Framework;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 普通子弹
    /// </summary>
    class CSNormalBulletAI : CSBaseBulletAI
    {
        /// <summary>
        /// Measures frame time between OnUpdate calls; SetCheckPoint at the end of each update
        /// makes GetElapse return the duration of one frame.
        /// </summary>
        CSTimeCheckPoint m_timeCheckPoint;
        float m_fMinDis;
        float m_fFlyTime;
        /// <summary>
        /// While this is set, OnUpdate skips homing, drifts along m_bDir and destroys the bullet
        /// after one second of accumulated flight.
        /// </summary>
        bool m_bBone;
        Vector3 m_bDir = Vector3.zero;
        public CSNormalBulletAI(CSBullet bullet)
            : base(bullet)
        {
            m_timeCheckPoint = new  CSTimeCheckPoint();
        }

        public override void OnUpdate()
        {
            if (!m_bBone)
            {
                Vector3 targetPos = m_bullet.f_targetPosition;
                // Base hit radius is the live target's own radius, or 0.5 when there is no target
                // or the target has died.
                float fMinDis = m_bullet.target == null || m_bullet.target.f_bIsDie ? 0.5f : m_bullet.target.f_fRadius;
                // Extra slack of half the distance covered in the last frame, so a fast bullet
                // that would step past the target still counts as a hit; for example, 0.02 s at
                // speed 20 gives 0.2.
                m_fMinDis = m_timeCheckPoint.GetElapse() * m_bullet.f_fMoveSpeed * 0.5f;
                if (m_bullet.target is CSCharacter && (m_bullet.target as CSCharacter).f_sAIType == "飞机")
                {
                    // For targets whose AI type is "飞机", the slack becomes -0.2, so the bullet
                    // must get 0.2 inside the target radius before it explodes.
                    m_fMinDis = -0.2f;
                }
                Vector3 offset = targetPos - m_bullet.f_position;
                // The default impact point is just above the bullet's current position; the
                // branches below move it for particular effects and for walls.
                Vector3 expPostion = m_bullet.f_position + Vector3.up * 0.3f;
                if (m_bullet.f_sEffectName != null)
                {
                    if (m_bullet.f_sEffectName == "Hero36Suffer")
                    {
                        expPostion = targetPos + Vector3.up * 0.5f;
                    }
                    else if (m_bullet.f_sEffectName == "Hero34Suffer")
                    {
                        // For this effect, when the target is on the ground or there is no target,
                        // the impact point snaps to the floor: under the target point if the
                        // target is dead or missing, otherwise under the live target.
                        if (m_bullet.target == null || m_bullet.target.f_sSoliderType == "地面")
                        {
                            if (m_bullet.target == null || m_bullet.target.f_bIsDie)
                            {
                                expPostion = CSBattleMgr.f_instance.GetFloorHeight(targetPos);
                            }
                            else
                            {
                                expPostion = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.target.f_position);
                            }
                        }
                    }
                }

                // A live wall overrides any effect-specific point with a spot 0.5 above the wall.
                CSWall wall = m_bullet.target as CSWall;
                if (wall != null && !wall.f_bIsDie)
                {
                    expPostion = m_bullet.target.f_position + Vector3.up * 0.5f;
                }

                // Hit test: the distance to the target point is below radius plus slack; otherwise
                // the bullet just moves this frame.
                if (offset.magnitude < m_fMinDis + fMinDis)
                {
                    // A skill effect other than the single-space string wins over the bullet's own
                    // effect name, so only one particle effect is created per hit.
                    if (m_bullet.f_sSkillEffect != " ")
                    {
                        float fAllScale = 1f;
                        // Effect scale stays 1 unless the owner's model has a soldier config
                        // entry, in which case it is the suffer scale times the particle scale.
                        if (CSSoldierCfg.GetData(m_bullet.owner.f_sModelName) != null)
                        {
                            CSResSoldierScaleCfg cfgResScale = CSResSoldierScaleCfg.GetData(m_bullet.owner.f_sModelName);
                            fAllScale = cfgResScale.f_fSufferScale * cfgResScale.f_fParticleScale;
                        }
                        CSEffectControler.CreateParticleEffect(m_bullet.f_sSkillEffect, expPostion, 8f, fAllScale, false, null, default(Quaternion), false, false, true, true);
                    }
                    else if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length > 0)
                    {
                        float fAllScale = 1;
                        if (CSSoldierCfg.GetData(m_bullet.owner.f_sModelName) != null)
                        {
                            CSResSoldierScaleCfg cfgResScale = CSResSoldierScaleCfg.GetData(m_bullet.owner.f_sModelName);
                            fAllScale = cfgResScale.f_fSufferScale * cfgResScale.f_fParticleScale;
                        }
                        CSEffectControler.CreateParticleEffect(m_bullet.f_sEffectName, expPostion, 8f, fAllScale, false, null, default(Quaternion), false, false, true, true);
                    }

                    if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                    {
                        // Owners with model "蛋壳" play the explosion sound at most once, tracked by
                        // a flag on the owner, so their bullets do not stack the same sound.
                        if (m_bullet.owner.f_sModelName == "蛋壳")
                        {
                            if (m_bullet.owner.f_bPlayBulletSound == false)
                            {
                                m_bullet.owner.f_bPlayBulletSound = true;
                                CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);
                            }
                        }
                        else
                        {
                            CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);
                        }
                    }
                    // Damage is applied before the bullet is destroyed, while its target and
                    // position can still be read.
                    m_bullet.OnBulletBombHurt();

                    m_bullet.DestroyBullet(true);
                }
                else
                {
                    m_bullet.Move();
                }
            }
            else
            {
                // Drift uses the same frame elapse as the fly-time counter below, so the
                // one-second limit is measured in frame time.
                m_bullet.f_position = m_bullet.f_position + m_bullet.f_fMoveSpeed * m_bDir * m_timeCheckPoint.GetElapse();
                m_fFlyTime = m_fFlyTime + m_timeCheckPoint.GetElapse();
                if (m_fFlyTime >= 1)
                {
                    m_bullet.DestroyBullet(true);
                }
            }
            // Runs on both branches, so the next frame's elapse starts from here.
            m_timeCheckPoint.SetCheckPoint();
        }
    }



    /// <summary>
    /// 核弹子弹
    /// </summary>
    class CSBobmBulletAI : CSBaseBulletAI
    {
        CSTick m_tick;                  // 核爆震动效果Tick
        float m_fHurtNum;
        public CSBobmBulletAI(CSBullet bullet)
            : base(bullet)
        {
            m_fHurtNum = CSBattleValueCfg.GetData("核爆伤害").f_fNum;
        }

        public override void OnUpdate()
        {
            // The bomb moves first and then checks for landing, so the step taken on the landing
            // frame still counts.
            m_bullet.Move();

            Vector3 tist = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_targetPosition);
            // Landing is a height test only: the bomb explodes once its y reaches the floor height
            // at its target point.
            if (m_bullet.f_position.y <= tist.y)
            {
                if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length > 0)
                {
                    Vector3 pos = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_position);
                    // The effect is placed on the floor under the bomb, with its height fixed at
                    // 0.32.
                    pos.y = 0.32f;
                    CSEffectControler.CreateParticleEffect(
                            m_bullet.f_sEffectName,
                            pos,
                            8f,
                            1.5f,
                            false,
                            null,
                            default(Quaternion),
                            false,
                            false,
                            true,
                            true);
                    // The slow motion and the background and camera changes happen only when an
                    // effect is named; the tick registered here restores normal time after 2000.
                    Time.timeScale = 0.5f;
                    m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 2000);

                    I_Unity2Dll.SetBackgroundBlack(false);
                    I_Unity2Dll.SetCameraExposure(true);
                }
                
                if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                {
                    CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);
                }
                m_bullet.OnBulletBombHurt();
                m_bullet.DestroyBullet(true);
            }
        }

        private void OnTick()
        {
            // Restores the time scale and the battle camera, then unregisters itself so it fires
            // only once.
            Time.timeScale = 1;
            SCR_BattleCameraMove.f_instance.ResumCarameState();
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        }
    }
}
