/*
 * An activity entry button that opens the activities panel for its activity name. While one of
 * three entry guides runs, Start disables every button whose name lacks that guide's keyword. A
 * click during such a guide removes the guide mark and outlines the panel's easiest button. The
 * chosen name is kept in a static field shared with SCR_ActivitiesPanel, which clears it on close
 * or level choice. ShowActivityBtn reads that name, sends it through CSGac2GasShellCall and builds
 * the panel inactive.
 */
using UnityEngine;

using GameLogic.Rpc;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic;
using GameLogic.UI.Activities;

namespace GameLogic.UI.Activies
{
    class SCR_ActivityBtn : MonoBehaviour
    {
        /// <summary>
        /// Matched by substring, not equality, against the guide keywords here and, through the
        /// panel's field type, in SCR_ActivitiesPanel.
        /// </summary>
        public string _sActivityName = "";

        private float m_fWidth;
        private float m_fHeight;
        private Vector3 createPos;
        /// <summary>
        /// Activity whose panel was last opened, shared by every button; an empty string means
        /// none.
        /// </summary>
        static string ms_sActivityName = "";

        void Awake()
        {
            // Sprite size is cached for the wire frame drawn later by CreateWireFrame.
            m_fWidth = GetComponent<UISprite>().width;
            m_fHeight = GetComponent<UISprite>().height;
        }

        void Start()
        {
            UIEventListener.Get(gameObject).onClick += OnClickActivityBtn;

            // During one of the three entry guides, every button whose name lacks that guide's
            // keyword is made unclickable by disabling both its UIButton and its collider.
            switch (SCR_GuideMgr.m_sCurGuide)
            {
                case "进入限时杀敌":
                    {
                        if (!_sActivityName.Contains("threeMinutes"))
                        {
                            gameObject.GetComponent<UIButton>().enabled = false;
                            gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    break;
                case "进入打金山":
                    {
                        if (!_sActivityName.Contains("FightGoldHill"))
                        {
                            gameObject.GetComponent<UIButton>().enabled = false;
                            gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    break;
                case "进入BOSS战":
                    {
                        if (!_sActivityName.Contains("NewGamingType"))
                        {
                            gameObject.GetComponent<UIButton>().enabled = false;
                            gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public void SetClickBtn()
        {
            // A click made from code. In guide state it is refused while the button's activity has
            // an unfinished prerequisite guide; && binds tighter than ||, so each name is paired
            // with its own guide entry.
            if (SCR_GuideMgr.m_bGuideState)
            {
                if (_sActivityName.Contains("threeMinutes") && !Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入限时杀敌"].f_sPreGuideName) 
                    || _sActivityName.Contains("FightGoldHill") && !Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入打金山"].f_sPreGuideName)
                    || _sActivityName.Contains("NewGamingType") && !Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入BOSS战"].f_sPreGuideName))
                {
                    return;
                }
            }

            OnClickActivityBtn();
        }

        /// <summary>
        /// go defaults to null so that SetClickBtn can call this directly.
        /// </summary>
        void OnClickActivityBtn(GameObject go = null)
        {
            ms_sActivityName = _sActivityName;
            
            ShowActivityBtn();

            // In an entry guide, the guide mark is removed and the easiest button on
            // SCR_ActivitiesPanel._instance is outlined.
            switch (SCR_GuideMgr.m_sCurGuide)
            {
                case "进入限时杀敌":
                case "进入打金山":
                case "进入BOSS战":
                    {
                        SCR_GuideMgr.DestroyGuideMark();
                        SCR_ActivitiesPanel._instance.CreateSimpleBtnWireFrame();
                    }
                    break;
            }
        }

        public static void ShowActivityBtn()
        {
            // An empty name means no activity was chosen, so no request is sent and no panel is
            // built.
            if (ms_sActivityName == "")
                return;

            //限时杀敌向Gas请求次数排行信息
            CSGac2GasShellCall.SetShowActivityBtn(ms_sActivityName);

            // The panel is created inactive under the main-line root with unit scale and zero
            // local position; SCR_ActivitiesPanel.SetActivityBtnState is the shown call that
            // activates it.
            GameObject _ActiviesBtn = CSPrefabMgr.CreateGameObject("ActiviesPanel");
            _ActiviesBtn.SetActive(false);
            _ActiviesBtn.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
            _ActiviesBtn.transform.localScale = Vector3.one;
            _ActiviesBtn.transform.localPosition = Vector3.zero;

            SCR_ActivitiesPanel timeEnemy = _ActiviesBtn.GetComponent<SCR_ActivitiesPanel>();
            timeEnemy._sFieldType = ms_sActivityName;
            timeEnemy._uCount = 1;
            timeEnemy._LimitCountLabel.text = 1.ToString();
            

        }

        public static string f_sActivityName
        {
            get { return ms_sActivityName; }
            set { ms_sActivityName = value; }
        }

        public void CreateActivityBtnWireFrame()
        {
            // Invoke calls CreateWireFrame by name after 0.2 seconds.
            Invoke("CreateWireFrame",0.2f);
        }
        private void CreateWireFrame()
        {
            createPos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(transform.position);
            CSWireFrame.CreateWireFrame(createPos, m_fWidth, m_fHeight, CSWireFrame.TipPos.Left, "进入即使杀敌", false, true, true, false);
        }
    }
}
