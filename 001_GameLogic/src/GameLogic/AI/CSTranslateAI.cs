/*
 * Adds a transform step for units that must open before attacking and close before moving.
 * ReadyAttack and ReadyMove block the opposite action, play the clip, and register a tick 100 ms
 * before the clip ends. The tick callbacks set m_bReadyAttack or m_bCanMove, so the base update
 * attacks or moves on its next frame.
 */
using GameEngine.Tick;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Scene.BattleScene;

namespace GameLogic.AI
{
    //转是攻击者的AI
    class CSTranslateAI:CSBaseAttackerAI
    {
        protected CSTick m_tickAttack;
        protected CSTick m_tickMove;
        protected CSCharacter m_character;
        protected bool m_bStand;

        public CSTranslateAI(GameLogic.Fight.Attacker.CSBaseAttacker attacker)
            :
            base(attacker)
        {
            m_character = attacker as CSCharacter;
        }

        protected override void ReadyAttack(CSCharacter character)
        {
            m_bCanMove = false;
            character.DoStopMove();
            character.DoActionState(EActionState.eAS_open);

            float animTime = character.GetClipLength(EActionState.eAS_open);
            // The base update calls this every frame while waiting, so the null check keeps one
            // tick pending; a 0.6 s clip gives a 500 ms tick.
            if (m_tickAttack == null)
            {
                m_tickAttack = CSBattleMgr.f_instance.RegisterTick(OnTickAttack, (int)(animTime * 1000.0f - 100.0f));
            }
        }

        protected override void ReadyMove(CSCharacter character)
        {
            m_bReadyAttack = false;
            character.DoStopMove();
            character.DoActionState(EActionState.eAS_close);

            float animTime = character.GetClipLength(EActionState.eAS_close);
            if (m_tickMove == null)
            {
                m_tickMove = CSBattleMgr.f_instance.RegisterTick(OnTickMove, (int)(animTime * 1000.0f - 100.0f));
            }
        }

        protected virtual void OnTickAttack()
        {
            m_fAddRange = 0;
            CSBattleMgr.f_instance.UnRegisterTick(m_tickAttack);
            m_tickAttack = null;
            m_bReadyAttack = true;
        }

        protected virtual void OnTickMove()
        {
            m_fAddRange = 0;
            // Movement resumes here because ReadyMove stopped it.
            m_character.DoResumeMove();
            CSBattleMgr.f_instance.UnRegisterTick(m_tickMove);
            m_tickMove = null;
            m_bCanMove = true;
            m_bStand = true;
        }
    }
}
