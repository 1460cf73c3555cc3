/*
 * Builds the chapter pages of the level-select screen and handles page turning. When the
 * finished-level event arrives, it destroys the old pages and creates one page per reached
 * chapter, side by side. It fills the current chapter with the reported progress and every earlier
 * chapter as full. It then centers a chapter and sets the previous, next and lock buttons. A
 * pending skip request from RetComplexChapInfo makes that rebuild center on the requested chapter
 * and mark the requested level once. Chapter numbers are 1-based, and the page list index is the
 * chapter number minus one.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Config;
using System.Collections.Generic;


/// <summary>
/// 管理界面中的物体     
/// </summary>
public class SCR_SelectAntiLevelMgr : MonoBehaviour
{


	public GameObject _nextObj;
	public GameObject _preObj;
	public GameObject _lockObj;

	/// <summary>
	/// 关卡界面父亲节点
	/// </summary>
	public Transform _transChapParent;


	

    List<GameObject> m_lstChapter = new List<GameObject>();
    /// <summary>
    /// Total chapter count from config; used only to hide next and lock when the final chapter is
    /// reached and shown.
    /// </summary>
    int m_uChapterSum;             //区域的总个数      


    int m_uCurShowChapter;         //当前显示的区域索引
    /// <summary>
    /// 当前界面中显示的区域个数
    /// </summary>
    int m_uNewChapter;

	/// <summary>
	/// 已完成的区域
	/// </summary>
	string m_sCurCompleteLevel;


	string[] m_CompleteLevelName;
    private int m_uSkipChapter;
    private string m_sSkipFbName;
    private bool m_bIsSkipToLevel = false;

    /// <summary>
    /// Stores a one-shot skip target; it takes effect on the next rebuild, and CreateSkipMark
    /// clears it.
    /// </summary>
    public void RetComplexChapInfo(int uChapter, string sFbName)
    {
        m_bIsSkipToLevel = true;
        m_uSkipChapter = uChapter;
        m_sSkipFbName = sFbName;
    }

	void Awake()
	{
        m_bIsSkipToLevel = false;
		m_uCurShowChapter = 0;
		m_uNewChapter = 1;

	    m_uChapterSum = CSAntiChapterCfg.RetChapterSum();


        // Paired with the unsubscribe in OnDestroy, so a destroyed manager is no longer called
        // back.
        SCR_Dll2Unity.ReturnFinishAntiLevelEvent += ReturnFinishAntiLevel;
	}



	void ReturnFinishAntiLevel(string sFinishCustomsPass,int uCurChapter,int uLevelCount)
	{

		m_sCurCompleteLevel = sFinishCustomsPass;
		m_CompleteLevelName =  m_sCurCompleteLevel.Split(',');

		// The reached chapter is also the one shown, so the rebuild opens on the newest chapter
		// unless a skip is pending.
		m_uNewChapter = uCurChapter;
		m_uCurShowChapter = uCurChapter;
		InitAntiLevelWnd(uLevelCount);
	}


	void InitAntiLevelWnd(int uLevelCount)
	{
		
		// Old pages are destroyed and the list cleared before rebuilding, so list indexes keep
		// matching chapter numbers.
		for (int i = 0; i < m_lstChapter.Count; i++)
		{
			Destroy(m_lstChapter[i]); 
		}      
		m_lstChapter.Clear();

	

		for (int i = 1; i <= m_uNewChapter; i++)
		{
			GameObject goChap = I_Unity2Dll.CreateGameObject("AntiChapter");

			goChap.transform.parent = _transChapParent;
            goChap.name = "Chapter" + i;
			// Pages sit 1280 units apart on x: chapter 3 is at 2560.
			goChap.transform.localPosition = new Vector3((i - 1) * 1280,0,0);
			goChap.transform.localScale = Vector3.one;


            m_lstChapter.Add(goChap);   





			// Only the current chapter gets the real stage count; earlier chapters are full: their
			// AntiChapterCfg level count less one.
			if (i ==  m_uCurShowChapter )//当前区域
			{
				SetAntiLevelBtnState(goChap,i,uLevelCount,true);
			}
            else
		    {
				// Example: a config count of 8 passes 7, so on an eight-button page, buttons 0-6
				// show complete and button 7 is open, with no click tip because it is last.
				SetAntiLevelBtnState(goChap,i,CSAntiChapterCfg.GetData(i).f_uChapterLevelCount - 1);
			}

		}

        if (m_bIsSkipToLevel)
	    {
            ShowCurChapter(m_uSkipChapter);
            CreateSkipMark();
            SetTurnPageBtnState(m_uSkipChapter);
	    }
        else
	    {
            ShowCurChapter(m_uCurShowChapter);
            SetTurnPageBtnState(m_uCurShowChapter);
	    }
	}

    private void CreateSkipMark()
    {
        // The skip chapter must not exceed the number of pages built, or the list index is out of
        // range.
        SCR_AntiChapter sAntiChapter = m_lstChapter[m_uSkipChapter - 1].GetComponent<SCR_AntiChapter>();
        sAntiChapter.CreateSkipMark(m_sSkipFbName);
        m_bIsSkipToLevel = false;
    }


	void SetAntiLevelBtnState(GameObject goChap,int uChap,int uLevelCount = 7,bool bCurChap = false) 
	{
		SCR_AntiChapter scrAntiLevel = goChap.GetComponent<SCR_AntiChapter>();

        scrAntiLevel.ResetLevelID(uChap);
        scrAntiLevel.SetAntiLevelPos(uLevelCount, bCurChap);
        scrAntiLevel.SetAntiLevelBtnState(uLevelCount);
	}



	/// <summary>
	/// 重置玩家关卡数据
	/// </summary>
	public void ResetLevel()
	{
		m_sCurCompleteLevel = "";
		m_uNewChapter = 1;
		m_uCurShowChapter = 1;
		// Rebuilds as a fresh account: one chapter, its first button open with a click tip, and
		// the page moved to the top band.
		InitAntiLevelWnd(0);
	}


    /// <summary>
    /// 点击按钮引起位置向前或向后移动
    /// </summary>
    public void ChangeChapterByClickBtn(int uChapter)
    {
         m_uCurShowChapter = uChapter;
         ShowCurChapter(uChapter);
         SetTurnPageBtnState(uChapter);
    }


    /// <summary>
    /// 游戏开始位置移动到服务器传回的区域
    /// </summary>
    public void ShiftAntiLevelWnd()
    {
        ShowCurChapter(m_uNewChapter);
        SetTurnPageBtnState(m_uNewChapter);
    }

    
    private void ShowCurChapter(int uChapter)
    {
        // Chapters below 1 are ignored. Centering happens only when a UICenterOnChild is found
        // among the page's parents and is enabled.
        if (uChapter < 1)
        {
            return;
        }
        GameObject goChapter = m_lstChapter[uChapter - 1];
        UICenterOnChild component = NGUITools.FindInParents<UICenterOnChild>(goChapter);
        if (component != null && component.enabled)
        {
            component.CenterOn(goChapter.transform);                      
        }
    }


    private void SetTurnPageBtnState(int uCurShowChapter)
    {
        m_uCurShowChapter = uCurShowChapter;
        // Example with 3 of 5 chapters reached: showing 1 hides previous and shows next; showing 2
        // shows both; showing 3 shows previous, next and lock. With all 5 reached, showing 5 hides
        // next and lock. A shown chapter above the reached one leaves the buttons as they were.
        if (m_uNewChapter == 1)
        {
            _preObj.SetActive(false);
            _nextObj.SetActive(true);
            _lockObj.SetActive(true);
            return;
        }
        else if ( m_uCurShowChapter < m_uNewChapter)
        {
            if ( m_uCurShowChapter == 1)
            {
                _preObj.SetActive(false);
            }
            else
            {
                _preObj.SetActive(true);
            }
           
            _nextObj.SetActive(true);
            _lockObj.SetActive(false);
            return;
        }
        else if (m_uCurShowChapter == m_uNewChapter)
        {
            if (m_uChapterSum == m_uNewChapter)
            {
                _preObj.SetActive(true);
                _nextObj.SetActive(false);
                _lockObj.SetActive(false);
            }
            else
            {
                _preObj.SetActive(true);
                _nextObj.SetActive(true);
                _lockObj.SetActive(true);
            }
            
        }
    }



    #region 装置 存取方法

    public int f_uCurShowChapter
    {
        get
        {
            return m_uCurShowChapter;
        }
     
    }




    #endregion



    void OnDestroy()
    {
        SCR_Dll2Unity.ReturnFinishAntiLevelEvent -= ReturnFinishAntiLevel;
    }
  
}
