/*
 * Wraps a mine scene object as a battle entity. Position comes straight from the scene object.
 * Radius and height come from a property object that Init creates and fills from the building
 * config, using the mine's name. Init must run before f_fRadius or f_fHeight is read, because the
 * property object only exists after it.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Entity;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene.BattleScene;

namespace GameLogic.ConcretEntity.Building.Mine
{
    class CSMine : CSBaseEntity
    {
        private CSTeam m_team;
        private IMine m_mine;
        private CSMineProperty m_property;
        /// <summary>
        /// Starts empty and can be replaced wholesale through f_Gather.
        /// </summary>
        private List<CSCharacter> m_Gather = new List<CSCharacter>();

        public CSMine(IMine mine)
            : base(mine)
        {
            m_mine = mine;
        }

        public void Init(CSTeam team, string sMineName)
        {
            m_team = team;
            m_property = new CSMineProperty();
            m_property.Init(sMineName);
        }

        public List<CSCharacter> f_Gather
        {
            get { return m_Gather; }
            set { m_Gather = value; }
        }

        public override Vector3 f_position
        {
            get
            {
                return m_mine.f_position;
            }
            // Writes are ignored, so the position always follows the scene object.
            set { }
        }

        public override float f_fRadius
        {
            get
            {
                return m_property.f_fRadius;
            }
        }

        public float f_fHeight
        {
            get
            {
                return m_property.f_fHeight;
            }
        }
    }

    class CSMineProperty
    {
        private float m_fRadius;
        private float m_fHeight;
        public CSMineProperty()
        {

        }
        /// <summary>
        /// The name is looked up in the building config table, so mines read their size from the
        /// same table as buildings.
        /// </summary>
        public void Init(string sMineName)
        {
            CSBuildingCfg data = CSBuildingCfg.GetData(sMineName);
            m_fRadius = data.f_fRadius;
            m_fHeight = data.f_fHeight;
        }
        public float f_fRadius
        {
            get { return m_fRadius; }
        }
        public float f_fHeight
        {
            get { return m_fHeight; }
        }
    }
}
