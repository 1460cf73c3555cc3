/*
 * Shows the success popup for one tech item: the caller sets f_sTechIndex and calls Init, which
 * fills the icon, title and description from CSTechnologyCfg, shows the window and plays its enter
 * clip. A click on the big background leads to PlayOutAni, which plays the exit clip and schedules
 * HideWnd after the clip's length. HideWnd deactivates the window and, in one guide step, opens
 * the next dialogue.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Framework;


public class SCR_BuySuccesdWnd : MonoBehaviour  
{
	//科技图标
	public UISprite _icon;
	public GameObject _bigbackground;
	public GameObject _minbackground;
	
	//科技名称
	public UILabel _titleLabel;
	
	//科技描述
	public UILabel _descLabel;
	
	//文字和标题界面
	public GameObject _descObj;
	public GameObject _titleObj;
	
	public GameObject _iconParent;

	//科技名称
	public string f_sTechIndex 
	{
		get 
		{
			return m_sTechIndex;
		}

		set 
		{
			m_sTechIndex = value;
		}
	}
	
	private string m_sTechIndex;
	private Animation m_ani;

	/// <summary>
	/// Cleared once the exit starts, so further clicks are ignored until the next Init.
	/// </summary>
	private bool m_bIsClick = true;//是否可点击

	void Start()
	{
		UIEventListener.Get(_bigbackground).onClick = OnClickHideWnd;
	}

	//初始化
	public void Init()
	{
		m_bIsClick = true;
		_icon.spriteName = CSTechnologyCfg.GetData(m_sTechIndex).f_sNormalSptite;
		gameObject.SetActive (true);

		_titleLabel.text = CSTechnologyCfg.GetData (m_sTechIndex).f_sDisplayName;
		_descLabel.text = CSTechnologyCfg.GetData (m_sTechIndex).f_sDesc;

		m_ani = GetComponent<Animation> ();
		if (m_ani != null)
		{
			m_ani.Play ("ShopWndSP_Enter");
			
			float fDuration = m_ani["ShopWndSP_Enter"].length;
		}
	}
	
	//点击隐藏窗口
	void OnClickHideWnd(GameObject go)
	{
		if (!m_bIsClick) return;

		// If an exit is already scheduled while the enter clip runs, the clip is stopped, the
		// widgets snap to fixed final transforms and the exit is pushed back one second; otherwise
		// the exit starts at once.
		if (IsInvoking ("PlayOutAni") && m_ani.IsPlaying ("ShopWndSP_Enter")) 
		{
			CancelInvoke("PlayOutAni");
			m_ani.Stop ("ShopWndSP_Enter");

			_minbackground.transform.localScale = Vector3.one;
			_descObj.transform.localScale = Vector3.one;
			_titleObj.transform.localScale = Vector3.one;
			_titleObj.transform.localEulerAngles = Vector3.zero;
			_iconParent.transform.localPosition = new Vector3(-329, -67, 0);
			_iconParent.transform.localEulerAngles = new Vector3(0, 0, 20);
			_iconParent.transform.localScale = Vector3.one * 2;
			
			Invoke ("PlayOutAni", 1f);
		}
		else
		{
			CancelInvoke("PlayOutAni");
			PlayOutAni ();
		}
	}

	//播放淡出动画
	void PlayOutAni()
	{
		m_bIsClick = false;
		CancelInvoke ("PlayOutAni");

		
		float fDuration = 0;
		if (m_ani != null)
		{
			m_ani.Play ("ShopWndSP_Out");
			
			fDuration = m_ani["ShopWndSP_Out"].length;
		}
		
		// Without an Animation the delay stays 0.
		Invoke ("HideWnd", fDuration);
	}

	//隐藏窗口
	void HideWnd()
	{
		gameObject.SetActive (false);
		if (SCR_GuideMgr.m_sCurGuide == "星星商店1")
        {
			I_Unity2Dll.ShowCommunicationWnd ("星星商店3");
		}
	}
}
