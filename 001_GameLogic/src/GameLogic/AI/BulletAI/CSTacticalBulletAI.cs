/*
 * Each update moves the bullet and, once it is within 0.5 of its target position, shows the effect
 * on the floor beneath it, plays the sound and destroys it; no damage call is made here.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Common.Audio;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 战术判定子弹 AI
    /// </summary>
    internal class CSTacticalBulletAI : CSBaseBulletAI 
    {
        public CSTacticalBulletAI(CSBullet bullet)
            : base(bullet)
        {
        }

        public override void OnUpdate()
        {
            m_bullet.Move();

            Vector3 vTargetPosition = m_bullet.f_targetPosition;

            float fDis = (m_bullet.f_position - vTargetPosition).magnitude;

            // The threshold is fixed and does not depend on target radius or bullet speed.
            if (fDis < 0.5f)
            {
                if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length != 0)
                {
                    // The effect is placed at floor height under the bullet rather than at its
                    // airborne position.
                    Vector3 vFloorPosition = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_position);

                    CSEffectControler.CreateParticleEffect(m_bullet.f_sEffectName,
                        vFloorPosition, 0.5f, m_bullet.f_fEffectScale, false, null, default(Quaternion), false, false, true, true);
                }

                if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                    CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);

                m_bullet.DestroyBullet(true);
            }

        }
    }
}
