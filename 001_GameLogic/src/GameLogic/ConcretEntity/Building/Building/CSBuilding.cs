/*
 * Wraps a scene building as a stationary combatant. Init looks up the building's config by name
 * and builds from it the property, attack rule, impact string and per-bullet entries. It also
 * takes an entity id with an HP bar at the title object, resets the building view and starts an
 * AI. Attack hands off to the attack rule. On death the AI stops, the building and its speed-up
 * button are destroyed, and the HP bars of the building and each non-null wall are removed. The
 * IBuilding given to the constructor does the visual work and owns the wall array.
 */
using System;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
using GameLogic.Common;
using GameLogic.Framework;
using UnityEngine;
using GameLogic.ConcretEntity.Building.Wall;
using Object = UnityEngine.Object;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicOp;
using GameLogic.Fight.MagicEffect;
using GameLogic.AI;
using GameLogic.ConcretEntity.Character.AttackRule;

namespace GameLogic.ConcretEntity.Building.Building
{
    class CSBuilding : CSBaseAttacker
    {
        /// <summary>
        /// Scene-side building; every view call and the wall array go through it.
        /// </summary>
        private IBuilding m_building;
        private CSBuildingProperty m_property;
        private CSBaseAttackerAI m_ai;
        private string m_sBuildingName;
        private int m_uState;// = 2是侦察后恢复状态的建筑物，不跳到popmenu阶段
        private bool m_bCreateWall = false;//记录是否有生成过墙体

        /// <summary>
        /// The observer list and the fixed sufferer type are set here, before Init, and do not
        /// depend on the building config.
        /// </summary>
        public CSBuilding(IBuilding building) : base(building)
        {
            m_building = building;
            m_lstBattlerObserver = new List<IBattlerObserver>();
            m_suffererType = "箭塔";//此处类型有些特殊，箭塔就也算
        }

        /// <summary>
        /// Must run after construction and before Attack, the AI calls or the property getters,
        /// which use m_property, m_attackRule and m_ai without null checks. The property is handed
        /// to the base class before the config is loaded into it.
        /// </summary>
        public void Init(CSTeam team, string sBuildingName, int uState = 0, bool bCreateWall = false)
        {
            m_property = new CSBuildingProperty(this, sBuildingName);
            SetAttackerProperty(m_property);
            bg = team;
            m_sBuildingName = sBuildingName;
            CSBuildingCfg buildingCfg = CSBuildingCfg.GetData(sBuildingName);
            m_property.Init(buildingCfg);
            m_attackRule = CSAttackRuleFactory.CreateAttackRule(buildingCfg.f_sAttackRule, this);
            m_sImpacts = buildingCfg.f_sAttackImpacts;
            m_implactManager = new GameLogic.ConcretEntity.Character.AttackImpact.CSAttackImpactManager();
            m_uEntityId = CSEntityMgr.CreateEntityId();
            GameObject hpBarPos = m_building.f_goTitle;
            // The bar flag is true only when uState is 1; states 0 and 2 both pass false.
            CSDll2Unity.CreateHpBar(m_uEntityId, hpBarPos.transform.position, uState == 1 ? true : false);
            m_dicButtle = CSSoldierInitBullectCfg.GetData(sBuildingName);
            m_sAIType = "建筑";
            m_sSoliderType = "地面";
            m_sAttackSolidersType = "地面";
            bf = bg.f_bIsPlayer;
            // Stores the state argument so Reset and f_uState both see it.
            m_uState = uState;
            // The view is reset with the stored state before the AI is created and started.
            m_building.Reset(sBuildingName, m_uState);
            m_ai = CSAIFactory.CreateAI(this);
            m_ai.StartAI();
        }

        public void Attack()
        {
            m_attackRule.DoAttack();
        }

        /// <summary>
        /// Base cleanup (bullets, team removal, target) runs first; the AI is stopped only if Init
        /// created it.
        /// </summary>
        protected override void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true, bool bBattleShow = false, CSBaseAttacker attacker = null)//战斗建筑还需要销毁
        {
            base.OnDie(vecDir, vecPos, bPlayAction, bBattleShow, attacker);
            if (m_ai != null)
            {
                m_ai.StopAI();
            }
            m_building.DestroyBuilding(0.0f);

            DestroyHouseBtn();//销毁钻石加速按钮 恢复

            CSDll2Unity.DestroyHpBar(m_uEntityId);
            // Walls are read from the building after DestroyBuilding; null slots are skipped and
            // each remaining wall's bar is removed by that wall's own entity id.
            for (var i = 0; i < m_building.f_arrWall.Length; i++)
            {
                if (m_building.f_arrWall[i] != null)
                {
                    CSDll2Unity.DestroyHpBar(m_building.f_arrWall[i].f_uEntityId);
                }
            }
        }

        public void DestroyHouseBtn()
        {
            m_building.DestroyHouseBtn();
        }

        public void DoHouseSkill()
        {
            
        }

        /// <summary>
        /// Unlike OnDie there is no null check here, so Init must have run.
        /// </summary>
        public override void GameOverStopAI()
        {
            m_ai.StopAI();
        }

        public override void ReseumSoliderAI()//被钢铁侠打了还有这个功能
        {
            m_ai.StartAI();
        }

        public override void BindingBullet(GameObject gameObject, string tarBone)
        {
            m_building.BindingBullet(gameObject, tarBone);
        }

        /// <summary>
        /// Updates the bar registered under this entity id in Init.
        /// </summary>
        public void RefreshHP(float fCurHP, float fMaxHP)
        {
            CSDll2Unity.SetHpValue(m_uEntityId, fCurHP, fMaxHP, false, false);
        }

        /// <summary>
        /// Returns true at the first non-null slot; an empty array or all-null slots give false.
        /// </summary>
        public bool HaveWall()
        {
            bool bHaveWall = false;
            for (int i = 0; i < f_arrWall.Length; i++)
            {
                if (f_arrWall[i] != null)
                {
                    bHaveWall = true;
                    break;
                }
            }
            return bHaveWall;
        }

        public override float f_fHeight
        {
            get { return m_property.f_fHeight; }
        }

        public override float f_fRadius
        {
            get { return m_property.f_fRadius; }
        }

        public string f_sBuildingName
        {
            get { return m_sBuildingName; }
        }

        /// <summary>
        /// Buildings do not move: speed always reads 0 and assignments are ignored.
        /// </summary>
        public override float f_fMoveSpeed
        {
            get { return 0; }
            set { }
        }

        public CSWall[] f_arrWall
        {
            get { return m_building.f_arrWall; }
        }

        public int f_uState
        {
            get { return m_uState; }
        }

        public bool f_bCreateWall
        {
            get { return m_bCreateWall; }
        }
    }
}
