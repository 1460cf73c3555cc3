/*
 * Fires a character's queued bullets one per tick instead of all at once. The constructor records
 * how many bullets are queued. Launch registers LaunchBullets with the battle manager at interval
 * 100 and stores the first target's position. Each tick picks a random target near that position
 * and launches one bullet in parabola mode, unregistering when the count reaches zero. Calling
 * Launch again while the tick runs clears the character's bullets instead.
 */
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSLaunchBullets
    {
        private CSCharacter m_character;
        private CSTick m_LaunchTick;
        private int m_uBulletNum;
        private CSBaseSufferer m_target;
        private Vector3 m_vec3TarPos = Vector3.zero;

        public CSLaunchBullets(CSCharacter character)
        {
            this.m_character = character;
            this.m_uBulletNum = this.m_character.f_arrBullet.Count;
        }

        public void Launch()
        {
            if (this.m_LaunchTick == null)
            {
                this.m_LaunchTick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.LaunchBullets), 100);
                this.m_target = this.m_character.f_target;
                if (this.m_target == null)
                    return;
                this.m_vec3TarPos = this.m_target.f_position;
            }
            else
                this.m_character.ClearBullet();
        }

        private void LaunchBullets()
        {
            // The search radius comes from skill config; any target reported replaces m_target,
            // which keeps its old value if none is found.
            float fNum = CSSkillValueCfg.GetData("蛋壳子弹随机范围").f_fNum;
            CSCheckTarget.CheckAttackTargetRangeRandom((CSBaseAttacker)this.m_character, this.m_vec3TarPos, fNum, "天空", false, true, new CSCheckTarget.OnChecktargetDelegate(this.CheckTarget));
            this.m_character.LaunchBullet(1, Vector3.zero, false, this.m_target, true);
            // Counts down the number taken in the constructor, not the live queue length.
            --this.m_uBulletNum;
            if (this.m_uBulletNum > 0)
                return;
            CSBattleMgr.f_instance.UnRegisterTick(this.m_LaunchTick);
            this.m_LaunchTick = null;
            this.m_target = null;
            // At the end the character's target list is also cleared.
            this.m_character.f_lstTarget = (System.Collections.Generic.List<CSBaseSufferer>)null;
        }

        private void CheckTarget(CSBaseSufferer target)
        {
            if (target == null)
                return;
            this.m_target = target;
        }
    }
}
