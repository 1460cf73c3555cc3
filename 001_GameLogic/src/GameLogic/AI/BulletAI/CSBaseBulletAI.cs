/*
 * Base for bullet AIs: it stores the bullet that each subclass moves and tests for impact in its
 * OnUpdate, plus a settable impact-effect name.
 */
using GameLogic.ConcretEntity.Bullet;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// 子弹AI
    /// </summary>
    internal abstract class CSBaseBulletAI : CSBaseAI
    {
        protected CSBullet m_bullet;
        // 命中效果
        protected string m_sImplacts;

        public CSBaseBulletAI(CSBullet bullet)
        {
            m_bullet = bullet;
        }

        public string f_sImplacts
        {
            set { m_sImplacts = value; }
        }
    }
}
