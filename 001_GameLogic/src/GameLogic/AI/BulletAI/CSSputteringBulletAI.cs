/*
 * Each update first tests whether the bullet is within reach of its target. If it is not, the
 * bullet moves and a timer restarts, so the reach grows with the time since the last move. On a
 * hit it shows the skill effect, or else the bullet's effect, scaled from the owner's model
 * config, then plays the sound and destroys the bullet without calling OnBulletBombHurt.
 */
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Common.Audio;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 喷射子弹 AI
    /// </summary>
    internal class CSSputteringBulletAI : CSBaseBulletAI
    {
        // 喷射子弹射出的方向
        private Vector3 m_bDir = Vector3.zero;
        private CSTimeCheckPoint m_timeCheckPoint;
        private float m_fMinDis;

        public CSSputteringBulletAI(CSBullet bullet)
            : base(bullet)
        {
            m_timeCheckPoint = new CSTimeCheckPoint();
        }
        public override void OnUpdate()
        {
            Vector3 vTargetPos = m_bullet.f_targetPosition;

            // A missing or dead target falls back to a 0.5 hit radius, so the bullet still ends at
            // the stored target position.
            float fHitTargetRadius = (m_bullet.target == null) || m_bullet.target.f_bIsDie ? 0.5f : m_bullet.target.f_fRadius;

            // Half the distance covered since the last move: 0.04 s at speed 10 gives 0.2, so with
            // the 0.5 fallback radius the bullet hits inside 0.7.
            m_fMinDis = m_timeCheckPoint.GetElapse() * m_bullet.f_fMoveSpeed * 0.5f;

            Vector3 toTarget = vTargetPos - m_bullet.f_position;

            Vector3 vPos = m_bullet.f_position + Vector3.up * 0.3f;

            if (toTarget.magnitude < m_fMinDis + fHitTargetRadius)
            {
                // Any skill effect name other than a single space takes precedence over
                // f_sEffectName.
                if (m_bullet.f_sSkillEffect != " ")
                {
                    float fSufferScale = 1.0f;

                    if (CSSoldierCfg.GetData(m_bullet.owner.f_sModelName) != null)
                    {
                        CSResSoldierScaleCfg data = CSResSoldierScaleCfg.GetData(m_bullet.owner.f_sModelName);
                        // The scale is the product of the two config factors, e.g. 2 × 0.5 gives
                        // 1; without a soldier config entry for the owner's model it stays 1.
                        fSufferScale = data.f_fSufferScale * data.f_fParticleScale;
                    }
                    CSEffectControler.CreateParticleEffect(m_bullet.f_sSkillEffect, vPos, 8f, fSufferScale, false, null, default(Quaternion), false, false, true, true);
                }
                else if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length != 0)
                {
                    float fSufferScale = 1.0f;

                    if (CSSoldierCfg.GetData(m_bullet.owner.f_sModelName) != null)
                    {
                        CSResSoldierScaleCfg data = CSResSoldierScaleCfg.GetData(m_bullet.owner.f_sModelName);
                        fSufferScale = data.f_fSufferScale * data.f_fParticleScale;
                    }

                    CSEffectControler.CreateParticleEffect(m_bullet.f_sEffectName, vPos, 8f, fSufferScale, false, null, default(Quaternion), false, false, true, true);
                }

                if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                {
                    // For owner model "蛋壳" the sound plays once per owner: the flag is set on the
                    // first play and is not cleared here, so later bullets from that owner are
                    // silent.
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

                m_bullet.DestroyBullet(true);
            }
            else
            {
                m_bullet.Move();
                m_timeCheckPoint.SetCheckPoint();
            }
        }
    }
}
