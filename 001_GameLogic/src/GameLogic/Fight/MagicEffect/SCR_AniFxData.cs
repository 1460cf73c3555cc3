/*
 * Holds a CSAniFxData on a component and exposes one shared GameObject that survives scene loads.
 * The static getter creates a bare named object if none exists. Awake instead adopts the
 * component's own object and marks it DontDestroyOnLoad.
 */
using GameLogic.Config.AniKeyframe;
using UnityEngine;

namespace GameLogic.Fight.MagicEffect
{
    internal class SCR_AniFxData : MonoBehaviour
    {
    private CSAniFxData m_aniFxData;
    private static GameObject m_AniFxDataObj;

        public CSAniFxData f_m_aniFxData
        {
            get
            {
                return this.m_aniFxData;
            }
            set
            {
                this.m_aniFxData = value;
            }
        }

        public static GameObject f_objAniFxData
        {
            get
            {
                // Unity's overloaded == also treats a destroyed object as null, so a new object is
                // made after destruction.
                if ((UnityEngine.Object)SCR_AniFxData.m_AniFxDataObj == (UnityEngine.Object)null)
                {
                    SCR_AniFxData.m_AniFxDataObj = new GameObject();
                    SCR_AniFxData.m_AniFxDataObj.name = "_AniFxDataObj";
                }
                return SCR_AniFxData.m_AniFxDataObj;
            }
        }

        private void Awake()
        {
            // Replaces any object the getter created earlier.
            SCR_AniFxData.m_AniFxDataObj = ((Component)this.transform).gameObject;
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)((Component)this.transform).gameObject);
        }
    }
}
