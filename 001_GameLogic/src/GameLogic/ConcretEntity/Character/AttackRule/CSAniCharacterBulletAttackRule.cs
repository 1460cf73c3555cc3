/*
 * Picks a skill shot or a plain attack. Attack finds a target in attack range, sets m_bSkill when
 * CSHeroSkillMgr allows the skill, and loads an aimed bullet. PlayAction then plays the skill or
 * Attack01 clip to match m_bSkill as Attack last set it.
 */
using GameLogic.AI.CheckTarget;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
	class CSAniCharacterBulletAttackRule : CSBaseAttackRule
	{
		/// <summary>
		/// 技能目标
		/// </summary>
		private CSBaseSufferer m_target;
		/// <summary>
		/// 是否释放技能
		/// </summary>
		private bool m_bSkill;

	    public CSAniCharacterBulletAttackRule(CSBaseAttacker character): base(character)
		{
			
		}

		/// <summary>
		/// 播放动作
		/// </summary>
		protected override void PlayAction()
		{
			CSCharacter character = bh as CSCharacter;
			// The skill clip plays only when m_bSkill is set and no live bullet remains; every
			// other case falls to Attack01, and a null bi stores a length of 0.
			if (character.f_CharacterBullet == null || character.f_CharacterBullet.f_bIsDie)
			{
				if (m_bSkill)
				{
					m_fSkillAniLength = bi != null ? bi.GetClipLength(EActionState.eAS_Skill01) * 1000f : 0f;
					bh.DoActionState(EActionState.eAS_Skill01, false);
					return;
				}
			}
			m_fSkillAniLength = bi != null ? bi.GetClipLength(EActionState.eAS_Attack01) * 1000f : 0f;
			bh.DoActionState(EActionState.eAS_Attack01, false);
		}

		protected override void Attack()
		{
			CSCharacter character = bh as CSCharacter;
			CSCheckTarget.CheckAttackTargetByAttackRange(character, false, CheckTarget);
			if (m_target != null && CSHeroSkillMgr.CheckPlaySkill(bj, character, m_target, ""))
			{
				m_bSkill = true;
			}
			else
			{
				m_bSkill = false;
			}
			if (!m_bSkill)
			{
				if (character.f_CharacterBullet == null || character.f_CharacterBullet.f_bIsDie)
				{
					character.ClearBullet();
				}
			}
			else
			{
				// While a live bullet exists, no new one is loaded, even when the skill is
				// allowed.
				if (character.f_CharacterBullet != null && !character.f_CharacterBullet.f_bIsDie)
				{
					return;
				}
				if (m_target != null)
				{
					bi.SetAim(m_target);
				}
				bi.LoadBullet(1, " ", " ", " ", true, 1, 1, 0, " ");
			}
		}

		private void CheckTarget(CSBaseSufferer target)
		{
			m_target = target;
		}
	}
}
