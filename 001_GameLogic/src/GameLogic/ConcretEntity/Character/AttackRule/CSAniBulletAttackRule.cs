/*
 * Attack loads one bullet through bh's LoadBullet, then records the Attack01 clip length of bh,
 * cast to CSCharacter, in m_fAnilength.
 */
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
	class CSAniBulletAttackRule : CSBaseAttackRule
	{
	    public CSAniBulletAttackRule(CSBaseAttacker character): base(character)
		{
			
		}

		protected override void Attack()
		{
			CSCharacter character = bh as CSCharacter;
			bh.LoadBullet(1," "," "," ",false,1,1,0," ");
			m_fAnilength = character.GetClipLength(EActionState.eAS_Attack01);
		}
	}
}
