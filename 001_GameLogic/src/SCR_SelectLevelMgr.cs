/*
 * Builds and drives the chapter map of level buttons. ReturnFinishLevel, fired through a static
 * event, receives the comma list of finished levels and the furthest chapter reached; it rebuilds
 * one page per reached chapter, marks each button complete, unlocked or locked by its position,
 * and centers a chapter. Paging goes through ShowCurChapter, which centers a page, and
 * ShowChapterRule, which sets the arrows and the current chapter; the centering finish hook
 * reaches ShowChapterRule through SwitchChapter. A skip request from RetComplexChapInfo waits for
 * the next rebuild, which marks the target level and shows an equipment counter that sweep results
 * update.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;

public class SCR_SelectLevelMgr : MonoBehaviour
{       
    public GameObject _nextObj;
    public GameObject _preObj;
    public GameObject _mapTypeObj;
    public GameObject _goTechEnterBtn;

    public GameObject _goNormalChapGrid;
    public GameObject _goAntiChapGrid;

    public UIPanel _UIPanel;

    public SCR_DescOKBtn _scrDescOKBtn;

    public UIScrollView _chapterScrollView;

    private List<GameObject> m_lstChapter = new List<GameObject>();
    private List<SCR_SelectLevelBtn> m_lstSelectLevelBtn = new List<SCR_SelectLevelBtn>();
    /// <summary>
    /// Finished level names grouped per chapter by SaveCompleteLevelInDic.
    /// </summary>
    private Dictionary<int, List<string>> m_dicCompleteLevel = new Dictionary<int, List<string>>();

    private static SCR_SelectLevelMgr ms_instance;
    private string m_sCurCompleteLevel;
    private string[] m_CompleteLevelName;
    private float m_fCenterPos;
    private int m_uCompleteLevelCount;
    private int m_uChapterSum; //关卡总数

    private int m_uCurShowChapter;
    /// <summary>
    /// Highest chapter reached, which is also the number of chapter pages built.
    /// </summary>
    private int m_uInitChapterCount;
    /// <summary>
    /// Total buttons built over all chapters, the bound SetCompleteState walks.
    /// </summary>
    private int m_uInitLevelCount;
    /// <summary>
    /// Set by RetComplexChapInfo and cleared once CreateSkipMark finds the target button.
    /// </summary>
    private bool m_bIsSkipToLevel;
    private int m_uSkipChapter;

    private int m_uNeedItemCount;
    private string m_sSkipFbName;
    private string m_sEquipName;
    private GameObject m_equipItemObj;
    private Animation m_equipAni;

    #region Property
    public int f_uCurShowChapter { get { return m_uCurShowChapter; } }
    #endregion

    /// <summary>
    /// OnDestroy removes the subscription made here so the static event stops calling a destroyed
    /// manager.
    /// </summary>
    void Awake()
    {
        ms_instance = this;
        m_bIsSkipToLevel = false;
        m_uChapterSum = CSChapterCfg.RetChapterSum();
        SCR_Dll2Unity.ReturnFinishLevelEvent += ReturnFinishLevel;
    }

	void OnEnable () 
    {
        // Outside guide state the tech button is left as it is; in guide state it shows only once
        // the prerequisite guide of 星星商店1 is finished.
        if (SCR_GuideMgr.m_bGuideState)
        {
            //Hard Code
            if (!I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["星星商店1"].f_sPreGuideName))
            {
                _goTechEnterBtn.SetActive(false);
                return;
            }
            _goTechEnterBtn.SetActive(true);
        }
	}

    /// <summary>
    /// Only stores the target; nothing happens until the next ReturnFinishLevel rebuild uses it.
    /// </summary>
    public void RetComplexChapInfo(int uChapter, string sFbName, string sEquipName, int uNeedItemCount)
    {
        m_bIsSkipToLevel = true;
        m_uSkipChapter = uChapter;
        m_sSkipFbName = sFbName;
        m_sEquipName = sEquipName;
        m_uNeedItemCount = uNeedItemCount;
    }

    public void SweepAnimantionEnd(Dictionary<string, int> dicAwardItem)
    {
        // m_equipAni is set only by CreateEquipItem, so sweeps before a skip request with an
        // equipment name change nothing.
        if (m_equipAni != null)
        {
            if (m_sEquipName != "" && dicAwardItem.ContainsKey(m_sEquipName))
            {
                GameObject goCountLabel = m_equipItemObj.transform.FindChild("CountLabel").gameObject;
                if (goCountLabel != null)
                {
                    UILabel itemCount = goCountLabel.GetComponent<UILabel>();
                    string uNeedCount = itemCount.text;
                    // Takes the part before the slash as the owned count. Example: text 2/5 and an
                    // award of 3 give 5/5, the denominator always being m_uNeedItemCount; empty
                    // text counts as 0.
                    int uCountNum = uNeedCount == "" ? 0 : int.Parse(uNeedCount.Split('/')[0]);
                    uCountNum += dicAwardItem[m_sEquipName];
                    itemCount.text = uCountNum + "/" + m_uNeedItemCount;
                }

                m_equipAni.Play();
            }
        }
    }

    public void DestorySweepEquip()
    {
        // The field keeps the destroyed reference; Unity's overloaded null check reports it as
        // null once the destroy has happened, letting CreateEquipItem build a new one.
        if (m_equipItemObj != null)
        {
            GameObject.Destroy(m_equipItemObj);
        }
    }

    #region Private Methods
    private void CreateSkipMark()
    {
        // Matches by level id; if no built button matches, the skip flag stays set and is tried
        // again on the next rebuild.
        for (int i = 0; i < m_lstSelectLevelBtn.Count; i++)
        {
            if (m_lstSelectLevelBtn[i].f_sLevelBtnID == m_sSkipFbName)
            {
                m_bIsSkipToLevel = false;
                m_lstSelectLevelBtn[i].ShowSkipGuideMark();
                return;
            }
        }
    }

    /// <summary>
    /// The order matters: the split feeds SaveCompleteLevelInDic, InitLevelWnd rebuilds the button
    /// list that SetCompleteState indexes, and ShowCurChapter needs the rebuilt pages.
    /// </summary>
    private void ReturnFinishLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount)
    {
        m_uCurShowChapter = uCurChapter;
        m_uInitChapterCount = uCurChapter;
        m_sCurCompleteLevel = sFinishCustomsPass;
        m_CompleteLevelName = m_sCurCompleteLevel.Split(',');
        // Splitting an empty string yields one empty entry, so the count is forced to 0 in that
        // case.
        m_uCompleteLevelCount = (m_sCurCompleteLevel == "") ? 0 : m_CompleteLevelName.Length;

        SaveCompleteLevelInDic();
        InitLevelWnd();
        SetCompleteState(m_uInitChapterCount);

        if (m_bIsSkipToLevel)
        {
            // The skip target's chapter must be one of the built pages, since ShowCurChapter
            // indexes the page list.
            ShowCurChapter(m_uSkipChapter);
            CreateSkipMark();
            if (m_sEquipName != "")
            {
                CreateEquipItem();
            }
        }
        else
        {
            ShowCurChapter(m_uCurShowChapter);
        }
    }

    private void CreateEquipItem()
    {
        // An existing counter object is reused and only reparented and reset.
        if (m_equipItemObj == null)
        {
            m_equipItemObj = CSPrefabMgr.CreateGameObject("EquipItem");
        }
        
        m_equipItemObj.transform.parent = _UIPanel.transform;
        m_equipItemObj.transform.localPosition = Vector3.zero;
        m_equipItemObj.transform.localScale = Vector3.one;

        GameObject goCountLabel = m_equipItemObj.transform.FindChild("CountLabel").gameObject;
        if (goCountLabel != null)
        {
            UILabel itemCount = goCountLabel.GetComponent<UILabel>();
            // The owned count starts at 0 and grows in SweepAnimantionEnd.
            itemCount.text = "0/"+m_uNeedItemCount;
        }

        GameObject goCommonBaseItemParent = m_equipItemObj.transform.FindChild("CommonBaseItemParent").gameObject;
        if (goCommonBaseItemParent != null)
        {
            m_equipAni = goCommonBaseItemParent.GetComponent<Animation>();
            m_equipAni.Play();

            // The icon scale is read from CSBaseScaleValueCfg under a fixed key.
            float fScale = CSBaseScaleValueCfg.GetData("关卡界面装备提示").f_fItemScale;

            Transform tBaseParent = goCommonBaseItemParent.transform;
            GameObject go = GameLogic.Common.Icon.CSCommonBaseItem.f_instance.CreateCommonBaseItem(tBaseParent, fScale);

            GameLogic.Common.Icon.CSCommonBaseItem.f_instance.InitCommonBaseItem(go, m_sEquipName,
                                                                      false, true, 1.0f, 1.0f, 1);
        }
    }

    //创建关卡总共的UI
    private void InitLevelWnd()
    {
        // Rebuilds from scratch: old pages are destroyed and both lists cleared, so each call
        // replaces the previous map.
        m_uInitLevelCount = 0;
        for (int i = 0; i < m_lstChapter.Count; i++)
        {
            GameObject.Destroy(m_lstChapter[i].gameObject);
        }
        m_lstChapter.Clear();
        m_lstSelectLevelBtn.Clear();

        UICenterOnChild scrUICenterOnChild = _goNormalChapGrid.GetComponent<UICenterOnChild>();
        // Each finished centering calls SwitchChapter, which works out the page now in view.
        scrUICenterOnChild.onFinished = SwitchChapter;
        _mapTypeObj.GetComponent<UIButton>().isEnabled = true;

        
        for (int i = 1; i <= m_uInitChapterCount; i++)
        {
            GameObject goChapter = I_Unity2Dll.CreateGameObject("Chapter");
            goChapter.transform.parent = _goNormalChapGrid.transform;
            goChapter.name = "Chapter" + i;
            // Pages sit 1280 units apart in grid space: chapter 1 at local x 0, chapter 3 at 2560.
            goChapter.transform.localPosition = new Vector3((i - 1) * 1280, 0, 0);
            goChapter.transform.localScale = Vector3.one;
            m_lstChapter.Add(goChapter);

            int uChapterSum = CSChapterCfg.GetData(i).f_uChapterLevelCount;
            for (int j = 1; j <= uChapterSum; j++)
            {
                GameObject goSelectLevelBtn;
                // Example: chapter 2, level 3 gives the id 精英2_3.
                string sFieldId = "精英" + i + "_" + j;
                string sFiledType = CSBattleMgr.f_instance.FieldType(sFieldId);
                // 困难 levels get the DiffLevelBtn prefab, all others LevelBtn.
                if (sFiledType == "困难")
                {
                    goSelectLevelBtn = I_Unity2Dll.CreateGameObject("DiffLevelBtn");
                }
                else
                {
                    goSelectLevelBtn = I_Unity2Dll.CreateGameObject("LevelBtn");
                }

                goSelectLevelBtn.transform.parent = goChapter.transform;
                goSelectLevelBtn.transform.localScale = Vector3.one;

                goSelectLevelBtn.name = I_Unity2Dll.RetFieldShowName(sFieldId);
                goSelectLevelBtn.transform.localPosition = I_Unity2Dll.RetFieldUIPos(sFieldId);
                SCR_SelectLevelBtn scrSelectLevelBtn = goSelectLevelBtn.GetComponent<SCR_SelectLevelBtn>();
                // The id must be set before InitLevelBtn, which reads it for the type, display
                // name and chapter.
                scrSelectLevelBtn.f_sLevelBtnID = sFieldId;
                scrSelectLevelBtn.InitLevelBtn();

                // Buttons are appended chapter by chapter, level by level, the order
                // SetCompleteState counts finished levels in.
                m_lstSelectLevelBtn.Add(scrSelectLevelBtn);
            }
            m_uInitLevelCount += uChapterSum;
        }
    }

    //将关卡存储到字典存储
    private void SaveCompleteLevelInDic()
    {
        // An empty list leaves the dictionary as it was.
        if (m_sCurCompleteLevel == "")
            return;

        // Walks the finished list in chunks, each taking up to the level count of its first
        // entry's chapter. Example: chapter 1 with 10 levels and 12 names puts names 0 to 9 under
        // chapter 1, then names 10 and 11 under the chapter of name 10. This relies on the list
        // being ordered by chapter.
        for (int i = 0; i < m_uCompleteLevelCount; )
        {
            string sFbName = m_CompleteLevelName[i];
            int uChapter = I_Unity2Dll.RetChapter(sFbName);
            int uChapterSum = CSChapterCfg.GetData(uChapter).f_uChapterLevelCount;

            List<string> lstChapterPass = new List<string>();
            int uChapterLevelPass = 0;
            for (int j = 0; j < uChapterSum; j++)
            {
                if ((i+j) < m_uCompleteLevelCount)
                {
                    lstChapterPass.Add(m_CompleteLevelName[i + j]);
                    uChapterLevelPass++;
                }
            }
            i += uChapterLevelPass;
            // Assigning by key replaces a chapter's earlier list instead of adding to it.
            m_dicCompleteLevel[uChapter] = lstChapterPass;
        }
    }

    //切换第几章节
    private void SwitchChapter()
    {
        if (m_lstChapter.Count <= 0)
            return;

        // A page counts as shown when its world x is within 1.0 of m_fCenterPos; with no match the
        // current chapter stays as it was.
        for (int i = 1; i <= m_uInitChapterCount; i++)
        {
            float fChangePos = m_lstChapter[i-1].transform.position.x;
            if (Mathf.Abs(fChangePos - m_fCenterPos) < 1.0f)
            {
                m_uCurShowChapter = i;
                if (m_uCurShowChapter > m_uInitChapterCount)
                    m_uCurShowChapter = m_uInitChapterCount;
            }
        }

        ShowChapterRule(m_uCurShowChapter);
    }


    //切换地图类型按钮
    public void SwitchMapType(string sType)
    {
        // The text passed is the toggle's label before it flips: 精英 shows only 困难 buttons,
        // anything else shows all.
        if(sType == "精英")
        {
            ShowDiffLevelBtn();
        }
        else
        {
            ShowCommonLevelBtn();
        }
    }


    //显示精英关卡
    private void ShowDiffLevelBtn()
    {
        for (int i = 0; i < m_lstSelectLevelBtn.Count; i++)
        {
            string sBtnType = m_lstSelectLevelBtn[i].f_sFiledType;
            if (sBtnType == "困难")
            {
                m_lstSelectLevelBtn[i].IsShow(true);
            }
            else
            {
                m_lstSelectLevelBtn[i].IsShow(false);
            }
        }
    }

    //显示普通关卡
    private void ShowCommonLevelBtn()
    {
        for (int i = 0; i < m_lstSelectLevelBtn.Count; i++)
        {
            m_lstSelectLevelBtn[i].IsShow(true);
        }
    }

    //重设关卡
    public void ResetLevel()
    {
        // Treats the player as having one chapter and no finished levels, so only the first button
        // unlocks.
        m_sCurCompleteLevel = "";
        m_uCompleteLevelCount = 0;
        m_uInitChapterCount = 1;
        m_uCurShowChapter = 1;
        InitLevelWnd();
        SetCompleteState(1);
        ShowCurChapter(m_uCurShowChapter);
        for (int i = 0; i < m_lstSelectLevelBtn.Count; i++) //存储的数据未重新初始化
        {
            m_lstSelectLevelBtn[i].ShowOrHideBg(0);
        }
    }

    public void ChangeChapterByClickBtn(int uChapter)
    {
        // Centers the page first, then updates arrows and map info; the centering hook may call
        // ShowChapterRule again with the chapter it finds.
        ShowCurChapter(uChapter);
        ShowChapterRule(uChapter);
    }

    //转换至当前解锁的章节界面
    public void ShiftLevelWnd()
    {
        // Jumps to the furthest unlocked chapter.
        ShowCurChapter(m_uInitChapterCount);
    }

    //显示章节切换规则
    public void ShowChapterRule(int uChapter)
    {
        m_uCurShowChapter = uChapter;

        // With a single unlocked chapter there is nothing to page to: InitLevelWnd builds only the
        // reached chapters, so both arrows hide.
        if (m_uInitChapterCount == 1)
        {
            _preObj.SetActive(false);
            _nextObj.SetActive(false);
        }
        else if(uChapter<m_uInitChapterCount)
        {
            // Before the furthest chapter, previous hides only on chapter 1 and next always shows.
            // Example: with 3 of 5 chapters reached, chapter 1 shows only next.
            _preObj.SetActive((uChapter == 1) ? false : true);
            _nextObj.SetActive(true);
        }
        else if (m_uChapterSum == m_uInitChapterCount)
        {
            // On the last reached chapter when every chapter is reached, only previous shows.
            _preObj.SetActive(true);
            _nextObj.SetActive(false);
        }
        else
        {
            // On the last reached chapter with more chapters left, both arrows show.
            _preObj.SetActive(true);
            _nextObj.SetActive(true);
        }
        //Hard Code
        I_Unity2Dll.MapInfo(m_uCurShowChapter);
    }

    //显示当前章节
    private void ShowCurChapter(int uChapter)
    {
        // Chapter numbers are 1-based and must not exceed the pages built; below 1 the call does
        // nothing.
        if (uChapter < 1)
            return;

        GameObject goChapter = m_lstChapter[uChapter - 1];

        UICenterOnChild scrUICenterOnChild = NGUITools.FindInParents<UICenterOnChild>(goChapter);
        // The view moves only when an enabled UICenterOnChild parent is found.
        if (scrUICenterOnChild != null && scrUICenterOnChild.enabled)
        {
            scrUICenterOnChild.CenterOn(goChapter.transform);
        }
    }


    private void SetCompleteState(int chapter)
    {
        // Compares each button's index to the finished count: lower is complete, equal is the one
        // playable level and gets a ClickTip 40 units above it, higher is locked. Example: 3
        // finished gives buttons 0 to 2 complete, 3 unlocked, 4 onward locked.
        for (int i = 0; i < m_uInitLevelCount; i++)
        {
            if (i < m_uCompleteLevelCount)
                m_lstSelectLevelBtn[i].CompleteLevel();
            else if (i > m_uCompleteLevelCount)
                m_lstSelectLevelBtn[i].LockedLevel();
            else
            {
                m_lstSelectLevelBtn[i].UnLockedLevel();
                GameObject goClickTip = I_Unity2Dll.CreateGameObject("ClickTip");
                goClickTip.transform.parent = m_lstSelectLevelBtn[i].transform;
                goClickTip.transform.localPosition = new Vector3(0, 40, 0);
                goClickTip.transform.localScale = Vector3.one;
            }
        }
    }
    #endregion

    void OnDestroy()
    {
        SCR_Dll2Unity.ReturnFinishLevelEvent -= ReturnFinishLevel;
    }

    #region Static property
    public static SCR_SelectLevelMgr f_instance { get { return ms_instance; } }
    #endregion
}
