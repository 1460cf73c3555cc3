/*
 * Wraps a scene wall object as a damageable battle entity that belongs to one team, either as that
 * team's wall or as a neutral fortress. Init must run once after construction and before any
 * damage. It stores the team, builds the wall's property object, assigns an entity id, creates the
 * HP bar and looks up the two attack children. Damage goes through the base class Hurt, which then
 * fires an optional callback. Death reaches OnDie through the base class. OnDie unregisters the
 * wall, clears the team's wall slot or the matching static neutral object, and plays break effects
 * before the scene wall is destroyed.
 */
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using UnityEngine;
using GameLogic.Framework;

namespace GameLogic.ConcretEntity.Building.Wall
{
    /// <summary>
    /// 墙类
    /// </summary>
    internal class CSWall : CSBaseSufferer
    {
        /// <summary>
        /// Scene-side wall object. Position, radius, nearest-point and battle-distance queries,
        /// animation, observer registration and destruction are all forwarded to it.
        /// </summary>
        private IWall m_wall;
        private CSWallProperty m_property;

        /// <summary>
        /// This private field is filled by Init and read by OnDie, RefreshHP and the team property.
        /// RefreshHP returns early while it is still null.
        /// </summary>
        private CSTeam m_team;
        /// <summary>
        /// 角色模型名称
        /// </summary>
        public string f_sModelName { get; set; }

        /// <summary>
        /// Invoked after every completed Hurt call, once the base class has applied the damage.
        /// Null means no callback.
        /// </summary>
        private BehaviorDesigner.Runtime.Tasks.SufferCallBackDelegate m_sufferCallBack;
        private int m_uState; //0: 初始状态  1：中间损坏 2：损坏 
        /// <summary>
        /// Static slots shared by every wall. OnDie destroys slot 0 when the dying fortress is
        /// neutrality entry 0 or 1, and slot 1 for entries 2 or 3, then nulls the slot so it is
        /// destroyed only once.
        /// </summary>
        public static GameObject[] neutralWalls = new GameObject[2]; //中立建筑堡垒或者箱子, 和主角的两边围。

        /// <summary>
        /// 攻击和受到攻击的前后对应
        /// </summary>
        private GameObject go1;
        /// <summary>
        /// Both are looked up by child name in Init. CreateDieEffect reads their positions, so Init
        /// must have run before the wall can die.
        /// </summary>
        private GameObject go2;


        /// <summary>
        /// 墙类
        /// </summary>
        /// <param name="wall"></param>
        public CSWall(IWall wall)
            : base(wall)
        {
            // The wall starts alive. The base Death and DestroyWall are the places that set this
            // back to true.
            this.m_bIsDie = false;
            this.m_wall = wall;
        }

        /// <summary>
        /// The steps run in this order because InitProperty receives the team stored first, and the
        /// HP bar needs the entity id created before it. uState is accepted, but this method does
        /// not read it.
        /// </summary>
        public void Init(
            CSTeam team,
            bool bIsHouse = false,
            int uState = 0)
        {
            m_team = team;
            // Copies team.f_bIsPlayer into bf. bf then picks the direction of the title offset
            // below and the die effect name in CreateDieEffect.
            this.bf = team.f_bIsPlayer;;
            // A fortress is only relabelled through m_suffererType. Any other wall registers
            // itself as the team's wall, and OnDie clears that registration again.
            if (bIsHouse) // 中立建筑堡垒
            {
                m_suffererType = "堡垒";
            }
            else
            {
                m_team.f_wall = this;
            }

            // SetProperty also stores the property in the base class, which the base Hurt passes
            // the computed damage to.
            m_property = new CSWallProperty(this);
            m_property.InitProperty(m_team);
            SetProperty(m_property);

            // This id keys the HP bar created below. It is also used by SetHpValue,
            // SetHpBarActive, SufferShowHpBar and DestroyHpBar.
            this.m_uEntityId = CSEntityMgr.CreateEntityId();

            this.m_sSoliderType = "地面";
            // The base class keeps this observer list but does not create it. It must exist before
            // AddBattlerObserver or Death touches it.
            this.m_lstBattlerObserver = new List<IBattlerObserver>();

            bool isShowActiveAnima = SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("狂暴");
            GameObject goTitle = m_wall.f_goTitle ;
            // The title is moved 0.2 units along the world z axis, forward when bf is true and
            // back otherwise. The HP bar is created at the shifted position.
            if (bf)
            {
                goTitle.transform.position = goTitle.transform.position + Vector3.forward * 0.2f;
            }
            else
            {
                goTitle.transform.position = goTitle.transform.position + Vector3.back * 0.2f;
            }
            
            CSDll2Unity.CreateHpBar(m_uEntityId, goTitle.transform.position, bf,
                isShowActiveAnima);
            go1 = m_wall.GetChildren("attack1");
            go2 = m_wall.GetChildren("attack2");
        }
        #region implement abstract method
        public override void Hurt(
            CSBaseAttacker attacker, 
            Vector3 vecDir, 
            Vector3 vecPos, 
            float fBattleDis = 0f, 
            bool bUseValue = false,
            float fDamage = 0f,
            bool bDirectDie = false,
            string sSkillName = " ",
            string sDebuff = " "
            , float fDebuffTime = 1f)
        {
            // The base class computes and applies the damage first, so the callback sees the
            // already-applied hit.
            base.Hurt(attacker, vecDir, vecPos, fBattleDis, bUseValue, fDamage, bDirectDie, sSkillName, sDebuff, fDebuffTime);
            if(m_sufferCallBack != null)
            {
                m_sufferCallBack();
            }
        }

        public override float GetBattleDistance(Vector3 vec3Pos, float fRadius = 0f)
        {
            // The fRadius argument is not passed on. Only the scene wall's own distance to vec3Pos
            // is returned.
            return m_wall.GetBattleDistance(vec3Pos);
        }

        #endregion
        #region override abstract method
        public override void GameOverStopAI()
        {

        }
        public override void ReseumSoliderAI()
        {

        }
        #endregion

        public CSTeam team
        {
            get { return m_team; }
        }

        /// <summary>
        /// OnDie is reached through the base Death, which has already set m_bIsDie and cancelled
        /// any aim before calling it.
        /// </summary>
        protected override void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true, bool bBattleShow = false, CSBaseAttacker attacker = null)
        {
            CSDll2Unity.DestroyHpBar(m_uEntityId);
            m_team.RemoveMember(this);
            // A regular team wall only clears the team's wall reference. A fortress instead looks
            // itself up in the battle manager's neutrality list.
            if (m_suffererType != "堡垒")
            {
                team.f_wall = null;
            }
            else
            {
                // If the first two entries do not match, entries 2 and 3 are read too, so the list
                // needs at least four entries at that point.
                if (CSBattleMgr.f_instance.f_lstNeutrality[0] == this || CSBattleMgr.f_instance.f_lstNeutrality[1] == this)
                {
                    if (neutralWalls[0] != null)
                    {
                        GameObject.Destroy(neutralWalls[0]);
                        neutralWalls[0] = null;
                    }
                }
                else if(CSBattleMgr.f_instance.f_lstNeutrality[2] == this || CSBattleMgr.f_instance.f_lstNeutrality[3] == this)
                {
                    if (neutralWalls[1] != null)
                    {
                        GameObject.Destroy(neutralWalls[1]);
                        neutralWalls[1] = null;
                    }
                }
            }

            // Effects and sound are issued before DestroyWall. DestroyWall also sets m_bIsDie,
            // which Death has already done.
            CreateDieEffect();
            I_Unity2Dll.PlaySound("围墙破碎");
            DestroyWall();
        }

        private void CreateDieEffect()
        {
            // Both effects are spawned with the same two numeric arguments. Only the final wall
            // effect's name depends on bf.
            string sEffect = bf ? "WallDie" : "WallDie_h";
            CSEffectControler.CreateParticleEffect(
                  "Tx_Blood", 
                     go1.transform.position, 
                     2f,
                     1f);
            CSEffectControler.CreateParticleEffect(
                 "Tx_Blood",
                    go2.transform.position,
                    2f,
                    1f);

            CSEffectControler.CreateParticleEffect(
                    sEffect,
                    f_position, 
                    2f,
                    1f);
        }
        
        /// <summary>
        /// DestroyWall can be called directly. It only destroys the scene wall and sets m_bIsDie,
        /// and does not run the observer, aim or neutrality steps of Death.
        /// </summary>
        public void DestroyWall()
        {
            m_wall.DestroyWall();
            m_bIsDie = true;
        }

        public float f_fWallHp
        {
            get { return m_property.f_fCurHP; }
        }
        /// <summary>
        /// HP changes are pushed to the team and to the HP bar, with the team's player flag
        /// choosing the bar side.
        /// </summary>
        public void RefreshHP(float fCurHP, float fMaxHP)
        {
            if(m_team == null)
            {
                return;
            }
            m_team.RefreshHP(fCurHP, fMaxHP);
            CSDll2Unity.SetHpValue(m_uEntityId, fCurHP, fMaxHP, m_team.f_bIsPlayer);
            // This applies only in fields whose id contains "普通" or "精英". When the player team's
            // wall reaches zero or below, StarCrack is given static text entry 10014.
            if (CSSceneMgr.f_sCurFieldId.Contains("普通") 
                || CSSceneMgr.f_sCurFieldId.Contains("精英"))
            {
                if (m_team.f_bIsPlayer && fCurHP <= 0)
                {
                    CSStarCrack.StarCrack(I_StaticTextCfg.GetStaticText(10014));
                }
            }
        }



        public override Vector3 GetNearestPos(Vector3 vec3Pos)
        {
            return m_wall.GetNearestPos(vec3Pos);
        }

        public string GetModelName()
        {
            return "";
        }

        public GameObject GetObj()
        {
            GameObject go = new GameObject();
            return go;
        }


        public int f_uCurLevel
        {
            get { return m_property.f_uCurLevel; }
        }

        public override float f_fHeight
        {
            get { return 0f; }
        }

        public override float f_fRadius
        {
            get { return m_wall.f_fRadius; }
        }

        public override Vector3 f_position
        {
            get
            {
                return m_wall.f_position;
            }
        }
        public override float f_fMoveSpeed
        {
            get
            {
                return 0f;
            }
            set
            {

            }
        }

        public void RestCloseWall(bool bClose)
        {
            // Closing the wall hides its HP bar, and opening it shows the bar again.
            m_wall.RestCloseWall(bClose);
            SCR_HpBarMgr.ms_instance.SetHpBarActive(m_uEntityId, !bClose);
        }

        public void AddObserver(IBattlerObserver observer)
        {
            // Observers are forwarded to the scene wall. This is separate from the base class list
            // used by AddBattlerObserver and ClearObserver.
            m_wall.AddObserver(observer);
        }

        public void RemoveObserver(IBattlerObserver observer)
        {
           m_wall.RemoveObserver(observer);
        }

        public void PlayAni(EActionState eActionState)
        {
            m_wall.PlayAni(eActionState, false);
        }

        public int f_uState
        {
            get { return m_uState; }
        }
        public void SetSufferCallBack(BehaviorDesigner.Runtime.Tasks.SufferCallBackDelegate callBack)
        {
            // Each call replaces the previous callback, so only one is kept. Passing null turns it
            // off.
            m_sufferCallBack = callBack;
        }

        public void SufferShowHpBar()
        {
            // The flag is set only when the HP bar manager's dictionary exists and holds this
            // entity's bar. Otherwise nothing happens.
            if (SCR_HpBarMgr.ms_dictHpBar != null && SCR_HpBarMgr.ms_dictHpBar.ContainsKey(f_uEntityId))
            {
                SCR_HpBarMgr.ms_dictHpBar[f_uEntityId].f_bIsShowCenterground = true;
            }
        }
    }
}
