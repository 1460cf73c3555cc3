/*
 * Caches one starting size per role name and effect name, so that the first size passed in for a
 * pair is the size every later call returns.
 */
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Achievement;
using GameLogic.Config;
using GameLogic;
using GameLogic.Rpc;

namespace GameLogic.InitData
{
    class CSSqlEffectInitData
    {

        public static Dictionary<string, Dictionary<string, float>> m_StartSizeData = new Dictionary<string, Dictionary<string, float>>();

        public static float GetInitSize(string sRoleName, string sEffectName, float num)
        {
            if (!m_StartSizeData.ContainsKey(sRoleName))
            {
                Dictionary<string, float> temp = new Dictionary<string, float>();
                m_StartSizeData[sRoleName] = temp;
            }

            // Only the first num for a role and effect pair is stored, and later calls ignore num;
            // calls with 2.0 and then 3.5 both return 2.0.
            if (!m_StartSizeData[sRoleName].ContainsKey(sEffectName))
            {
                m_StartSizeData[sRoleName][sEffectName] = num;
            }

            return m_StartSizeData[sRoleName][sEffectName];
        }
    }
}
