/*
 * Lazily created singleton that instantiates the "CommonBaseItem" prefab under a parent at zero
 * offset with uniform scale, and passes item setup on to its SCR_CommonBaseItem.
 */
using UnityEngine;

namespace GameLogic.Common.Icon
{
    class CSCommonBaseItem
    {
        private static CSCommonBaseItem ms_instance;

        /// <summary>
        /// Depth gears (BaseItemDepthCfg 档位) of the windows an icon sits in: 1 for bag-level
        /// windows, 2 for function windows drawn above them.
        /// </summary>
        public enum Types
        {
            Bag = 1,
            Func = 2,
        }

        public GameObject CreateCommonBaseItem(Transform parent, float fScale)
        {
            GameObject go = CSPrefabMgr.CreateGameObject("CommonBaseItem");
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * fScale;

            return go;
        }

        /// <summary>
        /// uDepthGears defaults to 1, the value of Types.Bag; pass (int)Types.Func for 2. Both
        /// alphas default to fully opaque.
        /// </summary>
        public void InitCommonBaseItem(GameObject itemObj, string sItemName, bool bIsNeedShowTips = false, bool bIsColorIcon = true, float fQualityAlpha = 1.0f, float fItemAlpha = 1.0f, int uDepthGears = 1)
        {
            SCR_CommonBaseItem scrCommonBaseItem = itemObj.GetComponent<SCR_CommonBaseItem>();            
            scrCommonBaseItem.Init(sItemName, bIsNeedShowTips, bIsColorIcon, fQualityAlpha, fItemAlpha, uDepthGears);
        }

        public static CSCommonBaseItem f_instance
        {
            get
            {
                if (ms_instance == null) {
                    ms_instance = new CSCommonBaseItem();
                }
                return ms_instance;
            }
        }
    }
}
