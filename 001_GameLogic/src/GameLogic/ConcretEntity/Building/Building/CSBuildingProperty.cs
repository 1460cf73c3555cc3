/*
 * Holds a building's combat stats. The constructor reads HP, height and radius from the building
 * config by name and shows full HP on the building. Init can later reload HP and attack stats from
 * a config object. Each damage pass ends by pushing current and max HP back to the building.
 */
using UnityEngine;
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.UI;
using GameLogic.Fight.Sufferer;
using Pathfinding;
using GameLogic.Scene.BattleScene;
using GameLogic.ConcretEntity.Building.Wall;

namespace GameLogic.ConcretEntity.Building.Building
{
    class CSBuildingProperty : CSBaseAttackerProperty
    {
        private CSBuilding m_building;
        private float m_fHeight;
        private float m_fRadius;

        public CSBuildingProperty(CSBuilding building, string sBulidName)
            : base(building)
        {
            m_building = building;
            CSBuildingCfg data = CSBuildingCfg.GetData(sBulidName);
            m_fMaxHP = data.f_fHP;
            m_fCurHP = m_fMaxHP;
            m_fHeight = data.f_fHeight;
            m_fRadius = data.f_fRadius;
            m_building.RefreshHP(m_fCurHP, m_fMaxHP);
        }

        /// <summary>
        /// Resets HP to full and overwrites the attack stats; height and radius keep the values the
        /// constructor read.
        /// </summary>
        public void Init(CSBuildingCfg cfg)
        {
            m_fMaxHP = cfg.f_fHP;
            m_fCurHP = m_fMaxHP;
            m_uAttackCD = cfg.f_uAttackCD;
            m_fATK = cfg.f_fATK;
            m_uViewRange = cfg.f_uViewRange;
            m_fAttackRange = cfg.f_fAttackRange;
        }

        protected override void OnDamageEnd()
        {
            m_building.RefreshHP(m_fCurHP, m_fMaxHP);
        }

        /// <summary>
        /// Raw cooldown in milliseconds; unlike the base attackCD, it is not divided by the
        /// attack-speed scale.
        /// </summary>
        public int f_uAttackCD
        {
            set { m_uAttackCD = value; }
            get { return m_uAttackCD; }
        }

        public float f_fHeight
        {
            get { return m_fHeight; }
        }

        public float f_fRadius
        {
            get { return m_fRadius; }
        }
    }
}
