/*
 * Drives one chapter button in the tournament chapter list, in either normal or elite mode. A
 * manager calls InitChapBtnInfo, which sets the mode, whether the chapter is unlocked, its sprites
 * and its star tally. A click on a locked button only shows a message. A click on an unlocked one
 * hands the chapter ID to the normal or elite chapter manager, refreshes the shop button if one
 * exists, and advances the tutorial through ChapterGuide. ShowUnlockChapAni plays a one-off unlock
 * effect and returns its length so the caller can wait for it.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Common.Audio;
using GameLogic.Item.Hero;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.InitData;

public class SCR_SelectChapterBtn : MonoBehaviour 
{
    #region Editor
	public GameObject _goLock;
    public GameObject _goTrophy;
    public UISprite _chapName;
    public UISprite _chapIcon;
    public UILabel _starCount;
    public UILabel _chapter;
	#endregion

    #region Private

    private int m_uChapterID;
    private bool m_bIsEnable;
    private bool m_bIsElite;
	#endregion

    #region Runtime

	void Awake () 
    {
        // Starts locked, so a click before InitChapBtnInfo shows the locked message.
        m_bIsEnable = false;
	}
	
	void Start () 
    {
        UIEventListener.Get(gameObject).onClick         = SelectChapter;
	}
	#endregion

    #region Function
    public float ShowUnlockChapAni()
    {
        I_Unity2Dll.PlaySound("开锁");
        GameObject goAni    = I_Unity2Dll.CreateGameObject("ChapterLockAni");
        goAni.transform.parent  = transform;
        goAni.transform.localPosition = Vector3.zero;
        goAni.transform.localScale = Vector3.one;

        // The effect object is destroyed once its clip ends; the returned length lets the caller
        // time its next step.
        float fDuaring = goAni.GetComponent<Animation>()["MapUnLock_Ani"].clip.length;
        Destroy(goAni, fDuaring);

        return fDuaring;
    }

	private void SelectChapter(GameObject go)
    {
		if (!m_bIsEnable)
			CSShowWaveLabel.ShowWaveLabel("本章尚未解锁", Vector3.zero, false, 1, true);
        else
		{
            CSAudioMgr.PlaySound("点击界面正确响应");
			if (m_bIsElite)
			{
				// The elite manager takes only SetFieldInfo, while the normal one also needs
				// InitFieldInfo first.
				SCR_TournamentEliteChapMgr.f_instance.SetFieldInfo(m_uChapterID);
				SCR_TournamentEliteChapMgr.f_instance.ShiftMap();
			}
			else
			{
				SCR_TournamentChapMgr.f_instance.InitFieldInfo(m_uChapterID);
				SCR_TournamentChapMgr.f_instance.SetFieldInfo(m_uChapterID);
				SCR_TournamentChapMgr.f_instance.ShiftMap();
			}
            // The shop button may not exist in this scene, hence the null check.
            if (SCR_OpenShopBtn.f_instance != null)
                SCR_OpenShopBtn.f_instance.Refresh();
            ChapterGuide();
		}
    }

    /// <summary>
    /// Advances the tutorial guide after a chapter has been selected.
    /// </summary>
    private void ChapterGuide()
    {
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "选择第一章":
            case "普通1_2":
            case "普通1_3":
            case "普通1_4":
                // For these early normal-chapter steps the guide mark is removed, the guide is
                // allowed to finish, and the next event fires.
                SCR_GuideMgr.DestroyGuideMark();

                SCR_GuideMgr.CanFinishGuide();
                // trigger next guide there
                SCR_GuideMgr.TriggerEvent("选关界面");

                break;

            // The elite guide does not fire the next event here; it moves on to a frame around the
            // fight button instead.
            case "精英关":
                SCR_GuideMgr.DestroyGuideMark();
                //show the wireFrame on battle btn
                SCR_TournamentEliteChapMgr.f_instance.CreateFightWireFrame();
                break;
            case "普通2_1":
                SCR_GuideMgr.DestroyGuideMark();

                SCR_GuideMgr.CanFinishGuide();
                // This step also finishes the guide outright and has the shift button check the
                // hero button's guide before the next event fires.
                SCR_GuideMgr.FinishedGuide();
                SCR_ShiftBtn.ms_instance.CheckGuideOfHeroBtn();
                // trigger next guide there
                SCR_GuideMgr.TriggerEvent("选关界面");

                break;
            default:
                SCR_GuideMgr.TriggerEvent("选关界面");
                break;
        }
    }
	#endregion

    #region Callback
    private void ChapStarCount(int uChapterID, bool bIsElite)
    {
        // Reads m_bIsElite, which InitChapBtnInfo sets before calling here, to pick the config
        // table; each level is worth 3 stars.
        int uMaxLevelCount = m_bIsElite ? CSTournamentEliteMapCfg.GetData(uChapterID).f_uChapterLevelCount : CSTournamentMapCfg.GetData(uChapterID).f_uChapterLevelCount;
        int uChapterStarCount = uMaxLevelCount * 3;
        int uFinishStarCount = 0;

        string sChpterName = m_bIsElite ? "竞技精英" : "普通";
        for (int uLevelCount = 1; uLevelCount <= uMaxLevelCount; uLevelCount++)
        {
            string sBtnName = sChpterName + uChapterID + "_" + uLevelCount;
            // Levels with no entry in the star dictionary count as 0; keys are built from the
            // prefix, the chapter ID, an underscore and the level number.
            if (SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(sBtnName))
                uFinishStarCount += SCR_AccountDataMgr.f_dicStarInfo[sBtnName];
        }

        _starCount.text = uFinishStarCount + "/" + uChapterStarCount;
        // The trophy shows only at full marks: 5 levels give 15 possible stars, so 14/15 leaves it
        // hidden.
        _goTrophy.SetActive(uFinishStarCount == uChapterStarCount);
    }

    /// <summary>
    /// Inits the chap button info.   Called by SCR_TournamentChapMgr
    /// </summary>
    /// <param name="uChapterID">U chapter I.</param>
    /// <param name="uCurChaper">U current chaper.</param>
    public void InitChapBtnInfo(int uChapterID, int uCurChaper, bool bIsElite)
    {
        m_bIsElite = bIsElite;
        m_uChapterID = uChapterID;
        // Chapters up to and including the current one are unlocked: with current 3, chapters 1 to
        // 3 are enabled and 4 onward stay locked.
        m_bIsEnable = (uChapterID <= uCurChaper);
        string sSpriteName = m_bIsElite ? "TourElite" : "Tournament";

        _chapter.text = uChapterID.ToString();
        _chapName.spriteName = I_Unity2Dll.RetChapterNameIcon(uChapterID, sSpriteName);
        _chapIcon.spriteName = m_bIsEnable ? I_Unity2Dll.RetChapterColorIcon(uChapterID, sSpriteName) : I_Unity2Dll.RetChapterGreyIcon(uChapterID, sSpriteName);
        _goLock.SetActive(!m_bIsEnable);
        ChapStarCount(uChapterID, bIsElite);
    }

    private void DoCommunication()
    {
        I_Unity2Dll.ShowCommunicationWnd(SCR_GuideMgr.m_sCurGuide);
    }
	#endregion
}
