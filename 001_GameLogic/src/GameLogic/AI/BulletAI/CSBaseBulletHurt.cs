/*
 * Resolves what happens when a bullet lands, and drives the attack timing of a fighting unit.
 * CSBulletHurtFactory maps a style string to a hurt strategy. The base strategy hits the bullet's
 * single live target, the global one sweeps both teams within a fixed radius, the range one lets
 * CSCheckTarget pick targets, and the sputtering one hits the target and then splashes around it.
 * CSBaseAttackRule is advanced by repeated DoAttack calls. It holds the first attack back until a
 * registered tick fires, then fires one attack per cooldown and stretches the cooldown to the last
 * attack or skill animation's length.
 */
using GameEngine.Tick;
using GameEngine.TimeMgr;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// Default strategy: hurts only the bullet's own target and is the fallback for any style the
    /// factory does not recognise.
    /// </summary>
    internal class CSBaseBulletHurt
    {
        public CSBaseBulletHurt(CSBullet bullet)
        {
            this.m_bullet = bullet;
        }

        /// <summary>
        /// Returns without effect when the bullet is null, it has no target, or the target is
        /// already dead.
        /// </summary>
        public virtual void OnHurt()
        {
            if (this.m_bullet == null)
            {
                return;
            }
            if (this.m_bullet.target == null)
            {
                return;
            }
            if (this.m_bullet.target.f_bIsDie)
            {
                return;
            }
            // Direction from the bullet to the target, normalized before it is passed; if the two
            // positions coincide, Unity's normalized gives a zero vector.
            Vector3 vecDir = this.m_bullet.target.f_position - this.m_bullet.f_position;
            // A non-zero damage value goes through the Hurt form that carries the damage; zero
            // damage passes false and 0, and both forms still pass the bullet's debuff and its
            // duration.
            if (this.m_bullet.f_fHurtDamage != 0f)
            {
                this.m_bullet.target.Hurt(this.m_bullet.owner, vecDir.normalized, Vector3.zero, 0f, true, this.m_bullet.f_fHurtDamage, false, " ", this.m_bullet.f_sDebuff, this.m_bullet.f_fDebuffTime);
            }
            else
            {
                this.m_bullet.target.Hurt(this.m_bullet.owner, vecDir.normalized, Vector3.zero, 0f, false, 0f, false, " ", this.m_bullet.f_sDebuff, this.m_bullet.f_fDebuffTime);
            }
            // The target is checked again after Hurt, so a target that died from this hit gets no
            // impacts; impacts also need a non-empty list and an impact manager.
            if (this.m_bullet.target != null && !this.m_bullet.target.f_bIsDie && this.m_bullet.f_sImplacts != null && this.m_bullet.f_sImplacts.Length > 0 && this.m_bullet.target.f_implactManager != null)
            {
                this.m_bullet.target.f_implactManager.DoImpacts(this.m_bullet.target, this.m_bullet.f_sImplacts);
            }
        }

        public CSBullet m_bullet;
    }
}

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// Area hit centred on the bullet that reaches members of both teams and their buildings.
    /// </summary>
    internal class CSBulletGlobalHurt : CSBaseBulletHurt
    {
        public CSBulletGlobalHurt(CSBullet bullet) : base(bullet)
        {
            this.m_bullet = bullet;
        }

        /// <summary>
        /// Calls Attack for both sides, so every unit in range is hit whichever team fired the
        /// bullet.
        /// </summary>
        public override void OnHurt()
        {
            this.Attack(true);
            this.Attack(false);
        }

        private void Attack(bool bPlayer)
        {
            Vector3 position = this.m_bullet.f_position;
            // Fixed reach: a sufferer counts when its centre is within 7 plus its own radius, e.g.
            // radius 1.5 reaches out to 8.5.
            int uRange = 7;
            // bPlayer true selects the enemy team and false selects the player team.
            CSTeam cSTeam = bPlayer ? CSBattleMgr.f_instance.f_enemyTeam : CSBattleMgr.f_instance.f_playerTeam;
            // The member list is copied to an array first, so the loop runs over a snapshot even
            // if a Hurt call changes the team's list.
            CSBaseSufferer[] arrSufferers = new CSBaseSufferer[cSTeam.f_lstSkyMembers.Count];
            cSTeam.f_lstSkyMembers.CopyTo(arrSufferers);
            for (int i = 0; i < arrSufferers.Length; i++)
            {
                CSBaseSufferer sufferer = arrSufferers[i];
                if ((sufferer.f_position - position).magnitude <= uRange + sufferer.f_fRadius)
                {
                    float fMaxHP = sufferer.f_Property.m_fMaxHP;
                    sufferer.Hurt(this.m_bullet.owner, Vector3.zero, Vector3.zero, 0f, false, 0f, true, " ", " ", 1f);
                }
            }
            // The same distance test is repeated for the floor members and then the under members.
            arrSufferers = new CSBaseSufferer[cSTeam.f_lstFloorMembers.Count];
            cSTeam.f_lstFloorMembers.CopyTo(arrSufferers);
            for (int j = 0; j < arrSufferers.Length; j++)
            {
                CSBaseSufferer sufferer = arrSufferers[j];
                if ((sufferer.f_position - position).magnitude <= uRange + sufferer.f_fRadius)
                {
                    float fMaxHP = sufferer.f_Property.m_fMaxHP;
                    sufferer.Hurt(this.m_bullet.owner, Vector3.zero, Vector3.zero, 0f, false, 0f, true, " ", " ", 1f);
                }
            }
            arrSufferers = new CSBaseSufferer[cSTeam.f_lstUnderMembers.Count];
            cSTeam.f_lstUnderMembers.CopyTo(arrSufferers);
            for (int k = 0; k < arrSufferers.Length; k++)
            {
                CSBaseSufferer sufferer = arrSufferers[k];
                if ((sufferer.f_position - position).magnitude <= uRange + sufferer.f_fRadius)
                {
                    float fMaxHP = sufferer.f_Property.m_fMaxHP;
                    sufferer.Hurt(this.m_bullet.owner, Vector3.zero, Vector3.zero, 0f, false, 0f, true, " ", " ", 1f);
                }
            }
            // Buildings are measured from their nearest point to the bullet rather than from their
            // centre, so a large wall is reached when its edge is close; each building is tested
            // only when it exists.
            if (cSTeam.f_wall != null && (cSTeam.f_wall.GetNearestPos(position) - position).magnitude <= uRange + cSTeam.f_wall.f_fRadius)
            {
                float fMaxHP = cSTeam.f_wall.f_Property.m_fMaxHP;
                cSTeam.f_wall.Hurt(this.m_bullet.owner, Vector3.zero, Vector3.zero, 0f, false, 0f, true, " ", " ", 1f);
            }
            if (cSTeam.f_Boss != null && (cSTeam.f_Boss.GetNearestPos(position) - position).magnitude <= uRange + cSTeam.f_Boss.f_fRadius)
            {
                float fMaxHP = cSTeam.f_Boss.f_Property.m_fMaxHP;
                cSTeam.f_Boss.Hurt(this.m_bullet.owner, Vector3.zero, Vector3.zero, 0f, false, 0f, true, " ", " ", 1f);
            }
            if (cSTeam.f_fort != null && (cSTeam.f_fort.GetNearestPos(position) - position).magnitude <= uRange + cSTeam.f_fort.f_fRadius)
            {
                float fMaxHP = cSTeam.f_fort.f_Property.m_fMaxHP;
                cSTeam.f_fort.Hurt(this.m_bullet.owner, Vector3.zero, Vector3.zero, 0f, false, 0f, true, " ", " ", 1f);
            }
        }
    }
}

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// Hurts every target that CSCheckTarget reports for this bullet.
    /// </summary>
    internal class CSBulletRangeHurt : CSBaseBulletHurt
    {
        public CSBulletRangeHurt(CSBullet bullet) : base(bullet)
        {
            this.m_bullet = bullet;
        }

        public override void OnHurt()
        {
            if (this.m_bullet == null)
            {
                return;
            }
            // The checker chooses the targets and calls HurtTarget once for each one found.
            CSCheckTarget.CheckNormalHurtTarget(this.m_bullet, new CSCheckTarget.OnChecktargetDelegate(this.HurtTarget));
        }

        private void HurtTarget(CSBaseSufferer suffer)
        {
            if (this.m_bullet == null)
            {
                return;
            }
            if (suffer == null || suffer.f_bIsDie)
            {
                return;
            }
            Vector3 vecDir = suffer.f_position - this.m_bullet.f_position;
            CSCharacter cscharacter = suffer as CSCharacter;
            // Bullets with this name spawn a particle effect on every target hit.
            if (this.m_bullet.f_sBulletName == "水球")
            {
                // Character sufferers of the matching type get the effect created with their model
                // passed in and the true flag; all others get it at their position with no model.
                if (suffer.f_suffererType == "敌人" && cscharacter != null)
                {
                    Vector3 position = suffer.f_position;
                    CSEffectControler.CreateParticleEffect("Hanqi", position, 2f, 1f, true, (suffer as CSCharacter).f_gModel, default(Quaternion), false, false, true, true);
                }
                else
                {
                    Vector3 position = suffer.f_position;
                    CSEffectControler.CreateParticleEffect("Hanqi", position, 2f, 1f, false, null, default(Quaternion), false, false, true, true);
                }
            }
            // Only positive damage passes the damage and the bullet's position; zero or negative
            // damage takes the no-damage form with a zero position, unlike the base class, which
            // tests for non-zero.
            if (this.m_bullet.f_fHurtDamage > 0f)
            {
                suffer.Hurt(this.m_bullet.owner, vecDir.normalized, this.m_bullet.f_position, 0f, true, this.m_bullet.f_fHurtDamage, false, " ", " ", 1f);
            }
            else
            {
                suffer.Hurt(this.m_bullet.owner, vecDir.normalized, Vector3.zero, 0f, false, 0f, false, " ", " ", 1f);
            }
            // Impacts apply only to targets still alive after this hit.
            if (suffer != null && !suffer.f_bIsDie && this.m_bullet.f_sImplacts != null && this.m_bullet.f_sImplacts.Length > 0 && suffer.f_implactManager != null)
            {
                suffer.f_implactManager.DoImpacts(suffer, this.m_bullet.f_sImplacts);
            }
        }
    }
}

namespace GameLogic.AI.BulletAI
{
    /// <summary>
    /// Hurts the direct target, then splashes damage around the target's position.
    /// </summary>
    internal class CSBulletSputteringHurt : CSBaseBulletHurt
    {
        public CSBulletSputteringHurt(CSBullet bullet) : base(bullet)
        {
            this.m_bullet = bullet;
        }

        public override void OnHurt()
        {
            if (this.m_bullet == null)
            {
                return;
            }
            float fHurtDamage = this.m_bullet.f_fHurtDamage;
            // The main hit uses the bullet's own damage and debuff; the damage flag is true only
            // when the damage is non-zero.
            if (this.m_bullet.target != null && !this.m_bullet.target.f_bIsDie)
            {
                Vector3 vecDir = this.m_bullet.target.f_position - this.m_bullet.f_position;
                this.m_bullet.target.Hurt(this.m_bullet.owner, vecDir.normalized, Vector3.zero, 0f, fHurtDamage != 0f, fHurtDamage, false, " ", this.m_bullet.f_sDebuff, this.m_bullet.f_fDebuffTime);
            }
            // The splash runs whenever a target reference exists, even if that target is dead. Its
            // radius comes from skill config, and the side flag passed is the inverse of the
            // bullet's f_bIsPlayer.
            if (this.m_bullet.target != null)
            {
                CSCheckTarget.CheckNormalHurtTarget(this.m_bullet.target.f_position, "地面天空", CSSkillValueCfg.GetData("蛋壳溅射范围").f_fNum, new CSCheckTarget.OnChecktargetDelegate(this.HurtTargets), !this.m_bullet.f_bIsPlayer);
            }
        }

        private void HurtTargets(CSBaseSufferer target)
        {
            // Splash damage is the owner's ATK times two config ratios, e.g. ATK 200 with ratios
            // 0.5 and 0.4 gives 40; with no owner it is 0.
            float fDamage = (this.m_bullet.owner != null) ? (this.m_bullet.owner.ATK * CSSkillValueCfg.GetData("蛋壳对空伤害比例").f_fNum * CSSkillValueCfg.GetData("蛋壳溅射伤害").f_fNum) : 0f;
            // Splash hits pass no direction and the bullet's position.
            target.Hurt(this.m_bullet.owner, Vector3.zero, this.m_bullet.f_position, 0f, true, fDamage, false, " ", " ", 1f);
            if (target != null && !target.f_bIsDie && this.m_bullet.f_sImplacts != null && this.m_bullet.f_sImplacts.Length > 0 && target.f_implactManager != null)
            {
                target.f_implactManager.DoImpacts(target, this.m_bullet.f_sImplacts);
            }
        }
    }
}

namespace GameLogic.AI.BulletAI
{
    internal class CSBulletHurtFactory
    {
        /// <summary>
        /// Each of the three known style keys gets its own subclass; any other string, including
        /// null, falls through to the base single-target strategy.
        /// </summary>
        public static CSBaseBulletHurt CreateBulletHurtStyle(CSBullet bullet, string sStyle)
        {
            CSBaseBulletHurt result;
            if (!(sStyle == "溅射伤害"))
            {
                if (!(sStyle == "范围伤害"))
                {
                    if (sStyle == "全局伤害")
                    {
                        result = new CSBulletGlobalHurt(bullet);
                        return result;
                    }
                }
                else
                {
                    result = new CSBulletRangeHurt(bullet);
                    return result;
                }
            }
            else
            {
                result = new CSBulletSputteringHurt(bullet);
                return result;
            }
            result = new CSBaseBulletHurt(bullet);
            return result;
        }
    }
}

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    /// <summary>
    /// Attack timing for an attacker. DoAttack must be called repeatedly, and each call measures
    /// elapsed time since the previous call through m_timeCheckPoint.
    /// </summary>
    internal class CSBaseAttackRule
    {
        /// <summary>
        /// For an attacker that is not a CSCharacter, m_character stays null, so the skill name and
        /// config stay null and every skill step is skipped.
        /// </summary>
        public CSBaseAttackRule(CSBaseAttacker attacker)
        {
            this.m_attacker = attacker;
            this.m_character = (attacker as CSCharacter);
            this.m_timeCheckPoint = new CSTimeCheckPoint();
            if (this.m_character != null)
            {
                this.m_sSkillName = this.m_character.f_sSkillName;
                this.m_SkillCfg = CSHeroFightSkillCfg.GetData(this.m_sSkillName);
            }
        }

        public virtual void DoAttack(bool bIsDoStopMove = false)
        {
            // While the first-attack flag is set, the first call registers a tick to
            // CanStartAttack and every call returns; no attack fires until that tick runs.
            if (this.m_bFirstAttack)
            {
                if (this.m_tickFirstAttack == null)
                {
                    // Unity's integer Random.Range excludes its upper bound, so the id lies from
                    // 10 to 999.
                    int uniqueCallBackId = UnityEngine.Random.Range(10, 1000);
                    this.m_tickFirstAttack = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.CanStartAttack), uniqueCallBackId);
                }
                return;
            }
            // A stop-move request returns the unit to standing unless its AI type matches the
            // excluded key, and restarts the attack cycle.
            if (bIsDoStopMove)
            {
                if (this.m_character == null || this.m_character.f_sAIType != "嘲讽脸")
                {
                    this.m_attacker.DoActionState(EActionState.eAS_Stand01, false);
                }
                this.m_bIsAttack = false;
                this.m_fAttackTargetTime = 0f;
            }
            // An attackCD of -1 disables attacking: timers and flags are reset, the unit stands,
            // and nothing fires.
            if (this.m_attacker.attackCD == -1f)
            {
                this.m_attackTime = 0f;
                this.m_bIsAttack = false;
                this.m_fAttackTargetTime = 0f;
                if (this.m_character == null || this.m_character.f_sAIType != "嘲讽脸")
                {
                    this.m_attacker.DoActionState(EActionState.eAS_Stand01, false);
                }
                return;
            }
            // The effective cooldown is the larger of attackCD and the last animation length, e.g.
            // a CD of 800 with a 1200 animation waits 1200.
            float fAttackCD = this.m_attacker.attackCD;
            if (this.m_fSkillAniLength > fAttackCD)
            {
                fAttackCD = this.m_fSkillAniLength;
            }
            // timeCount is multiplied by 1000 to match the scale of the cooldown and of animation
            // lengths stored as clip length × 1000; once reached, the cycle restarts on this same
            // call.
            if (this.timeCount * 1000f >= fAttackCD)
            {
                this.m_bIsAttack = false;
                this.timeCount = 0f;
            }
            // A change of target resets the time spent on the target; the same target keeps adding
            // to it.
            if (this.m_targetObj != this.m_attacker.f_target)
            {
                this.m_fAttackTargetTime = 0f;
                this.m_targetObj = this.m_attacker.f_target;
            }
            else
            {
                this.m_fAttackTargetTime += this.m_timeCheckPoint.GetElapse();
            }
            // The first call of a cycle only raises the flag and adds no elapsed time, which
            // leaves timeCount at 0 so the attack below fires.
            if (!this.m_bIsAttack)
            {
                this.m_bIsAttack = true;
            }
            else
            {
                this.timeCount += this.m_timeCheckPoint.GetElapse();
            }
            // The checkpoint is set on every call, so the next GetElapse measures only the time
            // since this call.
            this.m_timeCheckPoint.SetCheckPoint();
            // Fires only at the start of a cycle. With a cooldown of 1000, an attack fires on the
            // first call, time then accumulates, and the call on which it reaches 1000 resets it
            // to 0 and fires again.
            if (this.timeCount == 0f)
            {
                if (this.m_character != null)
                {
                    this.m_character.f_bWait = true;
                    // The skill check sets m_bIsDoSkill, which PlayAction and AddEffect read to
                    // choose the skill or the normal path.
                    bool bDoSkill = CSHeroSkillMgr.CheckPlaySkill(this.m_sSkillName, this.m_character, this.m_character.f_target, "攻击");
                    this.m_bIsDoSkill = bDoSkill;
                }
                // The subclass hook runs before the animation is chosen.
                this.Attack();
                this.PlayAction();
            }
        }

        /// <summary>
        /// One-shot: unregisters its own tick and ends the first-attack delay.
        /// </summary>
        private void CanStartAttack()
        {
            if (this.m_tickFirstAttack != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_tickFirstAttack);
                this.m_tickFirstAttack = null;
            }
            this.m_bFirstAttack = false;
        }

        public virtual void DoStopAttack()
        {
        }

        public float GetAnilength()
        {
            return this.m_fAnilength;
        }

        protected virtual void Attack()
        {
        }

        /// <summary>
        /// Plays the skill or normal attack clip and records its length × 1000, which lengthens the
        /// next cooldown if it exceeds attackCD.
        /// </summary>
        protected virtual void PlayAction()
        {
            if (this.m_bIsDoSkill)
            {
                if (this.m_character != null)
                {
                    this.m_fSkillAniLength = this.m_character.GetClipLength(EActionState.eAS_Skill01) * 1000f;
                }
                this.m_attacker.DoActionState(EActionState.eAS_Skill01, false);
                return;
            }
            if (this.m_character != null)
            {
                this.m_fSkillAniLength = this.m_character.GetClipLength(EActionState.eAS_Attack01) * 1000f;
            }
            this.m_attacker.DoActionState(EActionState.eAS_Attack01, false);
        }

        public virtual void ResetSkill(CSMonsterCfg monsterCfg, int uStage)
        {
        }

        /// <summary>
        /// Chooses a hit effect: the soldier's attack effect for normal attacks, the skill's hit
        /// effect for skills, and otherwise the generic one. None is shown when the current
        /// target's HP minus the attacker's ATK is not above 0, e.g. HP 50 with ATK 60 shows
        /// nothing.
        /// </summary>
        public void AddEffect(CSBaseSufferer target, bool bBinding)
        {
            if (this.m_character == null || this.m_character.f_target == null)
            {
                return;
            }
            CSSoldierCfg data = CSSoldierCfg.GetData(this.m_character.f_sModelName);
            float curHP = this.m_character.f_target.f_Property.m_fCurHP;
            float aTK = this.m_attacker.ATK;
            string modelName = this.m_character.GetModelName();
            float fScale = 1f;
            // The scale is 1 unless the model name is non-empty, in which case it comes from the
            // scale config.
            if (modelName != "")
            {
                fScale = CSResSoldierScaleCfg.GetData(modelName).f_fSufferScale;
            }
            if (!this.m_bIsDoSkill && data.f_sAttackEffect != "")
            {
                if (curHP - aTK > 0f)
                {
                    this.CreateHitEffect(data.f_sAttackEffect, this.m_character, fScale, target, bBinding);
                }
            }
            else if (this.m_bIsDoSkill && this.m_SkillCfg != null && this.m_SkillCfg.f_sSkillHuetEffect != "")
            {
                if (curHP - aTK > 0f)
                {
                    this.CreateHitEffect(this.m_SkillCfg.f_sSkillHuetEffect, this.m_character, fScale, target, bBinding);
                }
            }
            else if (curHP - aTK > 0f)
            {
                this.CreateHitEffect("Hit", this.m_character, fScale, target, bBinding);
            }
        }

        private void CreateHitEffect(string sEffectName, CSCharacter character, float fScale, CSBaseSufferer target, bool bBinding)
        {
            // Falls back to the character's current target when no target is given.
            CSBaseSufferer sufferer = (target != null) ? target : character.f_target;
            sufferer.CreateSufferEffect(sEffectName, fScale, bBinding);
        }

        /// <summary>
        /// Drops any pending first-attack tick and clears the first-attack flag.
        /// </summary>
        public virtual void OnDie()
        {
            this.CanStartAttack();
        }

        public virtual void OnRest()
        {
        }

        private static Dictionary<string, List<GameObject>> m_HitEffectData = new Dictionary<string, List<GameObject>>();

        private static Dictionary<string, Dictionary<int, GameObject>> m_SufferHitEffectData = new Dictionary<string, Dictionary<int, GameObject>>();

        protected CSBaseAttacker m_attacker;

        /// <summary>
        /// bh, m_CSAttacker and m_actor all return m_attacker; bi and m_AIContor return
        /// m_character, and bj returns m_sSkillName.
        /// </summary>
        protected CSBaseAttacker bh { get { return m_attacker; } }

        protected CSBaseAttacker m_CSAttacker { get { return m_attacker; } }

        protected CSBaseAttacker m_actor { get { return m_attacker; } }

        protected CSCharacter bi { get { return m_character; } }

        protected CSCharacter m_AIContor { get { return m_character; } }

        protected string bj { get { return m_sSkillName; } }

        protected CSCharacter m_character;

        protected string m_sSkillName;

        protected float m_fAnilength;

        protected float m_attackTime;

        protected float m_fSkillAniLength;

        protected bool m_bIsDoSkill;

        private CSHeroFightSkillCfg m_SkillCfg;

        private CSTimeCheckPoint m_timeCheckPoint;

        private CSBaseSufferer m_targetObj;

        private CSTick m_tickFirstAttack;

        private float m_fAttackTargetTime;

        private float timeCount;

        private bool m_bIsAttack;

        /// <summary>
        /// Starts true, so the first DoAttack only arms the delay tick.
        /// </summary>
        private bool m_bFirstAttack = true;
    }
}
