/*
 * Drives one level button: its sprites and stars show it as locked, open or completed. A click on
 * an enabled button fills the shared level-description window with rewards and publishes this
 * button's level ID. The owning chapter sets the ID prefix, then calls SetEnable or SetDisable.
 * ShowSkipGuideMark and CreateClickTip attach prefab markers under the button sprite.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Scene;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_SelectAntiLevelBtn : MonoBehaviour
{
	/// <summary>
	/// 关卡级别
	/// </summary>
	public string _slevelBtnID;



	public GameObject _goMe;
	public GameObject _goCompleteMask;
	
	public List<GameObject> _lstYou = new List<GameObject>();

	bool m_bIsEnable;
	GameObject m_goSkipGuideMark;
    UISprite m_spriteMe;

	void Awake()
	{
		// ShowCompleteStar(0) below turns the mask back on, with every star child hidden.
		m_bIsEnable = false;
		_goCompleteMask.SetActive(false);
        m_spriteMe = _goMe.GetComponent<UISprite>();
		ShowCompleteStar(0);
	}

	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(_goMe).onClick = EnterBattle;

	}

	public void ShowSkipGuideMark()
	{
		// Allows only one skip mark per button; the check becomes false again after EnterBattle
		// destroys the mark.
		if (m_goSkipGuideMark)
		{
			return;
		}

		m_goSkipGuideMark = I_Unity2Dll.CreateGameObject("SkipGuideMark");  
		m_goSkipGuideMark.transform.parent = _goMe.transform;
		m_goSkipGuideMark.transform.localPosition = Vector3.zero;
		m_goSkipGuideMark.transform.localScale = Vector3.one;
	}



	public void SetEnable(bool bComplete)
	{



		// Both cases make the button clickable. bComplete only decides whether stars are
		// refreshed; both paths set the same normal sprites.
		m_bIsEnable = true; 

		if (bComplete)
		{
			CompleteMark();
		}
		else
		{
			UnLockedMark();
		}

    }

	public void SetDisable()
	{
		m_bIsEnable = false;
		LockedMark();
		


    }

	/// <summary>
	/// 通关 标志
	/// </summary>
	public void CompleteMark()
	{

		// Stars come from the account's star table, keyed by the full prefixed level ID; with no
		// entry, the stars keep their current state.
		if ( SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(_slevelBtnID))
		{
			int  uStarNum = SCR_AccountDataMgr.f_dicStarInfo[_slevelBtnID];
			ShowCompleteStar(uStarNum);
		}

		if (_goMe != null)
		{
			m_spriteMe.spriteName = "主线me";
		}
		
		for (int i = 0; i < _lstYou.Count; i++)
		{
			_lstYou[i].GetComponent<UISprite>().spriteName = "主线who";
		}

	}

	/// <summary>
	/// 未通关
	/// </summary>
	public void UnLockedMark()
	{

		if (_goMe != null)
		{
			m_spriteMe.spriteName = "主线me";
		}


		for (int i = 0; i < _lstYou.Count; i++)
		{
			_lstYou[i].GetComponent<UISprite>().spriteName = "主线who";
		}

	}


	/// <summary>
	/// 锁定标志
	/// </summary>
	public void LockedMark()
	{



		if (_goMe != null)
		{
			m_spriteMe.spriteName = "主线me_un";
		}


		for (int i = 0; i < _lstYou.Count; i++)
		{
			_lstYou[i].GetComponent<UISprite>().spriteName = "主线who_un";
		}


	}

	void ShowCompleteStar(int uStarNum)
	{
		int uShowIndex = 0;
		_goCompleteMask.SetActive(true);
		// Shows the first uStarNum children of the mask in hierarchy order and hides the rest; 2
		// stars over 3 children shows the first two.
		foreach (Transform child in _goCompleteMask.transform)
		{
			if (uShowIndex < uStarNum)
			{
				child.gameObject.SetActive(true);
				uShowIndex++;
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}




	/// <summary>
	/// 创建点击提示
	/// </summary>
	public void CreateClickTip()
	{
		GameObject goClickTip = I_Unity2Dll.CreateGameObject("ClickTip");
		goClickTip.transform.parent = _goMe.transform;
		// Puts the tip at half the sprite's height, rounded up: a height of 75 gives y = 38.
		goClickTip.transform.localPosition = new Vector3(0,Mathf.CeilToInt(m_spriteMe.height * 0.5f),0);  
		goClickTip.transform.localScale = Vector3.one;

	}


	void EnterBattle(GameObject go)
	{
	

		// Locked buttons ignore clicks and play no sound.
		if (!m_bIsEnable)
		{
			return;
		}

		//音效
		I_Unity2Dll.PlaySound("点击界面正确响应");

		// The description window's OK button reads this static to know which level to start.
		SCR_DescOKBtn.f_sFieldId = _slevelBtnID;
		SCR_SelectLevelRoot.f_instance._MoneyLabel.text = CSUserLevelExpCfg.GetData(CSUserData.f_uLevel).f_uAwardMoney.ToString();
		SCR_SelectLevelRoot.f_instance._ExpLabel.text = I_Unity2Dll.GetLevelRewardExp(_slevelBtnID).ToString();
		SCR_SelectLevelRoot.f_instance._LevelDescWnd.SetActive(true);


		I_Unity2Dll.RetFbItemAward(_slevelBtnID);
		
		
		if (m_goSkipGuideMark)
		{
			Destroy(m_goSkipGuideMark);
		}

	}


	/// <summary>
	/// 改变区域引起的关卡id改变
	/// </summary>
	/// <param name="uChap"></param>
	public void ResetLevelID(int uChap)
	{

		string sChap = uChap.ToString();
		// Each call prepends the literal prefix and the chapter number again. Chapter 3 turns ID X
		// into the prefix, then "3", then X.
		_slevelBtnID = "普通" + sChap + _slevelBtnID;

	}


}
