/*
 * Attack records the Attack01 clip length in m_fAnilength, and PlayAction starts that clip,
 * passing true where CSAniCharacterBulletAttackRule passes false.
 */
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
	class CSAniChargeAttackRule : CSBaseAttackRule
	{
	    public CSAniChargeAttackRule(CSBaseAttacker character): base(character)
		{
			
		}

		protected override void Attack()
		{
			CSCharacter character = bh as CSCharacter;
			m_fAnilength = character.GetClipLength(EActionState.eAS_Attack01);
		}

		/// <summary>
		/// 播放动作
		/// </summary>
		protected override void PlayAction()
		{
			bh.DoActionState(EActionState.eAS_Attack01,true);
		}
	}
}
