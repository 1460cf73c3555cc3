/*
 * Switches the tournament screen between normal and elite mode, and within each mode between field
 * view and chapter list. Two static flags carry this state to other classes: ms_bIsTournametElite
 * records the active mode, and ms_bIsChapter decides whether a mode tab opens the chapter list or
 * the field view. Init must be called before any Show method, since it fetches the two tab buttons
 * and both chapter managers from _goSelectLevel. Each Show method activates one mode's panels,
 * hides the other mode's, and disables the tab of the mode now shown so only the other tab can be
 * pressed.
 */
using UnityEngine;
using GameLogic.Common.Audio;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_TournamentShiftBtn : MonoBehaviour 
{
    #region Interface

    /// <summary>
    /// Set in Awake, so the most recent instance wins.
    /// </summary>
    public static SCR_TournamentShiftBtn ms_instace;
    #endregion

    #region Editor
    public GameObject _goNormalBtn;
    public GameObject _goEliteBtn;
    public GameObject _goSelectLevel;

    public GameObject _goTournamentChap;
    public GameObject _goTournamentEliteChap;
    public GameObject _goNormalField;
    public GameObject _goNormalChapter;
    public GameObject _goEliteField;
    public GameObject _goEliteChapter;
    #endregion

    #region Private

    /// <summary>
    /// Static, so the values outlive this object and are read by other scripts, such as the level
    /// button's preselection rule.
    /// </summary>
    public static bool ms_bIsTournametElite,ms_bIsChapter;

    private UIButton m_btnNormal;
    private UIButton m_btnElite;

    private SCR_TournamentChapMgr m_scrTournamentChapMgr;
    private SCR_TournamentEliteChapMgr m_scrTournamentEliteChapMgr;

	#endregion

    #region Runtime
    public void Init()
    {
        m_btnNormal = _goNormalBtn.GetComponent<UIButton>();
        m_btnElite = _goEliteBtn.GetComponent<UIButton>();

        // Both managers are taken from the same _goSelectLevel object.
        m_scrTournamentChapMgr = _goSelectLevel.GetComponent<SCR_TournamentChapMgr>();
        m_scrTournamentEliteChapMgr = _goSelectLevel.GetComponent<SCR_TournamentEliteChapMgr>();
    }

    void Awake()
    {
        ms_instace = this;
    }

    void Start()
    {
        UIEventListener.Get(_goNormalBtn).onClick= ShowNormalWnd;
        UIEventListener.Get(_goEliteBtn).onClick = ShowEliteWnd;
    }
    void OnEnable()
    {
        // Re-evaluated each time the panel is enabled, so guide progress made elsewhere is
        // reflected.
        CheckGuideofElitebtn();
    }
    #endregion

    #region Function
    /// <summary>
    /// while guiding, hides the elite button until the guide that precedes the elite chapter guide is finished
    /// </summary>
    public void CheckGuideofElitebtn()
    { 
        // Outside guide state the elite button is left as it is.
        if (SCR_GuideMgr.m_bGuideState)
        {
            // Looks up the guide that precedes the elite guide; until that guide is finished the
            // elite tab stays hidden.
            string sLastGuideName = CSGuideCfg.GuideInfoDict["精英关"].f_sPreGuideName;
            if (!I_Unity2Dll.CheckFinished(sLastGuideName))
            {
                _goEliteBtn.SetActive(false);
                return;
            }
            _goEliteBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the normal wnd.
    /// </summary>
    /// <param name="go">Go.</param>
    public void ShowNormalWnd(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");
        ms_bIsTournametElite = false;
        if (ms_bIsChapter)
        {
            ShowNormalChapter();
            return;
        }
        // The first visit to the normal field view calls SetFieldInfo(-1) once; the flag on the
        // manager stops it from repeating.
        if (!m_scrTournamentChapMgr.f_bNormalFieldInit)
        {
            m_scrTournamentChapMgr.f_bNormalFieldInit = true;
            m_scrTournamentChapMgr.SetFieldInfo(-1);
        }
        ShowNormalField();
    }

    /// <summary>
    /// Shows the elite wnd.
    /// </summary>
    /// <param name="go">Go.</param>
    private void ShowEliteWnd(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");
        ms_bIsTournametElite = true;
        if (ms_bIsChapter)
        {
            ShowEliteChapter();
            return;
        }
        ShowEliteField();
    }

    /// <summary>
    /// Shows the normal field, or the normal chapter list when uFrom is 1.
    /// called by "SCR_MainMenuGameMgr","SCR_TournamentChapMgr","SCR_TournamentEliteChapMgr"
    /// </summary>
    public void ShowNormalField(int uFrom = 3)
    {
        // The default 3 shows the field view and 1 switches to the chapter list; the same value is
        // passed on to ShowChapterWnd.
        m_scrTournamentChapMgr.ShowChapterWnd(uFrom);
        ms_bIsTournametElite = false;
        _goNormalField.SetActive(uFrom != 1);
        _goNormalChapter.SetActive(uFrom == 1);
        _goTournamentChap.SetActive(true);
        _goTournamentEliteChap.SetActive(false);
        // Unlike ShowNormalChapter, the field view also refreshes the fight button animation, the
        // page buttons and the map.
        m_scrTournamentChapMgr.SetFightBtnAni();
        m_scrTournamentChapMgr.SetPageBtnState();
        m_scrTournamentChapMgr.ShiftMap();
        m_btnNormal.isEnabled = false;
        m_btnElite.isEnabled = true;
    }

    /// <summary>
    /// Shows the elite field.
    /// called by "SCR_MainMenuGameMgr","SCR_TournamentChapMgr","SCR_TournamentEliteChapMgr"
    /// </summary>
    public void ShowEliteField()
    {
        ms_bIsTournametElite = true;
        _goEliteField.SetActive(true);
        _goEliteChapter.SetActive(false);
        _goTournamentChap.SetActive(false);
        _goTournamentEliteChap.SetActive(true);
        m_scrTournamentEliteChapMgr.SetFightBtnAni();
        m_scrTournamentEliteChapMgr.SetPageBtnState();
        m_scrTournamentEliteChapMgr.ShiftMap();
        m_btnNormal.isEnabled = true;
        m_btnElite.isEnabled = false;
    }

    /// <summary>
    /// Shows the normal chapter.
    /// called by "SCR_SelectChapterBtn"
    /// </summary>
    /// <param name="go">Go.</param>
    public void ShowNormalChapter(GameObject go = null)
    {
        _goNormalField.SetActive(false);
        _goNormalChapter.SetActive(true);
        _goTournamentChap.SetActive(true);
        _goTournamentEliteChap.SetActive(false);
        m_btnNormal.isEnabled = false;
        m_btnElite.isEnabled = true;
    }

    /// <summary>
    /// Shows the elite chapter.
    /// called by "SCR_SelectChapterBtn"
    /// </summary>
    /// <param name="go">Go.</param>
    private void ShowEliteChapter(GameObject go = null)
    {
        // During the elite guide, the guide mark is replaced by a selection frame that the normal
        // chapter manager builds for chapter 1.
        if (SCR_GuideMgr.m_sCurGuide == "精英关")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_TournamentChapMgr.f_instance.CreateSelectChapterWireFrame(1);
        }

        _goEliteField.SetActive(false);
        _goEliteChapter.SetActive(true);
        _goTournamentChap.SetActive(false);
        _goTournamentEliteChap.SetActive(true);
        m_btnNormal.isEnabled = true;
        m_btnElite.isEnabled = false;
    }
    #endregion
}
