/*
 * Lays out one chapter page of level buttons for the level-select screen. The manager calls
 * ResetLevelID, then SetAntiLevelPos, then SetAntiLevelBtnState on each page it builds. That order
 * gives button IDs their chapter prefix before any unlock or star lookup. CreateSkipMark later
 * finds a button by that full ID, scrolls the page toward it and marks it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Framework;


public class SCR_AntiChapter : MonoBehaviour
{
	
	/// <summary>
	/// List order is the unlock order: SetAntiLevelBtnState treats each index as the position of
	/// that button in the chapter.
	/// </summary>
	public List<SCR_SelectAntiLevelBtn> _lstScrAntiLevel = new List<SCR_SelectAntiLevelBtn>();


	 
    Transform m_transfrom;
    UIPanel m_UIPanel;
	Vector3 m_vecTempPos;

	void Awake()
	{
		m_transfrom = transform;
		m_UIPanel = gameObject.GetComponent<UIPanel>();
	}

	/// <summary>
	/// 区号改变引起的关卡ID改变
	/// </summary>
	/// <param name="uChapter"></param>
	public void ResetLevelID(int uChapter)
	{
        for (int i = 0; i < _lstScrAntiLevel.Count; i++)
        {
            _lstScrAntiLevel[i].ResetLevelID(uChapter);
        }
	}


	/// <summary>
	/// 设置关卡位置
	/// </summary>
	/// <param name="uLevelCount">U level count.</param>
	/// <param name="bCurChap">If set to <c>true</c> b current chap.</param>
	public void SetAntiLevelPos(int uLevelCount,bool bCurChap = true)
	{

		if (bCurChap)//只对当前区域其作用
		{
			// Scrolls the page vertically in three bands: fewer than 2 levels puts y at 720, 2 to
			// 4 puts it at 0, and 5 or more at -720. The clip offset always moves opposite to the
			// position, so the panel's visible window stays where it is while the content shifts.
			if (uLevelCount < 2)
			{
				m_vecTempPos = m_transfrom.localPosition;
				m_vecTempPos.y =  720;
				m_transfrom.localPosition = m_vecTempPos;
				
				m_UIPanel.clipOffset = new Vector2(0, -720); 
				
				
			}
			else if (uLevelCount < 5)
			{
				m_vecTempPos = m_transfrom.localPosition;
				m_vecTempPos.y = 0;
				m_transfrom.localPosition = m_vecTempPos;
				
				m_UIPanel.clipOffset = Vector2.zero;  
				
			}
			else
			{
				m_vecTempPos = m_transfrom.localPosition;
				m_vecTempPos.y = -720 ;
				m_transfrom.localPosition = m_vecTempPos;
				
				m_UIPanel.clipOffset = new Vector2(0, 720);  
				
			}
		}
	}

	/// <summary>
	/// 设置按钮是否能点击
	/// </summary>
	/// <param name="uLevelCount"></param>
	public void SetAntiLevelBtnState(int uLevelCount)
	{
		// Negative counts clamp to 0. Buttons below the count show as complete, the button at the
		// count is open but not done, and the rest are locked. The count must be a valid index or
		// the indexer throws. Example: 3 with 8 buttons gives indices 0-2 complete, 3 open with a
		// click tip, and 4-7 locked.
		uLevelCount = (uLevelCount < 0 ? 0 : uLevelCount);
		for (int i = 0; i < uLevelCount; i++)
		{
			_lstScrAntiLevel[i].SetEnable(true);
		}

		{

			_lstScrAntiLevel[uLevelCount].SetEnable(false);
			for (int i = uLevelCount + 1; i < _lstScrAntiLevel.Count; i++)
			{
				_lstScrAntiLevel[i].SetDisable();
			}


			if (uLevelCount != _lstScrAntiLevel.Count - 1)//最后一小关不能建
			{
			    _lstScrAntiLevel[uLevelCount].CreateClickTip();
			}
		}
	}

	public void CreateSkipMark(string m_sSkipFbName)
	{
		for (int i = 0; i < _lstScrAntiLevel.Count; i++)
		{
			if (_lstScrAntiLevel[i]._slevelBtnID == m_sSkipFbName)
			{
				// Passes the button's index as the level count, so index 3 scrolls to the middle
				// band (y = 0). Only the first matching button gets the mark.
				SetAntiLevelPos(i);
				_lstScrAntiLevel[i].ShowSkipGuideMark();
                return;
			}
		}
	}
}
