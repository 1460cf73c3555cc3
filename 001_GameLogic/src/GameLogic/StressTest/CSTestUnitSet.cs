/*
 * Keeps a shared map from connection ID to that connection's ordered unit set. AddTestUnit links
 * each new unit to the one added before it, and TestCoroutine starts the first. GetTestUnit finds
 * a unit by type name so that reply handlers can call back into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameEngine.Tick;
using UnityEngine;

namespace GameLogic.StressTest
{
    public class CSTestUnitSetMgr
    {
        static CSTestUnitSetMgr ms_Inst;

        /// <summary>
        /// Each key is a connection ID, the same value the set stamps on its units.
        /// </summary>
        Dictionary<ushort, CSTestUnitSet> m_dicTestUnitSet;

        CSTestUnitSetMgr()
        {
            m_dicTestUnitSet = new Dictionary<ushort, CSTestUnitSet>();
        }

        public static CSTestUnitSetMgr f_Inst
        {
            get
            {
                if (null == ms_Inst)
                {
                    ms_Inst = new CSTestUnitSetMgr();
                }

                return ms_Inst;
            }
        }

        public Dictionary<ushort, CSTestUnitSet> f_dicTestUnitSet
        {
            get
            {
                return m_dicTestUnitSet;
            }
            set
            {
                m_dicTestUnitSet = value;
            }
        }
    }

    public class CSTestUnitSet
    {
        /// <summary>
        /// The key is the type name of the generic argument used when the unit was added.
        /// </summary>
        Dictionary<string, CSBaseTestUnit> m_dicTestUnit;

        string m_firstTestUnitName;
        string m_preTestUnitName;
        UInt16 m_eConnID;

        public CSTestUnitSet(ushort eConnID)
        {
            m_eConnID = eConnID;
            m_dicTestUnit = new Dictionary<string, CSBaseTestUnit>();
        }

        public void AddTestUnit<Unit>(
            CSBaseTestUnit curTestUnit)
        {
            // Stamps the set's connection ID on every unit, so its requests go out on that
            // connection.
            curTestUnit.f_eConnID = m_eConnID;

            //预存前置单元
            if (m_dicTestUnit.Count > 0)
            {
                // Links the previously added unit to this one, building the chain that End
                // follows.
                CSBaseTestUnit preTestUnit = m_dicTestUnit[m_preTestUnitName];
                preTestUnit.f_NextUnit = curTestUnit;
            }

            //保存本单元
            string curUnitName = typeof(Unit).ToString();
            // The key comes from the type argument, not the unit's runtime type. Adding the same
            // type twice replaces the stored unit, though the old unit still links to the new one.
            m_preTestUnitName = curUnitName;

            //保存首单元
            if (0 == m_dicTestUnit.Count)
            {
                m_firstTestUnitName = curUnitName;
            }
            
            //添加本单元到集合
            m_dicTestUnit[curUnitName] = curTestUnit;
        }

        public IEnumerator TestCoroutine()
        {
            if (m_dicTestUnit.Count > 0)
            {
                CSBaseTestUnit beginUnit = m_dicTestUnit[m_firstTestUnitName];
                // The first unit starts right away on the coroutine's first step. The zero-second
                // wait only ends the coroutine.
                beginUnit.Start();
            }
            yield return new WaitForSeconds(0f);
        }

        public Unit GetTestUnit<Unit>()
            where Unit : CSBaseTestUnit
        {
            string keyUnit = typeof(Unit).ToString();
            CSBaseTestUnit testUnit =  m_dicTestUnit[keyUnit];
            // The cast gives null if the stored unit is not of the requested type, and a missing
            // key throws in the lookup above.
            return testUnit as Unit;
        }
    }
}
