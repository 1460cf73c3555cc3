/*
 * Applies an incoming hit to an entity's HP and triggers what follows from it. Damage plays the
 * suffer sound, leaves out dead and protected targets, turns healer hits into healing and
 * subtracts a flat reduction. It then applies field-specific HP rules and either kills the battler
 * or adds debuff, knockback and camera shake. Finally, HP is capped at its maximum, the subclass
 * OnDamageEnd hook runs and a battle event is logged.
 */
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Character;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.Framework;
using GameLogic.Gm;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.TaskGoal;
using GameLogic.SuperMan;
using UnityEngine;

namespace GameLogic.Fight.Sufferer
{
	internal abstract class CSBaseSuffererProperty : CSBaseEntityProperty
	{
		protected abstract void OnDamageEnd();

		public CSBaseSuffererProperty(CSBaseSufferer battler) : base(battler)
		{
			this.m_battler = battler;
		}

		/// <summary>
		/// The suffer sound plays before the death check, so it also plays for already dead
		/// battlers.
		/// </summary>
		public void Damage(CSBaseAttacker attacker, float fDmg, Vector3 vecDir, Vector3 vecPos, bool directDead, string sDebuff = " ", float fDebuffTime = 1f, string sSkillName = " ")
		{
			if (attacker as CSCharacter != null)
			{
				// A healer AI's hit is negated so that it raises HP.
				fDmg = ((attacker as CSCharacter).f_sAIType == "治愈") ? (-fDmg) : fDmg;
			}
			if (CSSoldierCfg.GetData(this.m_battler.GetModelName()) != null)
			{
				this.sAudioName = CSSoldierCfg.GetData(this.m_battler.GetModelName()).f_sufferAudio;
			}
			else if (CSBuildingCfg.GetData(this.m_battler.GetModelName()) != null)
			{
				this.sAudioName = CSBuildingCfg.GetData(this.m_battler.GetModelName()).f_sSufferAudio;
			}
			if (this.sAudioName != "" && this.sAudioName != " " && this.sAudioName != null)
			{
				CSAudioMgr.PlaySound(this.sAudioName);
			}
			if (this.m_battler.f_bIsDie)
			{
				return;
			}
			if (this.m_battler is CSFort && CSSceneMgr.f_sCurFieldId == "battleShow")
			{
				return;
			}
			// A fortress-type building shielded by a wall takes no damage.
			if (this.m_battler.f_suffererType == "堡垒" && this.m_battler is CSBuilding)
			{
				CSBuilding csbuilding = this.m_battler as CSBuilding;
				if (csbuilding.HaveWall())
				{
					return;
				}
			}
			CSCharacter cscharacter = this.m_battler as CSCharacter;
			// The flat reduction applies only to non-negative amounts, e.g. 25 damage with
			// m_fAvdio 10 deals 15 and with 30 deals 0; healing is left untouched.
			if (fDmg >= 0f)
			{
				fDmg -= this.m_fAvdio;
				if (fDmg < 0f)
				{
					fDmg = 0f;
				}
			}
			string f_sCurFieldId = CSSceneMgr.f_sCurFieldId;
			// On these fields an enemy fort triggers a drop based on the integer damage before HP
			// is reduced.
			if (!this.m_battler.f_bIsPlayer && this.m_battler is CSFort && CSSceneMgr.f_sCurFieldId.Contains("FightGoldHill"))
			{
				CSFortProperty csfortProperty = this as CSFortProperty;
				if (csfortProperty != null)
				{
					csfortProperty.FightGoldHillDrop(attacker as CSCharacter, (int)fDmg);
				}
				this.m_fCurHP -= fDmg;
			}
			else if (f_sCurFieldId.Contains("FightThreeHeadsDragon") && !this.m_battler.f_bIsPlayer && (this.m_battler is CSFort || this.m_battler is CSWall))
			{
				this.m_fCurHP -= 0f;
			}
			else
			{
				this.m_fCurHP -= fDmg;
			}
			// directDead kills whatever the remaining HP.
			if (this.m_fCurHP <= 0f || directDead)
			{
				CSBaseAttacker f_SuperMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
				if (f_SuperMan != null && this.m_battler == f_SuperMan.f_target && CSTaskGoalStar.f_instance != null)
				{
					CSTaskGoalStar.f_instance.RetKillCount();
				}
				this.m_fCurHP = 0f;
				this.m_battler.Death(vecDir, vecPos, true, true, false, attacker);
				CSBaseSufferer f_SuperManTarget = CSBattleMgr.f_instance.f_playerTeam.f_SuperManTarget;
				if (f_SuperManTarget != null && f_SuperManTarget == this.m_battler)
				{
					CSSuperMan.ms_Instance.SetSuperManState();
				}
			}
			else
			{
				// Only survivors receive the debuff, knockback and camera shake.
				this.AddDebuff(sDebuff, fDebuffTime);
				int uAttackerForce;
				int uSuffererWeight;
				if (this.CanHurtMove(attacker as CSCharacter, sSkillName, out uAttackerForce, out uSuffererWeight))
				{
					this.SetMove(attacker as CSCharacter, uAttackerForce, uSuffererWeight);
				}
				if (this.CanShakeCamera(attacker as CSCharacter, sSkillName, out uAttackerForce, out uSuffererWeight))
				{
					CSDll2Unity.ShakeCamera(this.m_battler.f_position, (float)(uAttackerForce - uSuffererWeight));
				}
				if (attacker as CSCharacter != null && cscharacter != null)
				{
					string sSpecificAttack = CSSoldierCfg.GetData((attacker as CSCharacter).f_sModelName).f_sSpecificAttack;
					string sSpecificDefense = CSSoldierCfg.GetData(cscharacter.f_sModelName).f_sSpecificDefense;
					if (sSpecificAttack == "白色" && sSpecificDefense == "金色")
					{
						cscharacter.AddShield();
					}
				}
			}
			// Caps HP after healing, e.g. 90 of 100 healed by 30 ends at 100.
			this.m_fCurHP = Mathf.Min(this.m_fCurHP, this.m_fMaxHP);
			this.OnDamageEnd();
			if (attacker != null && cscharacter != null)
			{
				SCR_GMTools.SetBattleEvent(attacker.f_sModelName, cscharacter.f_sModelName, fDmg, this.m_fCurHP);
			}
			if (attacker != null && this.m_battler is CSFort)
			{
				SCR_GMTools.SetBattleEvent(attacker.f_sModelName, (this.m_battler as CSFort).f_sModelName, fDmg, this.m_fCurHP);
			}
			if (attacker != null && this.m_battler is CSWall)
			{
				(this.m_battler as CSWall).f_sModelName = "网屏障";
				SCR_GMTools.SetBattleEvent(attacker.f_sModelName, (this.m_battler as CSWall).f_sModelName, fDmg, this.m_fCurHP);
			}
		}

		private bool CanAddShield(CSCharacter attacker, CSCharacter sufferer)
		{
			return attacker != null && !(sufferer == null) && !(attacker.f_sType != "后排") && !(CSSoldierCfg.GetData(sufferer.f_sModelName).f_sBackAttackParticle == "否");
		}

		/// <summary>
		/// Knockback applies only to character sufferers hit by characters. The force comes from
		/// the skill config unless the skill name is the single-space default, and it must exceed
		/// the sufferer's weight.
		/// </summary>
		private bool CanHurtMove(CSCharacter attacker, string sSkillName, out int uAttackerForce, out int uSuffererWeight)
		{
			uAttackerForce = 0;
			uSuffererWeight = 0;
			if (attacker == null)
			{
				return false;
			}
			if (this.m_battler as CSCharacter == null)
			{
				return false;
			}
			uAttackerForce = ((!(sSkillName == " ")) ? CSHeroFightSkillCfg.GetData(sSkillName).f_uSkillForce : CSSoldierCfg.GetData(attacker.f_sModelName).f_uForce);
			if (uAttackerForce == 0)
			{
				return false;
			}
			uSuffererWeight = (int)CSSoldierCfg.GetData(this.m_battler.GetModelName()).f_uWeight;
			return uAttackerForce - uSuffererWeight > 0;
		}

		/// <summary>
		/// Camera shake applies only to non-character sufferers; their weight is fixed at 1, so a
		/// force of 2 or more shakes.
		/// </summary>
		private bool CanShakeCamera(CSCharacter attacker, string sSkillName, out int uAttackerForce, out int uSuffererWeight)
		{
			uAttackerForce = 0;
			uSuffererWeight = 0;
			if (attacker == null)
			{
				return false;
			}
			if (this.m_battler as CSCharacter != null)
			{
				return false;
			}
			uAttackerForce = ((!(sSkillName == " ")) ? CSHeroFightSkillCfg.GetData(sSkillName).f_uSkillForce : CSSoldierCfg.GetData(attacker.f_sModelName).f_uForce);
			if (uAttackerForce == 0)
			{
				return false;
			}
			uSuffererWeight = 1;
			return uAttackerForce - uSuffererWeight > 0;
		}

		private void SetMove(CSCharacter attacker, int uAttackerForce, int uSuffererWeight)
		{
			// Distance is (force − weight) × the config coefficient. The direction points away
			// from the attacker, and its vertical part is dropped after normalizing.
			float fMoveDis = (uAttackerForce - uSuffererWeight) * CSBattleValueCfg.GetData("受击产生位移系数").f_fNum;
			Vector3 vecMoveDir = this.m_battler.f_position - attacker.f_position;
			vecMoveDir = vecMoveDir.normalized;
			vecMoveDir.y = 0f;
			(this.m_battler as CSCharacter).f_AI.MakeSuffererMove(fMoveDis, vecMoveDir);
			CSDll2Unity.ShakeCamera(this.m_battler.f_position, (float)(uAttackerForce - uSuffererWeight));
		}

		/// <summary>
		/// Only debuff strings containing this key take effect, and only on characters other than
		/// the excluded model. If the character is the player team's living super man, its debuff
		/// state is set as well.
		/// </summary>
		public void AddDebuff(string sDebuff = " ", float fDebuff = 2f)
		{
			if (this.m_battler == null || this.m_battler.f_bIsDie)
			{
				return;
			}
			CSCharacter cscharacter = this.m_battler as CSCharacter;
			if (sDebuff.Contains("眩晕"))
			{
				if (cscharacter != null && cscharacter.f_sModelName != "英雄")
				{
					CSCharacter superMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter;
					if (superMan != null && !CSSuperMan.ms_Instance.f_bIsDie && superMan == cscharacter)
					{
						CSSuperMan.ms_Instance.f_bIsDebuff = true;
						CSSuperMan.ms_Instance.ChangeSuperState(true, true, false);
					}
					cscharacter.f_AI.SetVertigo(fDebuff);
				}
			}
		}

		public float m_fMaxHP;

		public float m_fCurHP;

		/// <summary>
		/// Flat amount subtracted from each non-negative hit.
		/// </summary>
		protected float m_fAvdio;

		private CSBaseSufferer m_battler;

		private string sAudioName;
	}
}
