/*
 * Wraps a CSCharacter and forwards each requested action state, with its clamp-forever flag (false
 * by default), to the character's PlayAni.
 */
namespace GameLogic.ConcretEntity.Character
{
    internal class CSCharacterAction
    {
        public CSCharacterAction(CSCharacter character)
        {
            m_character = character;
        }

        public void DoActionState(EActionState eActionState, bool bClampForever = false)
        {
            m_character.PlayAni(eActionState, bClampForever);
        }


        private CSCharacter m_character;
    }
}
