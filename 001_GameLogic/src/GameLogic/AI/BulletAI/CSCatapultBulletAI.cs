/*
 * Each update moves the shell and ends it when its height reaches the floor level at the target
 * point. It then spawns the effect, plays the sound, applies damage and destroys the shell.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Common.Audio;
using GameLogic.Fight.MagicEffect;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 投石机炮弹 AI
    /// </summary>
    internal class CSCatapultBulletAI : CSBaseBulletAI 
    {
        public CSCatapultBulletAI(CSBullet bullet)
            : base(bullet)
        {
        }
        
        public override void OnUpdate()
        {
            m_bullet.Move();

            // Floor height is taken at the target, not under the shell, so the landing test is a
            // height check only: the shell ends at that height wherever it is horizontally.
            Vector3 vFloorHeight = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_targetPosition);

            // 到地面就结束
            if (m_bullet.f_position.y <= vFloorHeight.y)
            {
                if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length != 0)
                {
                    // The effect itself sits on the floor under the shell's actual position.
                    Vector3 vFloorPosition = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_position);

                    CSEffectControler.CreateParticleEffect(m_bullet.f_sEffectName,
                        vFloorPosition, 5f, m_bullet.f_fEffectScale, false, null, default(Quaternion), false, false, true, true);
                }

                if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                    CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);

                m_bullet.OnBulletBombHurt();

                m_bullet.DestroyBullet(true);
            }
        }
    }
}
