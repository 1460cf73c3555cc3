/*
 * Attack loads one bullet and launches it at once with LaunchBullet(-1); PlayAction is overridden
 * empty, so it starts no animation here.
 */
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSBulletAttackRule : CSBaseAttackRule
    {
        public CSBulletAttackRule(CSBaseAttacker character) : base(character)
        {

        }

        protected override void Attack()
        {
            bh.LoadBullet(1, " ", " ", " ", false, 1, 1, 0, " ");
            bh.LaunchBullet(-1);
        }
        /// <summary>
        /// 播放动作
        /// </summary>
        protected override void PlayAction()
        {
            
        }
    }
}
