/*
 * Next-chapter arrow: on click it picks one of three chapter managers found on _goSelectLevel,
 * using the static flags SCR_ShiftBtn.ms_bIsMainline and
 * SCR_TournamentShiftBtn.ms_bIsTournametElite, and asks it to show the chapter after its current
 * one.
 */
using UnityEngine;

public class SCR_NextChapterBtn : MonoBehaviour 
{
    public GameObject _goSelectLevel;
    private SCR_SelectLevelMgr m_scrSelectLevelMgr;
    private SCR_SelectAntiLevelMgr m_scrSelectAntiLevelMgr;
    private SCR_TournamentChapMgr m_scrTournamentChapMgr;
    private SCR_TournamentEliteChapMgr m_scrTournamentEliteChapMgr;
    private int m_uChapter;

    void Start()
    {
        // GetComponent returns null when a manager is absent, which only matters if its branch is
        // taken.
        m_scrSelectLevelMgr = _goSelectLevel.GetComponent<SCR_SelectLevelMgr>();
        m_scrSelectAntiLevelMgr = _goSelectLevel.GetComponent<SCR_SelectAntiLevelMgr>();
        m_scrTournamentChapMgr = _goSelectLevel.GetComponent<SCR_TournamentChapMgr>();
        m_scrTournamentEliteChapMgr = _goSelectLevel.GetComponent<SCR_TournamentEliteChapMgr>();
    }

    void OnClick()
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面正确响应");
        //Hard Code
        if (SCR_ShiftBtn.ms_bIsMainline)
        {
            if (SCR_TournamentShiftBtn.ms_bIsTournametElite)
            {
                m_uChapter = m_scrTournamentEliteChapMgr.f_uCurShowChapter + 1;
                m_scrTournamentEliteChapMgr.ChangeChapterByClickBtn(m_uChapter);
                return;               
            }
            m_uChapter = m_scrTournamentChapMgr.f_uCurShowChapter + 1;
            m_scrTournamentChapMgr.ChangeChapterByClickBtn(m_uChapter);
            return;
        }
        // No upper bound is checked here; for SCR_SelectLevelMgr, ShowChapterRule hides this arrow
        // on the last chapter once all chapters are reached.
        m_uChapter = m_scrSelectLevelMgr.f_uCurShowChapter + 1;
        m_scrSelectLevelMgr.ChangeChapterByClickBtn(m_uChapter);
    }
}
