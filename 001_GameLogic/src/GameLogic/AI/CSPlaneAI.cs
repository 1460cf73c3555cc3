/*
 * Leaves this attacker idle: OnUpdate and OnDie are overridden to do nothing.
 */
using GameLogic.Fight.Attacker;

namespace GameLogic.AI
{
    class CSPlaneAI : CSBaseAttackerAI
    {
        public CSPlaneAI(CSBaseAttacker attacker) : base(attacker) { }

        public override void OnUpdate() { }

        public override void OnDie() { }
    }
}
