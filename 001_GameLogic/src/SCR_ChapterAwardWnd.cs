/*
 * Shows the rewards for a finished tournament chapter as a timed sequence. ShowRewardItem builds
 * one award item per dictionary entry, centres the row and starts the opening animation.
 * LaLianAniEnd runs at half of that clip's length and shows the title and success animation.
 * PlayAnimation follows once that clip ends and reveals items one at a time every 0.15 s, and a
 * background click skips ahead by revealing the rest. The exit button appears only after every
 * item is shown; pressing it flies all items to the bag with staggered delays and destroys the
 * window after the last one lands.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Common;
using GameLogic.Common.Audio;

/// <summary>
/// script for the award window when finishing one chapter in tournâen or anti tournâen
/// </summary>
public class SCR_ChapterAwardWnd : MonoBehaviour 
{
	#region Editor
    public GameObject _goItemGrid;
    public GameObject _goExitBtn;
    public GameObject _goClickBg;
    public GameObject _goBagIcon;
    public GameObject _goTitle;

    public Animation _aniLalian;
    public Animation _aniSuccess;

    public UILabel _CompleteDesc;
	#endregion

    #region Private

    /// <summary>
    /// Award items in creation order; m_uAwardIndex points at the last one revealed, and both the
    /// timed reveal and the skip path walk this list from there.
    /// </summary>
    private List<SCR_AwardItem> m_lstRewardItem = new List<SCR_AwardItem>();
    private UIGrid m_gridItem;

	/// <summary>
	/// Seconds each item takes to fly to the bag, and the extra start delay added per item so the
	/// items leave one after another.
	/// </summary>
	private float m_fFlyTime;
    private float m_fDelayTime;
    private int m_uChapterID;
    private int m_uAwardIndex;
    /// <summary>
    /// m_bEnable blocks background clicks until the reveal phase starts; m_bHasShowAll marks that
    /// every item is visible, after which clicks do nothing.
    /// </summary>
    private bool m_bEnable;
    private bool m_bHasShowAll;
	#endregion

    #region Flow
	void Awake()
    {
        m_uAwardIndex = 0;
        m_fFlyTime = 0.3f;
        m_fDelayTime = 0.1f;

        m_bEnable = false;
        m_bHasShowAll = false;

        // Bag, exit button, title and description stay hidden until their step in the sequence
        // turns them on.
        _goBagIcon.SetActive(false);
        _goExitBtn.SetActive(false);
        _goTitle.SetActive(false);
        _CompleteDesc.gameObject.SetActive(false);

        m_gridItem = _goItemGrid.GetComponent<UIGrid>();
    }

    void Start()
    {
        UIEventListener.Get(_goExitBtn).onClick = FlyToBag;
        UIEventListener.Get(_goClickBg).onClick = DoClick;
    }

    #endregion

    #region Function


    #endregion

    #region Private

    private void DoClick(GameObject go)
    {
        // Ignored before PlayAnimation has run, or once everything is visible.
        if (m_bHasShowAll || (!m_bEnable)) return;
        // Stops the repeating PlayNextAnimation so it cannot keep advancing the index after the
        // skip.
        CancelInvoke();
        m_bHasShowAll = true;
        _goExitBtn.SetActive(true);
        // Starts at the current index, which is already visible, so activating it again changes
        // nothing.
        for (int i = m_uAwardIndex; i < m_lstRewardItem.Count; i ++)
            m_lstRewardItem[i]._goItem.SetActive(true);
    }

    private void FlyToBag(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");
        _goBagIcon.SetActive(true);
        for (int i = 0; i < m_lstRewardItem.Count; i++)
            m_lstRewardItem[i].FlyToBag(_goBagIcon.transform.localPosition - m_gridItem.transform.localPosition, m_fFlyTime, i * m_fDelayTime);
        // Waits for the last item to land: with 3 items the delays are 0, 0.1 and 0.2 s, so DoExit
        // runs at 0.3 + 2 × 0.1 = 0.5 s.
        Invoke("DoExit", m_fFlyTime + (m_lstRewardItem.Count - 1) * m_fDelayTime);
    }

    private void DoExit()
    {
        SCR_TournamentChapMgr.f_instance.ExitChapterAward();
        Destroy(gameObject);
    }

    private void CreateAwardItem(string sItemName, int uItemCount)
    {
        GameObject goItem           = CSPrefabMgr.CreateGameObject("AwardItem");
        goItem.transform.parent     = _goItemGrid.transform;
        goItem.transform.localPosition = Vector3.zero;
        goItem.transform.localScale = Vector3.one;

        SCR_AwardItem scrAwardItem = goItem.GetComponent<SCR_AwardItem>();
        scrAwardItem.Init(sItemName, uItemCount);
        m_lstRewardItem.Add(scrAwardItem);

        // Asks the UIGrid to lay out the new child on its next update rather than immediately.
        m_gridItem.repositionNow = true;
    }

	#endregion

    #region Interface

    public void ShowRewardItem(Dictionary<string, int> dictAward, int uShowChapter) 
    {
        m_uChapterID = uShowChapter;
        m_lstRewardItem.Clear();

        // The description names the previous chapter, except for chapter 1 or below, which names
        // itself: chapter 3 gives 2, and chapter 1 gives 1.
        int uMaxChapter = uShowChapter <= 1 ? uShowChapter : uShowChapter - 1;

        string sChapter = CSTournamentMapCfg.GetData(uMaxChapter).f_sChapName;
        _CompleteDesc.text = "[ebf8ff]恭喜在[-][fcfe5f]" + sChapter + "[-][ebf8ff]选拔赛上获得冠军，特此奖励，望在今后的赛程中再接再厉。[-]";

        foreach (var item in dictAward)
            CreateAwardItem(item.Key, item.Value);

        if (m_lstRewardItem.Count > 1)
        {
            // Shifts the grid left by half the row's width so the row is centred: 4 items with
            // cellWidth 100 give x = -3 × 50 = -150.
            _goItemGrid.transform.localPosition = new Vector3(-(m_lstRewardItem.Count-1) * (m_gridItem.cellWidth / 2), _goItemGrid.transform.localPosition.y, 0); 
        }

        _aniLalian.Play("ChapterAward_Ani");
        // The title phase starts halfway through the opening clip rather than at its end.
        Invoke("LaLianAniEnd", _aniLalian["ChapterAward_Ani"].clip.length*0.5f);
    }

    #endregion

    #region Callback

    private void LaLianAniEnd()
    {
        _goTitle.SetActive(true);
        _aniSuccess.Play("ChapterSuccessAni");
        
        GameObject goAni = CSPrefabMgr.CreateGameObject("SusseedAni");
        goAni.transform.parent = transform;
        goAni.transform.localPosition = Vector3.zero;
        goAni.transform.localScale = Vector3.one;

        // The item reveal begins only after the success clip has finished.
        Invoke("PlayAnimation", _aniSuccess["ChapterSuccessAni"].clip.length);
    }

    private void PlayAnimation()
    {
        _CompleteDesc.gameObject.SetActive(true);
        m_bEnable = true;

        if (m_lstRewardItem.Count > 0)
        {
            // m_uAwardIndex is 0 here, so the first item appears at once and the rest follow every
            // 0.15 s.
            m_lstRewardItem[m_uAwardIndex]._goItem.SetActive(true);
            InvokeRepeating("PlayNextAnimation", 0.15f, 0.15f);
        }
        else
        {
            // With no items there is nothing to reveal, so the exit button is offered straight
            // away.
            m_bHasShowAll = true;
            _goExitBtn.SetActive(true);
        }
    }

    private void PlayNextAnimation()
    {
        m_uAwardIndex++;
        // With 3 items the ticks raise the index to 1, 2, then 3, which equals Count, so the
        // repeat stops and the exit button shows.
        if (m_uAwardIndex == m_lstRewardItem.Count)
        {
            CancelInvoke("PlayNextAnimation");
            m_bHasShowAll = true;
            _goExitBtn.SetActive(true);
        }
        else
            m_lstRewardItem[m_uAwardIndex]._goItem.SetActive(true);
    }

    #endregion
}
