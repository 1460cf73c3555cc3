/*
 * Toggles the level-select panel between the hero windows and the counsellor window, and builds
 * the counsellor list only the first time it is shown. Each list entry is a CounsellorSelect
 * prefab given the counsellor's sprite and nickname. The nickname goes into
 * SCR_CounsellorProperty, where the entry's own button script reads it.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Common;
using GameLogic.Item.Counsellor;
using GameLogic.UI.Counsellor;
using GameLogic.Config;

namespace GameLogic.UI.SelectLevelScene
{
    class SCR_SelectCounsellorBtn:MonoBehaviour
    {
        bool m_bIsShowCounsellorWind = false;
        bool m_bIsInitCounsellorList = false;

        public GameObject _unlockHeroWind;
        public GameObject _counsellorWind;
        public UIGrid _counsellorGrid;
        public GameObject _chooseHeroGrid;

        /// <summary>
        /// Receives the click message for this object; m_bIsShowCounsellorWind records which of the
        /// two views is showing.
        /// </summary>
        private void OnClick()
        {
            if(!m_bIsShowCounsellorWind)
            {
                _unlockHeroWind.SetActive(false);
                _chooseHeroGrid.SetActive(false);
                _counsellorWind.SetActive(true);
                m_bIsShowCounsellorWind = true;

                if (!m_bIsInitCounsellorList)
                {
                    InitOwneredCounsellorList();
                    m_bIsInitCounsellorList = true;
                }
            }
            else
            {
                m_bIsShowCounsellorWind = false;
                _unlockHeroWind.SetActive(true);
                _chooseHeroGrid.SetActive(true);
                _counsellorWind.SetActive(false);
            }
        }

        private void InitOwneredCounsellorList()
        {
            foreach(CSCounsellor counsellor in CSCounsellor.OwneredCounsellorList.Values)
            {
				// Only counsellors whose UFriendlyIndex equals 10 get an entry.
				if(counsellor.UFriendlyIndex == 10)
				{
					GameObject obj = CSPrefabMgr.CreateGameObject("CounsellorSelect");
					CSCardSpriteCfg spriteCfg = CSCardSpriteCfg.GetData(counsellor.SNikeName);
					obj.GetComponent<UISprite>().spriteName = spriteCfg.f_sSelectSprite;
					obj.GetComponent<SCR_CounsellorProperty>().SNikeName = counsellor.SNikeName;

					// Setting transform.parent keeps the world scale, so the local scale is reset
					// to 1 to match the grid.
					obj.transform.parent = _counsellorGrid.gameObject.transform;
					obj.transform.localScale = new Vector3(1, 1, 1);
				}
            }

            // Lays out all the new entries at once, after the loop has added them.
            _counsellorGrid.repositionNow = true;
            _counsellorGrid.Reposition();
        }

        
    }
}
