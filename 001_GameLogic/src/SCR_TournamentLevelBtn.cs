/*
 * Drives one level node on a normal tournament chapter map. The chapter manager calls
 * InitTournamentLevelBtn for each node. That call builds the node's ID, reads its name and boss
 * marker from config, and classes the node as complete, next playable, or locked by comparing its
 * index with the completed count. Complete nodes show their stars either at once or one by one;
 * after the one-by-one reveal the last completed field is saved and the manager lights the next
 * node. Clicks and the selection mark report back to the same manager, so InitTournamentLevelBtn
 * must run before any other public method.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Map;
using GameLogic.Common.Audio;
using GameLogic.InitData;
using GameLogic.Scene;

public class SCR_TournamentLevelBtn : MonoBehaviour 
{
    #region Editor To Seting

    public GameObject _goChild;
    public GameObject _goStar;
    public GameObject _goFieldBtn;
    public GameObject _goChoosedMark;
    public GameObject[] _arrStar;
    public UILabel _labelFieldDesc;
    public GameObject _goChampoin;
    public GameObject _goChampoinComplete;
    public GameObject _goBoss;
    public GameObject _goBossComplete;

    #endregion



    #region Private Parameter
    /// <summary>
    /// Set only by InitTournamentLevelBtn; SetChoosedMark and ClickFieldBtn call through it.
    /// </summary>
    private SCR_TournamentChapMgr m_scrTouranmentChapMgr;

    /// <summary>
    /// Key shared with the star dictionary and the scene and chapter configs; m_sPreFieldID is the
    /// field that must be won first.
    /// </summary>
    private string m_sLevelBtnID;
    private string m_sPreFieldID;

    private UISprite m_spriteFieldBtn;

    private string m_sNormalSprite;
    private string m_sDisableSprite;

    private int m_uFieldIndex;
    /// <summary>
    /// m_uStarNum is the target of the animated reveal and m_uStarCount the index of the star
    /// currently shown.
    /// </summary>
    private int m_uStarNum;
    private int m_uStarCount;
    private int m_uLevelCount;

    private bool m_bIsEnable;
    private GameObject m_goSkipGuideMark;
	#endregion

    #region Properity

    public string f_sLevelBtnID
    {
        get
        {
            return m_sLevelBtnID;
        }
    }

    #endregion

    #region Run Time

	void Awake()
    {
        m_uStarCount                        = 0;
        m_bIsEnable                         = false;
        m_spriteFieldBtn                    = _goFieldBtn.GetComponent<UISprite>();
        m_sNormalSprite                     = "大圆亮";
        m_sDisableSprite                    = "大圆灰";
    }

	void Start () 
    {
        UIEventListener.Get(_goFieldBtn).onClick    = ClickFieldBtn;
	}


    /// <summary>
    /// shows the skip guide marker on the level button
    /// </summary>
    public void ShowSkipGuideMark() 
    {
        // At most one marker is kept; a second call does nothing while the marker exists.
        if (m_goSkipGuideMark) return;
        m_goSkipGuideMark                       = I_Unity2Dll.CreateGameObject("SkipGuideMark");
        m_goSkipGuideMark.transform.parent      = _goFieldBtn.transform;
        // Sits 50 units above the button.
        m_goSkipGuideMark.transform.localPosition = new Vector3(0, 50, 0);
        m_goSkipGuideMark.transform.localScale  = Vector3.one;
        CSTournamentChap.GetTournamentFieldInfo(m_sLevelBtnID, m_bIsEnable);
        SetChoosedMark();
    }

    /// <summary>
    /// destroys the skip guider mark.
    /// </summary>
    public void DestroySkipGuideMark() 
    {
        if (m_goSkipGuideMark)
            Destroy(m_goSkipGuideMark);
    }

    ///Call by "SCR_TournamentChapMgr"
    public void InitTournamentLevelBtn(SCR_TournamentChapMgr scrTouranmentChapMgr, int uChapter, int uFieldIndex, int uCompleteCount,int uLevelCount)
    {
        _goChild.SetActive(true);
        _goStar.SetActive(false);
        _goChoosedMark.SetActive(false);
        _goChampoinComplete.SetActive(false);
        _goBossComplete.SetActive(false);

        m_uLevelCount= uLevelCount;
        m_uFieldIndex = uFieldIndex;
        m_scrTouranmentChapMgr = scrTouranmentChapMgr;
        // The ID joins a mode prefix, the chapter and the field index, so chapter 2 field 3 ends
        // with 2_3.
        m_sLevelBtnID = "普通" + uChapter + "_" + uFieldIndex;
        m_sPreFieldID = CSBattlefieldSceneCfg.GetPreFieldID(m_sLevelBtnID);

        string sTitle = CSTournamentChapCfg.GetData(m_sLevelBtnID).f_sChapterBoss;
        // The config value selects the small boss marker, the large champion marker, or neither.
        _goBoss.SetActive(sTitle == "小");
        _goChampoin.SetActive(sTitle == "大");

        _labelFieldDesc.text = CSBattlefieldSceneCfg.GetData(m_sLevelBtnID).f_sFieldName;
        // With 2 of 5 fields complete, fields 1 and 2 are complete, field 3 is playable, and
        // fields 4 and 5 are locked.
        if (uFieldIndex <= uCompleteCount)
        {
            SetComplete();
            // When the whole chapter is complete, only the last field is selected; m_bIsEnable is
            // already true from SetComplete.
            if (uLevelCount == uCompleteCount && uCompleteCount == uFieldIndex)
            {
                CSTournamentChap.GetTournamentFieldInfo(m_sLevelBtnID, m_bIsEnable);
                SetChoosedMark();
            }
        }
        else
        {
            if (uFieldIndex == uCompleteCount + 1)
            {
                SetUnLocked();
            }
            else
            {
                SetLocked();
            }
        }
    }

    #endregion

    #region Self Funcition
    
    public void ClickFieldBtn(GameObject go = null)
    {
		if (!m_bIsEnable)
		{
			// The message names the prerequisite field, looked up from m_sPreFieldID.
			string sPreFieldName = CSBattlefieldSceneCfg.GetData(m_sPreFieldID).f_sFieldName;
			string sMessage = "要先获得 " + sPreFieldName + " 赛胜利！";
			CSShowWaveLabel.ShowWaveLabel(sMessage, Vector3.zero, false, 1, true);
		}
        else
        {
            CSAudioMgr.PlaySound("点击界面正确响应");
			CSTournamentChap.GetTournamentFieldInfo(m_sLevelBtnID, m_bIsEnable);
			// The manager animates this field's enemy icon and moves the selection mark here, then
			// any skip-guide marker is removed.
			m_scrTouranmentChapMgr.EnemyIconFlyOut(m_uFieldIndex);
			m_scrTouranmentChapMgr.ChoosedMark(m_uFieldIndex);
            DestroySkipGuideMark();
        }
    }

    public void DeleteChoosedMark()
    {
        _goChoosedMark.SetActive(false);
        // Resets to zero rather than subtracting, which undoes any number of raises by
        // SetChoosedMark.
        _goChild.transform.localPosition = Vector3.zero;
    }

    public void SetChoosedMark()
    {
        _goChoosedMark.SetActive(true);
        // The raise is additive, so two calls without DeleteChoosedMark in between leave the node
        // 30 units up.
        _goChild.transform.localPosition += Vector3.up * 15;
        // Records this node as the selected one in the manager.
        m_scrTouranmentChapMgr.f_uPreChoosedIndex = m_uFieldIndex;
    }

    private void SetLocked()
    {
        m_bIsEnable = false;
        m_spriteFieldBtn.spriteName = m_sDisableSprite;
    }

    private void SetUnLocked()
    {
        m_bIsEnable = true;
        m_spriteFieldBtn.spriteName = m_sNormalSprite;

        bool bIsPassedPreRound = CSTournamentChap.CheckLastComplete(m_sPreFieldID);
        // The playable node is preselected when CheckLastComplete holds for the previous field,
        // when it is the first field, or in elite mode.
        if (bIsPassedPreRound||m_uFieldIndex == 1||SCR_TournamentShiftBtn.ms_bIsTournametElite)
            SetChoosedMark();  

        CSTournamentChap.GetTournamentFieldInfo(m_sLevelBtnID, m_bIsEnable);
    }

    private void SetComplete()
    {
        m_bIsEnable = true;
        m_spriteFieldBtn.spriteName = m_sNormalSprite;
        _goChampoinComplete.SetActive(true);
        _goBossComplete.SetActive(true);
        SetCompleteStar();
    }

    private void SetCompleteStar()
    {
        if (SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(m_sLevelBtnID))
        {
            int uStarNum = SCR_AccountDataMgr.f_dicStarInfo[m_sLevelBtnID];

            bool bIsAntiField = CSTournamentChap.RetIsLastAntiField(m_sLevelBtnID);
            bool bIsPassedRound = CSTournamentChap.CheckLastComplete(m_sLevelBtnID);
             // Stars are revealed one by one only for the last anti field not yet saved as last
             // completed, that is not the chapter's final level, and outside elite mode; otherwise
             // they are shown at once.
             if (bIsAntiField && (!bIsPassedRound) && m_uFieldIndex < m_uLevelCount&&!SCR_TournamentShiftBtn.ms_bIsTournametElite)
                 ShowCompleteStarEffect(uStarNum);
             else
                 ShowCompleteStar(uStarNum);
        }
    }

    private void ShowCompleteStarEffect(int uStarNum)
    {
        m_uStarNum = uStarNum;
        m_uStarCount = 0;
        _goStar.SetActive(true);
        // Assumes _arrStar holds at least three stars and uStarNum is between 0 and 3.
        for (int i = 0; i < 3; i++)
        {
            _arrStar[i].SetActive(false);
        }

        // With zero stars no repeat is scheduled, so the save and LightUpNextBtn step in
        // ShowNextStar does not run.
        if (m_uStarCount < m_uStarNum)
        {
            _arrStar[m_uStarCount].SetActive(true);
            Animation aniStar = _arrStar[m_uStarCount].GetComponent<Animation>();
            float ftime = aniStar["BobUp"].clip.length;
            aniStar.Play("BobUp");
            // Each tick waits one BobUp clip length, so the stars pop in one after another.
            InvokeRepeating("ShowNextStar", ftime, ftime);
        }
    }

    private void ShowNextStar()
    {
        m_uStarCount++;
        // For 2 stars: star 0 shows at the start, star 1 after one clip, and on the next tick the
        // count reaches 2, which stops the repeat.
        if (m_uStarCount < m_uStarNum)
        {
            _arrStar[m_uStarCount].SetActive(true);
            _arrStar[m_uStarCount].GetComponent<Animation>().Play("BobUp");
        }
        else
        {
            CancelInvoke("ShowNextStar");
            // save "current field as last completed field"
            CSTournamentChap.SaveLastComplete(m_sLevelBtnID);
            // Only after the last star does the manager light up the following node.
            m_scrTouranmentChapMgr.LightUpNextBtn(m_uFieldIndex);
        }
    }

    private void ShowCompleteStar(int uStarNum)
    {
        _goStar.SetActive(true);
        for (int i = 0; i < uStarNum; i++)
        {
            _arrStar[i].SetActive(true);
        }
        for (int i = uStarNum; i < 3; i++)
        {
            _arrStar[i].SetActive(false);
        }
    }
    #endregion
}
