/*
 * Follows the base impact's timed pattern for attack cooldown. DoImpact scales the target
 * character's attack cooldown by m_fNum and schedules a tick after m_fTime seconds. OnTick applies
 * the reciprocal to restore the cooldown. This class keeps its own m_tick, separate from the base
 * class's private field.
 */
namespace GameLogic.ConcretEntity.Character.AttackImpact
{
    class CSSlowAttackSpeedImpact : CSBaseAttackImpact
    {
        GameEngine.Tick.CSTick m_tick;
        Fight.Attacker.CSBaseAttacker m_tarAttacker;
        public CSSlowAttackSpeedImpact(string sParameters)
            :base(sParameters)
        {
        }

        public override void DoImpact(Fight.Sufferer.CSBaseSufferer target)
        {
            m_target = target;
            m_tarAttacker = target as Fight.Attacker.CSBaseAttacker;
            // Unlike the base version, a null target ends the call before any scaling or tick
            // registration.
            if (m_target == null)
                return;

            if (m_tick == null)
            {
                var character = m_target as Character.CSCharacter;
                if (character != null)
                    character.SetAttackCDScale(m_fNum);
            }

            UnRegistTick();
            m_tick = Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(
                 OnTick, (int)(m_fTime * 1000));
        }

        void OnTick()
        {
            UnRegistTick();
            var character = m_target as Character.CSCharacter;
            if (character != null)
                character.SetAttackCDScale(1/m_fNum);
        }

        void UnRegistTick()
        {
            if (m_tick != null)
            {
                Scene.BattleScene.CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }
    }
}
