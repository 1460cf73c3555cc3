/*
 * Controls the PVP entry flow in the main line scene: a click asks the game DLL to enter PVP, and
 * the DLL answers through CanEnterPVPEvent with placement, score and leaderboard data. CanEnterPVP
 * builds the PVP3DUI once and shows either the ranked panel or the placement panel.
 * CreatePVPSelectHero opens hero selection, StartPVPCheck validates the lineup, and ClickOK
 * creates a check panel and asks the DLL for an opponent. InvokeCheck enters battle only while
 * that panel still exists, and the static m_bOpenPVPPanel lets a new instance's Start reopen PVP.
 */
using UnityEngine;

using GameLogic.InitData;
using GameLogic.Common;
using GameLogic.Scene;
using GameLogic.UI.MainlineScene.PVP;

using GameLogic.Framework;
using GameLogic.Config;

public class SCR_PVPBtn : MonoBehaviour {

    //  单例
    public static SCR_PVPBtn ms_Instance;

    /// <summary>
    /// Static so it outlives this object; it is set when hero selection opens and cleared by the
    /// next Start or by ResetMainPanel.
    /// </summary>
    private static bool m_bOpenPVPPanel = false;

    public SCR_PVP3DUIMgr _pvp3dUIMgr;
    //  Counsellor
    public SCR_SelectCounsellorMgr _SelectCounsellorMgr;
    //  玩家信息
    public GameObject _goPlayerInfo;
    //  按钮拉出系列
    public GameObject _BtnMenu;
    //  检测PVPpanel
    public GameObject _PVPCheckPanel;

    public GameObject _PVPPanelBg;

    private SCR_SelectHeroMgr m_scrSelectHeroMgr;
   
    private GameObject _goPVPPanel;
    private GameObject goSelectHero;

    //  pvp定级局
    private int m_uPVPGuideNum = -1;

    //  定级赛次数
    private int uBattleNum = 0;
    //  PVP座位
    public int m_uPVPPos;
    public int m_uPVPScore;
    public int m_uPVPLevel;

    public string _sLevel;
    public string _sName;
    public string _sScore;

	void Start ()
    {
        ms_Instance = this;
        // Subscribed here and removed in OnDestroy, so only a live instance receives the DLL's
        // answer.
        SCR_Dll2Unity.CanEnterPVPEvent += CanEnterPVP;
        if (m_bOpenPVPPanel)
        {
            I_Unity2Dll.EnterPVP();
            _BtnMenu.SetActive(false);
            m_bOpenPVPPanel = false;
        }

        //  检测定级赛次数
        uBattleNum = (int)I_Unity2Dll.GetPVPValue("定级赛场数");
	}

    void CanEnterPVP(int uPVPGuideNum,int uPVPScore, int uPVPLevel, int uPVPPos, string sLevel, string sName,string sScore,int uPVPCount,int uPVPDiffTime)
    {
        m_uPVPGuideNum = uPVPGuideNum;
        m_uPVPScore = uPVPScore;
        m_uPVPLevel = uPVPLevel;
        m_uPVPPos = uPVPPos;

        _sLevel = sLevel;
        _sName = sName;
        _sScore = sScore;

        //  创建游戏物体
        GameObject go;
        // The PVP3DUI object is created only on the first answer and reused after that; its
        // panel's SCR_PVPMgr gets a back-reference to this button.
        if(_goPVPPanel == null)
        {
            go = I_Unity2Dll.CreateGameObject("PVP3DUI");
            _pvp3dUIMgr = go.GetComponent<SCR_PVP3DUIMgr>();
            _pvp3dUIMgr._goPVPPanel.GetComponent<SCR_PVPMgr>()._scrPVPBtn = this;
            _goPVPPanel = _pvp3dUIMgr._goPVPPanel; 
        }

        SCR_PVPMgr scrPVP = _goPVPPanel.GetComponent<SCR_PVPMgr>();
        // Equal counts show the ranked panel with score, level, seat, match count and time; any
        // other count shows the placement panel.
        if(m_uPVPGuideNum == uBattleNum)
        {
            scrPVP.SetPVPPanel(uPVPScore,uPVPLevel,uPVPPos,uPVPCount,uPVPDiffTime);
        }
        else
        {
            scrPVP.SetGuidePVPPanel();
        }


        _goPVPPanel.SetActive(true);

        _PVPPanelBg.SetActive(true);

        CSSceneMgr.ShowMainCity(false);
    }
    //  掉线
    public void PVPDisconnection()
    {
        if (_PVPCheckPanel != null && _PVPCheckPanel != null)
        {
            Destroy(_PVPCheckPanel);
        }
    }

    void CreateSelectHero(GameObject go)
    {
        CreatePVPSelectHero();
    }
    //  选上阵
    public void CreatePVPSelectHero()
    {
        m_bOpenPVPPanel = true;
        if (_goPVPPanel != null)
        {
            _goPVPPanel.SetActive(false);
        }

        if (goSelectHero == null)
        {
            goSelectHero = I_Unity2Dll.CreateGameObject("SelectHero");
        }

        goSelectHero.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        goSelectHero.transform.localPosition = Vector3.zero;
        goSelectHero.transform.localScale = Vector3.one;

        goSelectHero.SetActive(true);

        m_scrSelectHeroMgr = goSelectHero.GetComponent<SCR_SelectHeroMgr>();
        m_scrSelectHeroMgr._ReturnBtn.GetComponent<SCR_ReturnSelectLevelBtn>()._SelectLevelWnd = GameObject.FindGameObjectWithTag("SelectLevelMgr"); ;
        m_scrSelectHeroMgr._ReturnBtn.GetComponent<SCR_ReturnSelectLevelBtn>()._scrPVPBtn = this;
        m_scrSelectHeroMgr.SelectType = "PVP";
        m_scrSelectHeroMgr.m_bIsPVP = true;
        m_scrSelectHeroMgr._scrPVPBtn = this;

        // With 5 placement matches and a guide count of 2, the selection screen gets 3, and when
        // the counts match it gets 0. If no answer has arrived, -1 + 1 also gives 0.
        if (m_uPVPGuideNum == uBattleNum)
        {
            m_scrSelectHeroMgr.m_uGuidePVPNum = 0;
        }
        else
        {
            m_scrSelectHeroMgr.m_uGuidePVPNum = m_uPVPGuideNum + 1;
        }

        m_uPVPGuideNum = -1;

        _goPlayerInfo.SetActive(false);
        _BtnMenu.SetActive(false);

        m_scrSelectHeroMgr.Init();
    }

    public void StartPVPCheck(bool bCheck = true)
    {
        // Requires CreatePVPSelectHero to have run first, since m_scrSelectHeroMgr is set there;
        // the loop only checks whether any slot holds a hero.
        GameObject[] goChosenArr = m_scrSelectHeroMgr.f_chosenArr;
        bool bHasHero = false;
        for (int i = (goChosenArr.Length - 1); i >= 0; i--)
        {
            if (goChosenArr[i] != null)
            {
                bHasHero = true;
                break;
            }
        }
        // An empty lineup shows a prompt window under the UI root with static text 10009 and
        // starts no check.
        if (!bHasHero)
        {
            GameObject UIRootGO = GameObject.FindGameObjectWithTag("UIRoot");
            GameObject go = I_Unity2Dll.CreateGameObject("PromptWnd");
            go.transform.parent = UIRootGO.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
            foreach (Transform t in go.transform)
            {
                if (t.name == "content")
                {
                    t.GetComponent<UILabel>().text = GameLogic.Config.ExposeToUnity.I_StaticTextCfg.GetStaticText(10009);
                }
            }
        }
        else
        {
            //  显示武将布阵不满4个是否要跳出
            if (bCheck && m_scrSelectHeroMgr._scrFightBtn.CheckCanMoreHero())
            {
                // Declining calls ClickNO, which does nothing, so the player stays on the
                // selection screen; passing bCheck as false skips this prompt.
                SCR_ConfirmWnd.CreateConfirmWnd("上阵人数不足，是否开始战斗？", ClickOK, ClickNO, true);
            }
            else
            {
                ClickOK();
            }   
        }
    }

    void ClickOK()
    {
        // The check panel is created once and reused, and its SCR_PVPCheckMgr gets this button
        // before the DLL is asked to look for an opponent.
        if (_PVPCheckPanel == null)
        {
            _PVPCheckPanel = CSPrefabMgr.CreateGameObject("PVPCheckPanel");
            _PVPCheckPanel.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
            _PVPCheckPanel.transform.localScale = Vector3.one;
            _PVPCheckPanel.transform.localPosition = Vector3.zero;
        }

        SCR_PVPCheckMgr scrPVPCheckPanel = _PVPCheckPanel.GetComponent<SCR_PVPCheckMgr>();
        scrPVPCheckPanel._scrPVPBtn = this;
        I_Unity2Dll.CheckPVPEnemy();
    }

    void ClickNO()
    {

    }
    //  复位
    public void ResetMainPanel()
    {
        _goPlayerInfo.SetActive(true);
        _BtnMenu.SetActive(true);
        I_Unity2Dll.EnterPVP();
        m_bOpenPVPPanel = false;
    }

    public void InvokeCheck()
    {
        // PVPDisconnection destroys the check panel, so a check that arrives after a disconnect
        // does not enter battle.
        if (_PVPCheckPanel == null)
        {
            return;
        }
        m_scrSelectHeroMgr._scrFightBtn.EnterBattleScene();
    }

	void Update ()
    {

    }

    void OnClick()
    {
        
        // While a guide is running, PVP stays locked until the entry step's prerequisite guide is
        // finished, and a floating label is shown instead.
        if (SCR_GuideMgr.m_bGuideState
            && (!I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入PVP"].f_sPreGuideName)))
        {
            CSShowWaveLabel.ShowWaveLabel("该功能暂时未开启", Vector3.zero, false, 1f, true);
        }
        else
        {
            I_Unity2Dll.EnterPVP();
            // Clears the guide marker only when the current guide step is the PVP entry step.
            if (SCR_GuideMgr.m_sCurGuide == "进入PVP")
            {
                SCR_GuideMgr.DestroyGuideMark();
            }
        }

    }

    void OnDestroy()
    {
        SCR_Dll2Unity.CanEnterPVPEvent -= this.CanEnterPVP;
    }

}
