/*
 * Handles a click on the fight button. It opens the hero-selection screen in "PVC" mode, hides two
 * children of the main line window and stores the centered counsellor's name in
 * CSCounsellor._sFigthNikename. It then destroys the whole UI hierarchy this button sits in.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Item.Counsellor;
using GameLogic.Common;

namespace GameLogic.UI.Counsellor
{
    class SCR_FightCounsellorBtn : MonoBehaviour
    {
        public GameObject showFightPanel;
        public SCR_3DChange scr_3dchange;
        private GameObject goSelectHero;
        private SCR_SelectHeroMgr m_scrSelectHeroMgr;
        void Start()
        {
            UIEventListener.Get(gameObject).onClick = OnClickFightCounsellor;
        }
        void OnClickShowFightPanel(GameObject go)
        {
            showFightPanel.SetActive(true);
        }

        void OnClickFightCounsellor(GameObject go)
        {
          
            // The name is read before anything is destroyed; the centered card belongs to the
            // hierarchy removed at the end.
            string currentNameCardCenterInBooth=scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<SCR_CounsellorProperty>().SNikeName;
            //----------用于选择界面显示符师名字----------------
            if (goSelectHero == null)
            {
                goSelectHero = CSPrefabMgr.CreateGameObject("SelectHero");
            }
            // Parents the selection screen under the UIRoot-tagged object and resets its local
            // position and scale, so it appears at the origin at normal size.
            goSelectHero.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
            goSelectHero.transform.localPosition = Vector3.zero;
            goSelectHero.transform.localScale = Vector3.one;
            goSelectHero.SetActive(true);


            m_scrSelectHeroMgr = goSelectHero.GetComponent<SCR_SelectHeroMgr>();
            // Points the return button at the window tagged SelectLevelMgr, so going back leads
            // there.
            m_scrSelectHeroMgr._ReturnBtn.GetComponent<SCR_ReturnSelectLevelBtn>()._SelectLevelWnd = GameObject.FindGameObjectWithTag("SelectLevelMgr");
            // SelectType is set before Init, so Init sees the "PVC" mode.
            m_scrSelectHeroMgr.SelectType = "PVC";
            m_scrSelectHeroMgr.Init();
            // Children are hidden by position (2 and 4), so reordering MainlineWnd's children
            // changes what gets hidden.
            GameObject.FindGameObjectWithTag("MainlineWnd").transform.GetChild(2).gameObject.SetActive(false);
            GameObject.FindGameObjectWithTag("MainlineWnd").transform.GetChild(4).gameObject.SetActive(false);
            CSCounsellor._sFigthNikename = currentNameCardCenterInBooth;
            // Destroying the root also removes this component, so this stays the final step.
            Destroy(gameObject.transform.root.gameObject);
        }
    }
}
