/*
 * Each update moves the bullet and treats it as landed once it drops to within 0.1 above the floor
 * beneath it. On landing it cancels the owner's aim, recruits soldiers through the battle manager,
 * shows the effect and plays the sound, applies damage and destroys the bullet.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Character;
using GameLogic.Common.Audio;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Scene;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 特殊技能（加兵）子弹 AI 
    /// </summary>
    internal class CSCatapultAddSolidersBulletAI : CSBaseBulletAI 
    {
        public CSCatapultAddSolidersBulletAI(CSBullet bullet)
            : base(bullet)
        {
        }

        public override void OnUpdate()
        {
            m_bullet.Move();

            Vector3 vFloorPosition = CSBattleMgr.f_instance.GetFloorHeight(m_bullet.f_position);

            // The floor is sampled under the bullet's current position, so landing depends on the
            // terrain under the bullet rather than at the target.
            if (m_bullet.f_position.y <= vFloorPosition.y + 0.1f)
            {
                m_bullet.owner.CanaleAim();

                AddSoliders();

                if (m_bullet.f_sEffectName != null && m_bullet.f_sEffectName.Length != 0)
                {
                    // Fixed effect scale; this bullet does not use f_fEffectScale.
                    float fSecond = 1f;

                    CSEffectControler.CreateParticleEffect(m_bullet.f_sEffectName,
                        m_bullet.f_position + Vector3.up * 0.3f, 8f, fSecond, false, null, default(Quaternion), false, false, true, true);
                }

                if (m_bullet.f_sExplosionSound != null && m_bullet.f_sExplosionSound.Length > 0)
                    CSAudioMgr.PlaySound(m_bullet.f_sExplosionSound);

                m_bullet.OnBulletBombHurt();

                m_bullet.DestroyBullet(true);
            }
        }

        private void AddSoliders()
        {
            List<CSCharacter> lstSoliders = CSBattleMgr.f_instance.RecruitSoldiers(m_bullet);

            // In the "battleShow" field only the first recruited character is handed to
            // CSBattleShowMgr.
            if (CSSceneMgr.f_sCurFieldId == "battleShow")
                CSBattleShowMgr.AddCharacter(lstSoliders[0]);
        }
    }
}
