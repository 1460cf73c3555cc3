using UnityEngine;
using GameLogic.Config;

/// <summary>
/// 在每个符师牌上挂载 此脚本，记录 当前牌 对应的符师 昵称
/// </summary>
namespace GameLogic.UI.Counsellor
{
    /// <summary>
    /// Holds the counsellor name for its card; the carousel scripts compare these names to detect a
    /// card change.
    /// </summary>
    class SCR_CounsellorProperty : MonoBehaviour
    {
        string m_sNikeName;

        public string SNikeName
        {
            get { return m_sNikeName; }
            set { m_sNikeName = value; }
        }
    }
}
