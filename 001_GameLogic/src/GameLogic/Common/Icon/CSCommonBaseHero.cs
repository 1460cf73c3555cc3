/*
 * Lazily created singleton that instantiates the "CommonBaseHero" prefab under a parent at zero
 * offset with uniform scale, and passes setup on to its SCR_CommonBaseHero.
 */
using UnityEngine;

namespace GameLogic.Common.Icon
{
    class CSCommonBaseHero
    {
        private static CSCommonBaseHero ms_instance;

        public GameObject CreateCommonBaseHero(Transform parent, float fScale)
        {
            GameObject go = CSPrefabMgr.CreateGameObject("CommonBaseHero");
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * fScale;

            return go;
        }

        /// <summary>
        /// heroObj must carry SCR_CommonBaseHero, as objects from CreateCommonBaseHero do;
        /// uDepthGears defaults to 1.
        /// </summary>
        public void InitCommonBaseHero(GameObject heroObj, string sQuality, string sIcon, int uDepthGears=1, bool bIsColorIcon = true)
        {
            SCR_CommonBaseHero scrCommonBaseHero = heroObj.GetComponent<SCR_CommonBaseHero>();
            scrCommonBaseHero.Init(sQuality, sIcon, uDepthGears, bIsColorIcon);
        }

        public static CSCommonBaseHero f_instance
        {
            get
            {
                if (ms_instance == null) {
                    ms_instance = new CSCommonBaseHero();
                }
                return ms_instance;
            }
        }
    }
}
