/*
 * Builds a fixed table that maps action-name strings to EActionState values and exposes it through
 * a static property. The table is filled once by the static constructor, so callers only read it
 * by key. A name can be turned into an enum value with a lookup or TryGetValue.
 */
using System.Collections.Generic;

namespace GameLogic.ConcretEntity.Character
{
    internal class CSActionState
    {
        static CSActionState()
        {
            // The static constructor runs before the first access to f_DataActionState, so every
            // lookup sees the full table.
            m_DataActionState = new Dictionary<string, EActionState>();

            // Keys use the default string comparer, which is ordinal and case-sensitive, so
            // "pushOver" matches but "pushover" does not. Assigning through the indexer means a
            // repeated key would overwrite the earlier entry instead of throwing.
            m_DataActionState["attack01"] = EActionState.eAS_Attack01;
            m_DataActionState["attack02"] = EActionState.eAS_Attack02;
            m_DataActionState["dead01"] = EActionState.eAS_Dead01;
            m_DataActionState["die01"] = EActionState.eAS_Die01;
            m_DataActionState["die02"] = EActionState.eAS_Die02;
            m_DataActionState["die03"] = EActionState.eAS_Die03;
            m_DataActionState["run01"] = EActionState.eAS_Run01;
            m_DataActionState["stand01"] = EActionState.eAS_Stand01;
            m_DataActionState["stand02"] = EActionState.eAS_Stand02;
            m_DataActionState["stand03"] = EActionState.eAS_Stand03;
            m_DataActionState["suffer01"] = EActionState.eAS_Suffer01;
            m_DataActionState["born"] = EActionState.eAS_Born;
            m_DataActionState["push"] = EActionState.eAS_Push;
            m_DataActionState["pushOver"] = EActionState.eAS_PushOver;
            m_DataActionState["close"] = EActionState.eAS_close;
            m_DataActionState["open"] = EActionState.eAS_open;
            m_DataActionState["rush"] = EActionState.eAS_Rush;
            m_DataActionState["birth"] = EActionState.eAS_Birth;
            m_DataActionState["dig"] = EActionState.eAS_Dig;
            m_DataActionState["down"] = EActionState.eAS_Down;
            m_DataActionState["up"] = EActionState.eAS_Up;
            m_DataActionState["underground"] = EActionState.eAS_UnderGround;
            m_DataActionState["skill01"] = EActionState.eAS_Skill01;
            m_DataActionState["skill02"] = EActionState.eAS_Skill02;
            m_DataActionState["skill03"] = EActionState.eAS_Skill03;
            m_DataActionState["celebrate"] = EActionState.eAs_Celebrate;
            m_DataActionState["jump"] = EActionState.eAS_Jump;
            m_DataActionState["change01"] = EActionState.eAS_Change01;
            m_DataActionState["change02"] = EActionState.eAS_Change02;
            m_DataActionState["out"] = EActionState.eAS_Out;
            m_DataActionState["back"] = EActionState.eAS_Back;
            m_DataActionState["over"] = EActionState.eAS_Over;
            m_DataActionState["start"] = EActionState.eAS_Start;

        }

        /// <summary>
        /// Returns the same dictionary instance rather than a copy, so any entry a caller adds or
        /// changes is seen by every other user.
        /// </summary>
        public static Dictionary<string, EActionState> f_DataActionState
        {
            get { return m_DataActionState; }
        }
        static Dictionary<string, EActionState> m_DataActionState;

    }
}
