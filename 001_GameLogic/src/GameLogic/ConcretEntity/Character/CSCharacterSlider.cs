/*
 * Keeps a character's UI slider in step with it. The constructor registers with CSUpdateMgr and
 * links itself through f_sliderCS. Each OnUpdate sends the title object's position, keyed by
 * entity id, to CSDll2Unity for the slider, and for battery soldiers also for the countdown icon.
 */
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;

namespace GameLogic.ConcretEntity.Character
{
    class CSCharacterSlider : IUpdateObserver
    {
        private CSCharacter m_character;

        public CSCharacterSlider(CSCharacter character)
        {
            m_character = character;
            CSUpdateMgr.RegisterUpdate(this);
            m_character.f_sliderCS = this;
        }
        public void OnUpdate()
        {
            if ((m_character != null) || CSBattleMgr.f_instance.f_bIsRestTime)
            {
                if (m_character != null)
                {
                    CSDll2Unity.UpdateSliderPos(m_character.f_uEntityId, m_character.f_goTitle.transform.position);
                    if (m_character.f_bIsBatterySoldier)
                    {
                        CSDll2Unity.UpdateCountDownIconPos(m_character.f_uEntityId, m_character.f_goTitle.transform.position);
                    }
                }
            }

        }
    }
}
