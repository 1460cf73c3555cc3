/*
 * A difficulty-selection panel for one activity type. Start fills its portrait, title and
 * description from CSActivitiesInfoPanelCfg, and all six level buttons lead to one handler. That
 * handler builds a sub-field name from the type and the clicked button's name and checks that the
 * sub-field is open. It then either asks the server for the activity count or opens the hero
 * selection window. Finally it clears the shared activity name, finishes any running entry guide
 * and destroys the panel. SetActivityBtnState enables the first N buttons and shows the panel.
 */
using UnityEngine;
using System;

using ProtoBuf;

using GameLogic;
using GameLogic.Rpc;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.UI.Activies;

namespace GameLogic.UI.Activities
{   
    public class SCR_ActivitiesPanel : MonoBehaviour 
    {
        /// <summary>
        /// Latest panel, set in Awake; SCR_ActivityBtn uses it to outline the easiest button.
        /// </summary>
        public static SCR_ActivitiesPanel _instance;
        
        public string _sFieldType;
        public int _uCount;
        
        /// <summary>
        /// Shared by all panels. When true, the three timed and boss activity types ask the server
        /// for their count while other types go straight to hero selection; when false, every type
        /// goes straight there.
        /// </summary>
        public static bool m_bCheckActivityNum = true;

        public GameObject _VeryEasyBtn;
        public GameObject _EasyBtn;
        public GameObject _NormalBtn;
        public GameObject _HardBtn;
        public GameObject _VeryHardBtn;
        public GameObject _VeteranBtn;
        public GameObject _CloseBtn;
        public UISprite _hemiProfile;
        public UISprite _titleName;
        public UILabel _gamingInfoLabel;
        public UILabel _limitTimesLabel;
        public UILabel _LimitCountLabel;

        void Awake()
        {
            _instance = this;

            
            // All six level buttons share one handler, which tells them apart by the last
            // character of their object names.
            UIEventListener.Get(_VeryEasyBtn).onClick = SelectGameLevelBtn;
            UIEventListener.Get(_EasyBtn).onClick = SelectGameLevelBtn;
            UIEventListener.Get(_NormalBtn).onClick = SelectGameLevelBtn;
            UIEventListener.Get(_HardBtn).onClick = SelectGameLevelBtn;
            UIEventListener.Get(_VeryHardBtn).onClick = SelectGameLevelBtn;
            UIEventListener.Get(_VeteranBtn).onClick = SelectGameLevelBtn;
            UIEventListener.Get(_CloseBtn).onClick = ClosePanel;
        }
        void Start()
        {
            // With no config entry for this field type, the portrait, title and text keep their
            // prefab values.
            CSActivitiesInfoPanelCfg data = CSActivitiesInfoPanelCfg.GetData(_sFieldType);

            if (data == null)
            {                
                return;
            }

            _hemiProfile.spriteName = data.SHemiProfile;
            _titleName.spriteName = data.STitleName;
            // #n in the config text marks a line break.
            _gamingInfoLabel.text = data.SDetailInfo.Replace("#n", "\n");
        }

        void ClosePanel(GameObject go)
        {

            // Clears the shared name so that ShowActivityBtn does nothing until a button sets a
            // name again.
            SCR_ActivityBtn.f_sActivityName = "";
            Destroy(gameObject);
            return;
        }

        void SelectGameLevelBtn(GameObject go)
        {
            // The sub-field is the field type plus the last character of the button's name; for
            // example, FightGoldHill with a button named Btn2 gives FightGoldHill2. An empty
            // button name would make Substring throw.
            string sSubField = _sFieldType + go.name.Substring(go.name.Length - 1, 1);
            // For a sub-field that is not open, the panel stays open and nothing is sent.
            if (GameLogic.Guide.CSActionOpen.IsOpenField(sSubField, true) == false)
            {
                return;
            }

            if (m_bCheckActivityNum)
            {
                if (_sFieldType.Contains("NewGamingType")
                    || _sFieldType.Contains("threeMinutes")
                    || _sFieldType.Contains("FightGoldHill"))
                {
                    //限时杀敌请求次数排行信息
                    CSGac2GasShellCall.GetActivityCount(sSubField);
                }
                else
                {
                    SCR_MainLineWndMgr.f_instance.CreateActivitiesSelectHero(sSubField); //选人界面
                }
            }
            else
            {
                SCR_MainLineWndMgr.f_instance.CreateActivitiesSelectHero(sSubField); //选人界面
            }

            // Once a request or window has been started: clear the shared name, finish any running
            // entry guide and close this panel.
            SCR_ActivityBtn.f_sActivityName = "";
            Guide();        //判断是否触发了引导
            Destroy(gameObject);
        }

        //判断是否触发了引导
        void Guide()
        {
            // For the three entry guides, sets SCR_ActivitiesMgr.isOnclickDengta to false, removes
            // the guide mark and calls CanFinishGuide, then FinishedGuide.
            switch (SCR_GuideMgr.m_sCurGuide)
            {
                case "进入限时杀敌":
                case "进入打金山":
                case "进入BOSS战":
                    {
                        SCR_ActivitiesMgr.isOnclickDengta = false;
                        SCR_GuideMgr.DestroyGuideMark();
                        SCR_GuideMgr.CanFinishGuide();  //开锁面板
                        SCR_GuideMgr.FinishedGuide();  //开锁面板
                    }
                    break;
            }
        }

        public void CreateSimpleBtnWireFrame()
        {
            // Outlines the easiest button in the main-line root's local space, sized to its
            // sprite.
            Vector3 pos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(_VeryEasyBtn.transform.position);
            UISprite wid = _VeryEasyBtn.GetComponent<UISprite>();
            CSWireFrame.CreateWireFrame(pos, wid.width, wid.height, CSWireFrame.TipPos.Left, "选择简单难度", false, true, true, false);
        }

        /// <summary>
        /// 设置活动按钮的可触摸状态
        /// </summary>
        /// <param name="uShowButtonNum">可以触摸的章节数量</param>
        public void SetActivityBtnState(int uShowButtonNum)
        {
            // All six buttons are disabled first, then the first uShowButtonNum in difficulty
            // order are enabled. A value of 3 enables the three easiest, zero or less leaves all
            // disabled, and values past 6 enable no more.
            _VeryEasyBtn.GetComponent<UIButton>().isEnabled = false;
            _EasyBtn.GetComponent<UIButton>().isEnabled = false;
            _NormalBtn.GetComponent<UIButton>().isEnabled = false;
            _HardBtn.GetComponent<UIButton>().isEnabled = false;
            _VeryHardBtn.GetComponent<UIButton>().isEnabled = false;
            _VeteranBtn.GetComponent<UIButton>().isEnabled = false;
            for (int i = 1; i <= uShowButtonNum; i++)
            {

                if (i == 1)
                {
                    _VeryEasyBtn.GetComponent<UIButton>().isEnabled = true;
                }
                else if (i == 2)
                {
                    _EasyBtn.GetComponent<UIButton>().isEnabled = true;
                }
                else if (i == 3)
                {
                    _NormalBtn.GetComponent<UIButton>().isEnabled = true;
                }
                else if (i == 4)
                {
                    _HardBtn.GetComponent<UIButton>().isEnabled = true;

                }
                else if (i == 5)
                {
                    _VeryHardBtn.GetComponent<UIButton>().isEnabled = true;

                }
                else if (i == 6)
                {
                    _VeteranBtn.GetComponent<UIButton>().isEnabled = true;
                }
            }
            // Shows the panel, which ShowActivityBtn creates inactive.
            gameObject.SetActive(true);
        }
    }
}
