/*
 * Runs a battle base as an attacker: `m_fort` is the scene-side object for visuals, animation and
 * geometry, and `CSFortProperty` holds HP, MP, tech, level and battery numbers, so most methods
 * just forward to one of them. The constructor reads size from the "基地" building config, then
 * `Init` must run to assign an entity id, HP bars and a bullet table chosen by the current field
 * id. `ShowFortFinish` is what gives the fort an AI and attack rule, depending on fort state or
 * model name. `FortAttack` fills `m_lstTarget` through a sector search, publishes it as
 * `base.f_lstTarget` while it loads and launches one bullet per target, then clears it again. On
 * death it ends the battle, removes the HP bar and starts `CSFortDeathEffect`, which later hides
 * the fort through the battle manager.
 */
using System;
using System.Collections.Generic;
using GameEngine.Tick;
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Character;
using GameLogic.Common;
using GameLogic.Config;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.AI;
using GameLogic.AI.CheckTarget;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character.AttackRule;
using GameLogic.Buff;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicOp;
using GameLogic.Scene.BattleScene.RefreshSoldiers;

namespace GameLogic.ConcretEntity.Building.Fort
{
    //基地
    class CSFort : CSBaseAttacker
    {
        /// <summary>
        /// Scene-side fort; most visual, animation, wall and geometry calls are forwarded to it
        /// unchanged.
        /// </summary>
        IFort m_fort;
        /// <summary>
        /// Stat holder built in the constructor; every MP, HP, tech, upgrade and battery call goes
        /// through it.
        /// </summary>
        CSFortProperty m_property;
        /// <summary>
        /// Field id captured at construction; `Init` chooses the bullet table from it, so it must
        /// hold at least one character for the `Substring` there.
        /// </summary>
        string m_sFieldType;
        float m_fHeight;
        /// <summary>
        /// Starts as the config radius and is enlarged by `InitFortDefense` for fort states of 2
        /// and above.
        /// </summary>
        float m_fRadius;
        /// <summary>
        /// Given by the creator; values above 1 give the fort its own AI and attack rule in
        /// `InitFortDefense`.
        /// </summary>
        int m_uFortState;
        /// <summary>
        /// Targets of the current `FortAttack`; `AddTarget` keeps it free of duplicates.
        /// </summary>
        List<CSBaseSufferer> m_lstTarget;
        /// <summary>
        /// Created only in `InitFortDefense`; stays null for a state-1 fort without a three-headed
        /// model.
        /// </summary>
        CSBaseAttackerAI m_ai;
        /// <summary>
        /// Invoked after every `Hurt`; set or replaced by `SetSufferCallBack`.
        /// </summary>
        SufferCallBackDelegate m_sufferCallBack;

        public CSFort(IFort fort, CSTeam team, int uFortState)
            :base(fort)
        {
            m_uFortState = uFortState;
            m_lstTarget = new List<CSBaseSufferer>();
            m_suffererType = "箭塔"; //地图型生物——箭塔
            m_fort = fort;
            this.bg = team;
            // The property is built with this fort and registered before any stat is read, because
            // the exposed properties below all read through it.
            m_property = new CSFortProperty(this);
            SetAttackerProperty(m_property);
            m_sFieldType = CSSceneMgr.f_sCurFieldId;
            // Height and radius both come from the "基地" entry whatever the model, even when
            // `InitFortDefense` later picks another config for the attack rule.
            m_fHeight = CSBuildingCfg.GetData("基地").f_fHeight;
            m_fRadius = CSBuildingCfg.GetData("基地").f_fRadius;
        }

        /// <summary>
        /// Example with a config radius of 4: state 2 gives 4.8, state 3 or more gives 6.0, state 1
        /// or less keeps 4.
        /// </summary>
        void InitFortDefense()
        {
            if (m_uFortState == 2)
            {
                m_fRadius *= 1.2f;
            }
            else if (m_uFortState >= 3)
            {
                m_fRadius *= 1.5f;
            }

            // For states above 1 the AI is created and started only after `m_attackRule` is set,
            // since the AI drives attacks through that rule.
            if (m_uFortState > 1)
            {
                m_sAIType = "基地";
                m_ai = CSAIFactory.CreateAI(this);
                CSBuildingCfg cfg = CSBuildingCfg.GetData("基地");
                m_attackRule = CSAttackRuleFactory.CreateAttackRule(cfg.f_sAttackRule, this);
                m_ai.StartAI();
            }

            // Checked independently of the state branch; when both match, this AI and a rule built
            // from the model's own config entry replace the ones just created.
            if (m_fort.GetModelName() == "三头蛇" || m_fort.GetModelName().Contains("岩浆三头蛇基地")) //三头蛇
            {
                m_sAIType = "基地";
                m_ai = CSAIFactory.CreateAI(this);
                CSBuildingCfg cfg = CSBuildingCfg.GetData(m_fort.GetModelName());
                m_attackRule = CSAttackRuleFactory.CreateAttackRule(cfg.f_sAttackRule, this);
                m_ai.StartAI();
            }
        }

        public void ShowFort()
        {
            m_fort.ShowFort();
        }

        public void ShowFortBirth() 
        {
            m_fort.ShowFortBirth();
        }

        /// <summary>
        /// Runs `InitFortDefense`, so a fort has no AI or attack rule of its own until this is
        /// called.
        /// </summary>
        public void ShowFortFinish()
        {
            InitFortDefense();
        }

        /// <summary>
        /// Passed as the callback to `CSCheckTarget`; the `Contains` check stops one sufferer from
        /// being counted twice and getting two bullets.
        /// </summary>
        public void AddTarget(CSBaseSufferer target)
        {
            if (!m_lstTarget.Contains(target))
            {
                m_lstTarget.Add(target);
            }
        }

        public void StartRecoverMp()
        {
            m_property.StartRecoverMp();
        }

        /// <summary>
        /// Uses `m_attackRule`, which `InitFortDefense` assigns.
        /// </summary>
        public void Attack()
        {
            m_attackRule.DoAttack(false);
        }

        /// <summary>
        /// Must follow the constructor: it stores the `bIsPlayer` flag in `bf`, replaces the
        /// observer list, takes a new entity id and, unless this is a battle show, creates the
        /// overhead HP bar and the top HP bar.
        /// </summary>
        public void Init(bool bIsPlayer, CSTeam team, bool bIsBattleShow = false)
        {
            this.bf = bIsPlayer;
            this.bg = team;
            m_lstBattlerObserver = new List<IBattlerObserver>();

            m_uEntityId = CSEntityMgr.CreateEntityId();
            m_sSoliderType = "地面"; //地面
            m_sAttackSolidersType = "地面";//地面

            // True when the account's final-own dictionary has the "狂暴" key; only passed on to HP
            // bar creation.
            bool bIsStrongholding = false;
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("狂暴"))
            {
                bIsStrongholding = true;
            }
            GameObject title = m_fort.f_goTitle;
            if (!bIsBattleShow)
            {
                //创建角色的名称和血量
                CSDll2Unity.CreateHpBar(m_uEntityId, title.transform.position, this.bf, bIsStrongholding);
                CSFortSlider slider = new CSFortSlider(this);
                // Player forts use top-bar id -2 and enemy forts -1; `RefreshHP` writes to the
                // same ids.
                if (bf)
                {
                    CSDll2Unity.CreateMonsterHpBar(-2, Vector3.zero, 3);
                }
                else
                {
                    CSDll2Unity.CreateMonsterHpBar(-1, Vector3.zero, 3);
                }
            }
            // Last character of the field id, used only in the threeMinutes branch; for a field id
            // ending in "2" the table key becomes "限时杀敌基地2".
            string sKeyId = m_sFieldType.Substring(m_sFieldType.Length - 1, 1);
            // Checks run in order and the first substring match wins; any other field uses the
            // plain "基地" table.
            if (m_sFieldType.Contains("FightThreeHeadsDragon"))
            {
                m_dicButtle = CSSoldierInitBullectCfg.GetData("三头蛇"); //三头蛇
            }
            else if (m_sFieldType.Contains("NewGamingType"))
            {
                m_dicButtle = CSSoldierInitBullectCfg.GetData("岩浆三头蛇基地"); //岩浆三头蛇基地
            }
            else if (m_sFieldType.Contains("threeMinutes"))
            {
                m_dicButtle = CSSoldierInitBullectCfg.GetData("限时杀敌基地" + sKeyId); //限时杀敌基地
            }
            else
            {
                m_dicButtle = CSSoldierInitBullectCfg.GetData("基地"); //基地
            }
        }

        /// <summary>
        /// Base damage runs first, so the callback sees the HP already reduced.
        /// </summary>
        public override void Hurt(CSBaseAttacker attacker, Vector3 vecDir, Vector3 vecPos, float fBattleDis = 0, bool bUseValue = false,
            float fDamage = 0, bool bDirectDie = false, string sSkillName = " ", string sDebuff = " ", float fDebuffTime = 1f)
        {
            base.Hurt(attacker, vecDir, vecPos, fBattleDis, bUseValue, fDamage, bDirectDie, sSkillName, sDebuff, fDebuffTime);
           
            if (m_sufferCallBack != null)
            {
                m_sufferCallBack();
            }
        }

        public void Fly()
        {
            m_fort.Fly();
        }

        /// <summary>
        /// `fRadius` is ignored; distance comes from the scene fort's own shape.
        /// </summary>
        public override float GetBattleDistance(Vector3 vec3Pos, float fRadius = 0)
        {
            return m_fort.GetBattleDistance(vec3Pos);
        }

        public override void GameOverStopAI()
        {

        }

        public override void ReseumSoliderAI()
        {

        }

        public override GameObject GetChildren(string sName)
        {
            return m_fort.GetChildren(sName);
        }

        public bool CheckInWall(Vector3 vec3Pos) 
        {
            return m_fort.CheckInWall(vec3Pos);
        }

        /// <summary>
        /// Returns the team stored by the constructor or last replaced by `Init`.
        /// </summary>
        public CSTeam team
        {
            get
            {
                return bg;
            }
        }

        /// <summary>
        /// A dead fort always reports too little MP, whatever the property holds.
        /// </summary>
        public bool IsHaveEnoughMP(int uMP, int uType = 1)
        {
            if (m_bIsDie) 
            {
                return false;
            }
            return m_property.IsHaveEnoughMP(uMP, uType);
        }

        /// <summary>
        /// Spending MP after death does nothing.
        /// </summary>
        public void UseMP(int uMP, int uType = 1)
        {
            if (m_bIsDie)
            {
                return;
            }
            m_property.UseMP(uMP, uType);
        }

        public void PlayAniByName(string sName)
        {
            m_fort.PlayAniByName(sName);
        }

        public void PlayAni(EActionState eActionState, bool bClampForever = false)
        {
            m_fort.PlayAni(eActionState, bClampForever);
        }

        public void DoStopMove() 
        {
            m_fort.DoStopMove();
        }

        public void DoResumeMove() 
        {
            m_fort.DoResumeMove();
        }

        public void SetMoveBattlerTarget(CSBaseSufferer target) 
        {
            m_fort.SetMoveBattlerTarget(target);
        }

        /// <summary>
        /// `f_bGameOver` is set before anything else, so the rest of the battle sees the game as
        /// over while the teardown below runs.
        /// </summary>
        protected override void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true,
               bool bBattleShow = false, CSBaseAttacker attacker = null)
        {
            //游戏结束表示 不进行下一波攻击和 玩家也不能再放技能 修改状态量 和 结束战斗状态

            CSBattleMgr.f_instance.f_bGameOver = true;
            // If death comes during a rest period, the rest state is reset before the battle
            // finishes.
            if (CSBattleMgr.f_instance.f_bIsRestTime)
            {
                SCR_BattleDuration.f_instance.ResetRestState();
            }
                
            // MP regeneration stops first, then the HP bar and the Unity-side death handling
            // follow.
            m_property.StopRecoverMP();
            CSDll2Unity.DestroyHpBar(m_uEntityId);
            CSDll2Unity.OnDie();
            // Not kept in a variable: the effect registers itself for updates and later calls
            // `CSBattleMgr.HideFort`.
            new CSFortDeathEffect(m_fort.f_position, bg.f_bIsPlayer);
            //创建战斗结束界面
            saveCurLevel();
            CSBattleMgr.f_instance.ReSetGatherNum(bg.f_bIsPlayer);
            // The first argument is true when the dying fort is not the player's.
            CSBattleMgr.f_instance.BattleFinish(!bg.f_bIsPlayer, false);
            bg.f_bIsStudiedTech = false;
        }

        public void HideFort()
        {
            m_fort.HideFort();
            // After hiding the model the team is told, so it can react to losing its fort.
            bg.OnFortDie();
        }

        private void saveCurLevel()
        {
            if (!bg.f_bIsPlayer)
            {
                string sFieldId = CSSceneMgr.f_sCurFieldId;
            }
        }

        #region 属性和方法暴露
        public override float f_fHeight
        {
            get { return m_fHeight; }
        }

        public override float f_fRadius
        {
            get { return m_fRadius; }
        }

        /// <summary>
        /// Speed comes only from the property; assignments through the setter are discarded.
        /// </summary>
        public override float f_fMoveSpeed
        {
            get 
            {
                return m_property.f_fMoveSpeed;
            }

            set
            {
            }
        }

        public override Quaternion f_quaRotation
        {
            get
            {
                return m_fort.f_quaRotation;
            }
            set
            {
                m_fort.f_quaRotation = value;
            }
        }

        public Vector3 f_vecFortDir
        {
            get
            {
                return m_fort.f_vecFortDir;
            }
        }

        public float f_fFortHp
        {
            get { return m_property.f_fFortHp; }
        }

        public float f_fFortMaxHp
        {
            get { return m_property.f_fFortMaxtHp; }
        }

        public virtual Vector3 f_vec3FortRefresh01
        {
            get
            {
                return m_fort.f_vec3FortRefresh01;
            }
        }

        public virtual Vector3 f_vec3FortRefresh02
        {
            get
            {
                return m_fort.f_vec3FortRefresh02;
            }
        }

        /// <summary>
        /// The team is updated before both bars. The overhead bar's last flag is false for the
        /// player and true for the enemy, and the top bar uses the ids -2 and -1 set up in `Init`.
        /// </summary>
        public void RefreshHP(float fCurHP, float fMaxHP)
        {
            bg.RefreshHP(fCurHP, fMaxHP);
            if (bg.f_bIsPlayer)
            {
                CSDll2Unity.SetHpValue(m_uEntityId, fCurHP, fMaxHP, bg.f_bIsPlayer, false);
                CSDll2Unity.SetMonsterHpValue(-2, fCurHP, fMaxHP, 3);
            }
            else
            {
                CSDll2Unity.SetHpValue(m_uEntityId, fCurHP, fMaxHP, bg.f_bIsPlayer, true);
                CSDll2Unity.SetMonsterHpValue(-1, fCurHP, fMaxHP, 3);
            }
        }

        public void RefreshFortLevel(int uCurLevel, int uMaxLevel)
        {
            bg.RefreshFortLevel(uCurLevel, uMaxLevel);
        }

        /// <summary>
        /// Enemy forts feed the soldier-refresh manager with the HP percentage; the player's fort
        /// passes it to `CSBuff` instead.
        /// </summary>
        public void OnPercentageUpdate(int uCurPercentage) 
        {
            if (!bf)
            {
                CSRefreshSoldiersMgr.instance.OnPercentageUpdate(uCurPercentage);
            }
            else 
            {
                CSBuff.SetHpValue(uCurPercentage);
            }
        }

        /// <summary>
        /// Skills are dropped once the fort is dead; otherwise the named magic op runs with this
        /// fort as caster.
        /// </summary>
        public void DoSkill(string sSkillName) 
        {
            if (m_bIsDie)
            {
                return;
            }
            CSMagicOpMgr.DoMagicOp(sSkillName, this);
        }

        public void TechUpgrade()
        {
            m_property.TechUpgrade();
        }

        public void RecoverMP(int uDmg, bool bIsGather = false, bool bIsGuide = false, bool bImmediate = false)
        {
            m_property.RecoverMP(uDmg, bIsGather, bIsGuide, bImmediate);
        }

        public void GM_RecoverMP(int uDmg, bool bIsGather = false, bool bIsGuide = false)
        {
            m_property.GM_RecoverMP(uDmg, bIsGather, bIsGuide);
        }

        public void SetBestRefreshState(bool bState) 
        {
            m_property.SetBestRefreshState(bState);
        }

        /// <summary>
        /// Only the player's fort, per the flag set in `Init`, gains battery power; calls on an
        /// enemy fort are ignored.
        /// </summary>
        public void RecoverBatteryPower(int uAddPower)
        {
            if (bf)
            {
                m_property.RecoverBatteryPower(uAddPower);
            }
        }

        /// <summary>
        /// Like `RecoverBatteryPower`, only a player fort resets its battery.
        /// </summary>
        public void ResetBatteryPower()
        {
            if (bf)
            {
                m_property.ResetBatteryPower();
            }
        }

        public void OnCharacterMoveOut() 
        {
            // Moving a character out clears all of this fort's battler observers, not just that
            // one character.
            ClearObserver();
        }

        public void AddInWallCharacter(IBattlerObserver observer)
        {
            m_fort.AddInWallCharacter(observer);
        }

        public void DeleteInWallCharacter(IBattlerObserver observer) 
        {
            m_fort.DeleteInWallCharacter(observer);
        }

        //灵活使用扇形的范围查找
        public void CheckFortTarget()
        {
            // Sector search that reports each hit to `AddTarget`, filling `m_lstTarget`.
            CSCheckTarget.CheckSectorHurtTarget(this, AddTarget, false, true, false, true, Vector3.zero, "");
        }

        /// <summary>
        /// Returns false, launching nothing, when `base.f_lstTarget` is already set or no target is
        /// found. Example: three targets give `LoadBullet(3, …)`, then three `LaunchBullet` calls
        /// of one bullet each, one aimed at each target.
        /// </summary>
        public bool FortAttack()
        {
            m_lstTarget.Clear();
            CheckFortTarget();
            // The fort's list is exposed through the base only while bullets are loaded and
            // launched. Both exits below reset it to null, which lets the next call pass this
            // check.
            if (base.f_lstTarget == null)
            {
                base.f_lstTarget = m_lstTarget;
            }
            else 
            {
                return false;
            }
            if (m_lstTarget.Count == 0)
            {
                base.f_lstTarget = null;
                return false;
            }
            //子弹的生成加在攻击里面
            LoadBullet(m_lstTarget.Count, " ", " ", " ", false, 1f, 1f, 0f, " ");
            for (int i=0; i<m_lstTarget.Count; i++)
            {
                LaunchBullet(1, Vector3.zero, false, m_lstTarget[i], false);
            }
            base.f_lstTarget = null;
            return true;
        }

        /// <summary>
        /// Bullets are attached to bones of the scene-side fort model.
        /// </summary>
        public override    void BindingBullet(GameObject gameObject,string tarBone)
        {
            m_fort.BindingBullet(gameObject,tarBone);
        }

        /// <summary>
        /// Moves the overhead HP bar, keyed by the entity id from `Init`, to the fort's current
        /// position.
        /// </summary>
        public void UpdateSliderPos()
        {
            CSDll2Unity.UpdateSliderPos(m_uEntityId, f_position);
        }

        public void Unity2DllUseMP(int uMp)
        {
            m_property.Unity2DllUseMP(uMp);
        }

        /// <summary>
        /// The upgrade result comes entirely from the property.
        /// </summary>
        public bool UpgradeLevel() 
        {
            return m_property.UpgradeLevel();
        }


        //升级完成
        public void FortUpgradeFinish()
        {
            m_property.FortUpgradeFinish();
        }

        public void GMFortUpgrade()
        {
            m_property.GMFortUpgrade();
        }

        public float GetCurMP(int uType = 0)
        {
            return m_property.GetCurMP(uType);
        }


        public int f_uCurTechLevel
        {
            get
            {
                return m_property.f_uCurTechLevel;
            }
        }

        public int f_uAttackCD
        {
            get
            {
                return m_property.f_uAttackCD;
            }
        }

        public float f_fATK
        {
            get
            {
                return m_property.f_fATK;
            }
        }

        public float f_fAttackRange
        {
            get
            {
                return m_property.f_fAttackRange;
            }
        }

        public float f_fHurtRange
        {
            get
            {
                return m_property.f_fHurtRange;
            }
        }

        public float f_fHurtAngle
        {
            get
            {
                return m_property.f_fHurtAngle;
            }
        }

        public float f_fFortLevel
        {
            get
            {
                return m_property.f_fFortLevel;
            }
        }

        /// <summary>
        /// Writes go straight to the property, so raising the max level here changes what upgrades
        /// allow.
        /// </summary>
        public float f_fFortMaxLevel
        {
            get
            {
                return m_property.f_fFortMaxLevel;
            }
            set
            {
                m_property.f_fFortMaxLevel = value;
            }
        }

        public int f_uFortState
        {
            get 
            {
                return m_uFortState;
            }
        }

        /// <summary>
        /// Unlike `base.f_lstTarget`, this returns the fort's own list, which keeps the last
        /// `FortAttack` targets after the base reference is cleared.
        /// </summary>
        public List<CSBaseSufferer> f_lstTarget
        {
            get 
            {
                return m_lstTarget;
            }
        }

        public int f_uMpNum
        {
            get
            {
                return m_property.f_uMpNum;
            }
        }

        public GameObject f_goTitle
        {
            get
            {
                return m_fort.f_goTitle;
            }
        }

        public void GMFortMaxMp() 
        {
            m_property.GMFortMaxMp();
        }

        #endregion

        /// <summary>
        /// Replaces any earlier callback; passing null stops `Hurt` from calling back.
        /// </summary>
        public void SetSufferCallBack(SufferCallBackDelegate callBack) 
        {
            m_sufferCallBack = callBack;
        }

        public void PlayFortRepair() 
        {
            m_fort.PlayFortRepair();
        }

        public void RemoveFortRepair()
        {
            m_fort.RemoveFortRepair();
        }

        public void ReadyRemoveRestSoldier()
        {
            m_fort.ReadyRemoveRestSoldier();
        }
    }
}
