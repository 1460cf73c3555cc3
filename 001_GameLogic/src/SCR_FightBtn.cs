/*
 * Starts a battle from the hero selection screen once the player presses the fight button. OnClick
 * applies the guide rules and picks the battle type, and EnterBattleScene joins the chosen heroes
 * and companions into comma-separated name lists and hands them over. It then checks the level and
 * its stamina cost, and CanMoreHeroWarm may ask the player to confirm before ClickOkBtn loads the
 * level and moves the guide on. SetCurLevel must run before a click, because the level name and
 * its stamina cost are read later. Guide callbacks are registered in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_FightBtn : MonoBehaviour
{
    public SCR_SelectHeroMgr    _scrSelectHeroMgr;
    public SCR_PVPBtn           _scrPVPBtn;
    public UILabel              m_labelMagic;
    /// <summary>
    /// Set only by SetCurLevel; it is read both for the stamina check and when the level scene is
    /// entered.
    /// </summary>
    private string              m_sCurLevelName;
    /// <summary>
    /// Rebuilt from empty on each EnterBattleScene call; ClickOkBtn may append the system hero
    /// before the level loads.
    /// </summary>
    private string              m_sFightHeroName;

    private string[]            m_sPrefabsName;
    private float               m_fWidth;
    private float               m_fHeight;
    /// <summary>
    /// Stamina cost of the current level, or 0 when the level has no cost entry.
    /// </summary>
    private int                 m_uNeedHPValue;

    void Awake()
    {
        // Registers DoBattle under each battle guide name; OnDestroy removes the same names, so
        // both loops must read the same list.
        for (int i = 0; i < SCR_GuideMgr.BattleGuideNameList.Count; i++)
        {
            SCR_GuideMgr.RegisterGuide(SCR_GuideMgr.BattleGuideNameList[i], DoBattle);
        }
    }

    void Start()
    {
        // Cached so that DoGuide can draw its frame 10 units wider and taller than the button.
        m_fWidth  = gameObject.GetComponent<UISprite>().width;
        m_fHeight = gameObject.GetComponent<UISprite>().height;
    }

    void DoGuide(string sGuideName)
    {
        CSWireFrame.CreateWireFrame(this.transform.localPosition, m_fWidth + 10.0f, m_fHeight + 10.0f, CSWireFrame.TipPos.Center, "", false, true, true, false);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }


    public void SetCurLevel(string sLevelName)
    {
        m_sCurLevelName = sLevelName;
        //从表里面根据当前的sLevelName
        if (GameLogic.Config.CSPlayerUseHPCfg.GetData(m_sCurLevelName) == null)
        {
            // A level without a cost entry costs nothing, and the stamina check in
            // EnterBattleScene also lets such a level through.
            m_uNeedHPValue = 0;
        }
        else
        {
            m_uNeedHPValue = GameLogic.Config.CSPlayerUseHPCfg.GetData(m_sCurLevelName).f_uWinNeedHPValue;
        }
        m_labelMagic.text = m_uNeedHPValue.ToString();

        // An empty result leaves m_sPrefabsName as it was.
        string strName = GameLogic.Framework.I_Unity2Dll.RetUnlockedSoldierName();
        if (strName.Length != 0)
            m_sPrefabsName = strName.Split(',');
    }

    void DoBattle(string sGuideName)
    {


    }

    /// <summary>
    /// 战斗按钮的回调函数
    /// </summary>
    void OnClick()
    {
		// Once the third soldier deployment step is done but hero control is not yet learned, an
		// empty PlayerHero object stops the battle and the player is prompted to deploy a hero
		// instead.
		if(I_Unity2Dll.CheckFinished("普通1_3士兵上阵")==true &&
		   I_Unity2Dll.CheckFinished("英雄控制指引")==false &&
           UnityEngine.GameObject.FindGameObjectWithTag("PlayerHero").transform.childCount == 0)
        {
			I_Unity2Dll.ShowCommunicationWnd("提示英雄上阵");
			return ;
        }

		//通知指引点击上阵战斗按钮
		switch(SCR_GuideMgr.m_sCurGuide)
		{
			// Pressing fight completes these deployment guide steps before the battle screen event
			// fires.
			case "普通1_1士兵上阵":
			case "普通1_2士兵上阵":
			case "普通1_3士兵上阵":
			case "限时杀敌士兵上阵":
				SCR_GuideMgr.CanFinishGuide();
				SCR_GuideMgr.FinishedGuide();
				break;
			default:
				break;
		}
		SCR_GuideMgr.TriggerEvent("战斗界面");

        // PVE, PVC and ACTIVITY enter at once. PVP enters at once only while the guided count is
        // above 0, and a count of -1 only logs an error. Any other case, such as a PVP count of 0,
        // goes through the PVP check.
        if (_scrSelectHeroMgr.SelectType == "PVE" || 
            _scrSelectHeroMgr.SelectType == "PVC" ||
            _scrSelectHeroMgr.SelectType == "ACTIVITY")
        {
            EnterBattleScene();
        }
        else
        {
            if (_scrSelectHeroMgr.SelectType == "PVP" && _scrSelectHeroMgr.m_uGuidePVPNum > 0)
            {
                EnterBattleScene();
            }
            else if (_scrSelectHeroMgr.SelectType == "PVP" && _scrSelectHeroMgr.m_uGuidePVPNum == -1)
            {
                Debug.LogError("竞技关卡赋值错误");
            }
            else
            {
                transform.parent.GetComponent<SCR_SelectHeroMgr>()._scrPVPBtn.StartPVPCheck(true);
            }
        }
    }

    public void EnterBattleScene()
    {
        I_Unity2Dll.PlaySound("点击界面正确响应");

		GameObject[] goArmsArr = _scrSelectHeroMgr.f_chosenArr;
		m_sFightHeroName = "";
        string strBuddyHeroName = "";

		bool canClickFightBtn = false;
		// Scans from the end only to learn whether any hero slot is filled at all.
		for(int i = goArmsArr.Length-1;i >= 0;i--)
		{
			if(goArmsArr[i] != null)
			{
				canClickFightBtn = true;
				break;
			}
		}
		if(canClickFightBtn)
		{
	        int Temp = 0;
			// Temp is the last filled slot. Each filled slot before it is added with a trailing
			// comma and Temp closes the list, so slots [A, null, B, null] give "A,B".
			for(int i = goArmsArr.Length-1;i >= 0;i--)
			{
				if(goArmsArr[i] != null)
				{
					Temp = i;
					break;
				}
			}

			for(int i = 0;i < Temp; i++)
			{
				if(goArmsArr[i] != null)
				{
					m_sFightHeroName += goArmsArr[i].GetComponent<SCR_ChosenHeroBtn>().f_sHeroName+",";
				}

			}
			m_sFightHeroName += goArmsArr[Temp].GetComponent<SCR_ChosenHeroBtn>().f_sHeroName;


	        int tempBuddy = -1;
            GameObject[] goBuddyArr = _scrSelectHeroMgr.f_arrBuddy;
	        for(int j = goBuddyArr.Length-1;j >= 0 ;--j)
	        {
	            if (goBuddyArr[j] != null)
	            {
	                tempBuddy = j;
	                break;
	            }
	        }
	        // tempBuddy is the last filled companion slot (-1: none), so the list gets no trailing comma.
	        if (tempBuddy != -1)
	        {
				for (int i = 0; i < tempBuddy; ++i)
				{
					if (goBuddyArr[i] != null)
	                {
						strBuddyHeroName = strBuddyHeroName + goBuddyArr[i].GetComponent<SCR_ChosenHeroBtn>().f_sHeroName + ",";
	                }
				}
	            strBuddyHeroName += goBuddyArr[tempBuddy].GetComponent<SCR_ChosenHeroBtn>().f_sHeroName;
	        }

		}
		else
		{
			// With no hero chosen, a prompt window is placed at the UI root, its child label named
			// content gets static text 10009, and nothing is sent for the battle.
			GameObject root = GameObject.FindGameObjectWithTag("UIRoot");
			GameObject go	= I_Unity2Dll.CreateGameObject("PromptWnd");
			go.transform.parent		   = root.transform;

			go.transform.localPosition = Vector3.zero;
			go.transform.localScale	   = new Vector3(1.0f,1.0f,1.0f);
			foreach(Transform goChild in go.transform) 
			{ 
				if(goChild.name == "content")
				{
					goChild.GetComponent<UILabel>().text = I_StaticTextCfg.GetStaticText(10009);
				}
			}
			return ;
		}
        if(_scrSelectHeroMgr.f_displayPlatform != null)
        {
            GameObject.Destroy(_scrSelectHeroMgr.f_displayPlatform);
        }

        // The name lists and bonuses are handed over before the open and stamina checks, so they
        // stay set even when entry is refused below.
        I_Unity2Dll.SetArmsHeroNameData(m_sFightHeroName);
        I_Unity2Dll.EnterBattlerSetYokePro();
        I_Unity2Dll.EnterBattleAddCounsellorSkill();
        I_Unity2Dll.SetBuddyNameData(strBuddyHeroName);

        // If the level is not open, nothing more happens here.
        if (GameLogic.Guide.CSActionOpen.IsOpenField(m_sCurLevelName,true) == true)
        {
            //检查一下当前的该关卡是否有数据，还有就是当前体力值包不包含于该关的需求体力值，否则则提示系统 
            if (GameLogic.Config.CSPlayerUseHPCfg.GetData(m_sCurLevelName) == null ||
                m_uNeedHPValue <= GameLogic.InitData.CSInitIntegral.f_uPhysical)
            {
                // The check uses <=, so a cost of 5 with exactly 5 stamina still enters.
                CanMoreHeroWarm();
            }
            else
            {
                GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败", Vector3.zero, false, 1.0f, true);
            }
			
        }

    }

    void CanMoreHeroWarm()
    {
        // The player is warned about a short lineup only when more heroes could actually be added;
        // otherwise the level loads at once.
        if (CheckCanMoreHero() && CanAddMoreHero())
        {
            SCR_ConfirmWnd.CreateConfirmWnd("上阵人数不足，是否开始战斗？", ClickOkBtn, ClickNotBtn, true);
        }
        else
        {
            ClickOkBtn();
        }
    }
    public bool CheckCanMoreHero()
    {
        // During the guide, before the second deployment step is finished, the warning is never
        // shown.
        if(SCR_GuideMgr.m_bGuideState && 
			(!I_Unity2Dll.CheckFinished("普通1_2士兵上阵")))
		{
			return false;
		}
        // For example, 3 heroes in 5 slots, 1 companion and 10 unlocked heroes give true. With
        // only 4 unlocked, 3 + 1 < 4 is false, so there is no warning.
        bool bRet1 = _scrSelectHeroMgr.f_uHeroCount < _scrSelectHeroMgr.f_uFightHeroNum ? true : false;
        bool bRet2 = _scrSelectHeroMgr.f_uHeroCount + _scrSelectHeroMgr.f_uBuddyCount < _scrSelectHeroMgr.f_UnlockedHeroCount ? true : false;
        return bRet1 && bRet2;
    }

    bool CanAddMoreHero()
    {
        // && binds tighter than ||, so this is true for every type except PVP, and true for PVP
        // unless the guided count is exactly 0.
        return _scrSelectHeroMgr.SelectType != "PVP" || _scrSelectHeroMgr.SelectType == "PVP" && _scrSelectHeroMgr.m_uGuidePVPNum != 0;
    }

    void ClickOkBtn()
    {
        string strName = GameLogic.Framework.I_Unity2Dll.RetUnlockedSoldierName();

        // Clears the new mark on each unlocked soldier name once the player commits to battle.
        foreach (var item in strName.Split(','))
        {
            GameLogic.Framework.I_Unity2Dll.ResetHeroNewMark(item);
        }

        if (SCR_SelectHeroMgr.ms_bHasSystemHero == true)
        {
            // The leading comma is sound because EnterBattleScene reaches this point only with at
            // least one hero name.
            m_sFightHeroName += ",英雄";
            I_Unity2Dll.SaveSystemHeroData("英雄");
        }

        GameLogic.Scene.BattleScene.CSBattleMgr.SetCanAddSystemHero(SCR_SelectHeroMgr.ms_bHasSystemHero);
		GameLogic.Framework.I_Unity2Dll.EnterLevelScene( m_sCurLevelName,m_sFightHeroName);	
		Input.multiTouchEnabled = true;

        FightGuide();
    }
    void ClickNotBtn()
    {

    }
	//战斗引导
	void FightGuide()
	{
		//销毁当前指引
		SCR_GuideMgr.DestroyGuideMark();

		//当前引导点击OK按钮的指引
		switch(SCR_GuideMgr.m_sCurGuide)
		{
			// Deployment steps are finished outright, while the level entry steps below are only
			// marked as finishable.
			case "普通1_1士兵上阵":
			case "普通1_2士兵上阵":
			case "普通1_3士兵上阵":
				SCR_GuideMgr.CanFinishGuide();
				SCR_GuideMgr.FinishedGuide();
				break;
			case "进入普通1_3":
			case "进入普通1_4":
			case "进入普通1_5":
				SCR_GuideMgr.CanFinishGuide();
				break;
			default:
				break;
		}
		//开启战斗界面指引
		SCR_GuideMgr.TriggerEvent("战斗界面");
	}

	void OnDestroy()
	{
		// Unregisters the names that Awake registered, so the guide manager no longer calls back
		// into this destroyed button.
		for (int i = 0; i < SCR_GuideMgr.BattleGuideNameList.Count; i++)
		{
			SCR_GuideMgr.UnRegisterGuide(SCR_GuideMgr.BattleGuideNameList[i]);
		}
	}
}
