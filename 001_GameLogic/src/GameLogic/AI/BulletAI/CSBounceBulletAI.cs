/*
 * Each update moves the bullet and then checks whether it is close enough to its target. Once it
 * is, the landing effect is spawned on the floor below it, the explosion sound plays, damage is
 * applied and the bullet is destroyed.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Common.Audio;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 投石机子弹 AI
    /// </summary>
    internal class CSBounceBulletAI : CSBaseBulletAI
    {
        public CSBounceBulletAI(CSBullet bullet)
            : base(bullet)
        {
        }

        public override void OnUpdate()
        {
            m_bullet.Move();

            float fTargetDis = (m_bullet.f_targetPosition - m_bullet.f_position).magnitude;

            //  子弹下落命中时间是在 n 帧后
            //  最小距离是子弹速度（m/秒） X 一帧时间（秒） - ( 子弹运动方向 == 子弹位置与目标的距离方向? 负 : 正)
            if (fTargetDis < 0.3f + m_bullet.f_fRadius + m_bullet.f_fMoveSpeed * Time.deltaTime)
            {
                if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length != 0)
                {
                    // The effect is skipped only for the combination of owner model "投石机" and
                    // bullet "投石机左子弹"; any other owner or bullet name shows it.
                    if (m_bullet.owner.GetModelName() != "投石机" || m_bullet.f_sBulletName != "投石机左子弹")
                    {
                        Vector3 vFloorPosition = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_position);
                        CSEffectControler.CreateParticleEffect(m_bullet.f_sEffectName,
                            vFloorPosition, 8f, m_bullet.f_fEffectScale, false, null, default(Quaternion), false, false, true, true);
                    }
                }

                if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                    CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);

                m_bullet.OnBulletBombHurt();

                m_bullet.DestroyBullet(true);
            }
        }
    }
}
