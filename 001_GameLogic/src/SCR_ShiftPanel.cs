/*
 * Toggles the battle HUD between the arms panel and the skill panel. Start caches the Change clip
 * and both button managers and subscribes to the death event. Once the skill manager reports
 * f_bIsStart, Update runs a one-time setup through SkillPanelHide, which also caches the button
 * lists and tweens that later clicks need. Each click plays Change forward or backward, swaps
 * which manager is shown and which is translucent, and bounces the first button of the panel being
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
using GameLogic.Framework;
using GameLogic.Scene;

/// <summary>
/// 技能和兵种界面的切换
/// </summary>
public class SCR_ShiftPanel : MonoBehaviour
{
	public GameObject _skillPanelObj;
	public GameObject _soldierPanelObj;
	public GameObject _goNotAllowed;

	public GameObject _armsBtnWnd;

	public static bool g_bIsArms; //用于判断兵种是否第一次被点击使
	
	private List<SCR_ArmsBtn> m_lstArmsBtn = new List<SCR_ArmsBtn>();	
	private List<SCR_SkillBtn> m_lstSkillBtn = new List<SCR_SkillBtn>();	

	private SCR_ArmsBtnMgr m_scrArmsBtnMgr;
	private SCR_SkillBtnMgr m_scrSkillBtnMgr;	

	private TweenPosition m_tweenArmsPosition;
	private TweenPosition m_tweenSkillPosition;

	private bool m_bIsOnce = true;  //一些逻辑需要首次遇到SCR_SkillBtnMgr中的m_bStart为true的时候才执行，所以用此参数

	private Animation m_aniShift;

	private float m_fClipLength;

	/// <summary>
	/// This is true while the arms panel is shown; Start sets it to true.
	/// </summary>
	private bool m_bIsArmsPanel;
	//时间单位距离开始时间
	private float m_fOldStartTime = 0;

	public bool f_bIsArmsPanel
	{
		get 
		{
			return m_bIsArmsPanel;
		}
	} 
	// Use this for initialization
	void Start()
	{
		m_bIsArmsPanel = true;

		m_aniShift = this.GetComponent<Animation>();
		// The clip length lets the reverse play start from the clip's end.
		m_fClipLength = m_aniShift["Change"].clip.length;
		
		m_scrSkillBtnMgr = _skillPanelObj.GetComponent<SCR_SkillBtnMgr>();
		m_scrArmsBtnMgr = _armsBtnWnd.GetComponent<SCR_ArmsBtnMgr>();		

		SCR_Dll2Unity.OnDieEvent += OnDie;
	}
	
	// Update is called once per frame
	void Update()
	{
		//初始时技能栏存在科技才显示
		if(m_scrSkillBtnMgr != null && m_scrSkillBtnMgr.f_bIsStart && m_bIsOnce)
		{
			// This runs once, after the skill manager starts. With no skill buttons, this object
			// is hidden. SkillPanelHide must run before any click, because it fills the lists and
			// tweens that ArmsPanelHide uses.
			if(m_scrSkillBtnMgr.f_lstSkillBtn.Count == 0)
			{
				gameObject.SetActive(false);
			}

			//默认时隐藏
			SkillPanelHide();
			m_bIsOnce = false;
		}
	}

	private void OnDie()
	{
		_goNotAllowed.SetActive(true);
	}

	//当兵种面板弹出的时候，注意将技能列表进栏候位；当技能面板弹出的时候，兵种列表进栏候位。	
	private void OnClick()
	{
		//没有这个判断，出现BUG:快速点就会闪现两次
		if(m_fOldStartTime != 0 && Time.realtimeSinceStartup - m_fOldStartTime < 0.1)
		{
			// For example, a click 0.05 s after the last handled click is ignored. Only handled
			// clicks record their time, so the 0.1 s window is measured from the last accepted
			// click.
			return;
		}
		//记录上一次生成消息的时间
		m_fOldStartTime = Time.realtimeSinceStartup;

		I_Unity2Dll.PlaySound("点击界面正确响应");

		CSBubble.DestoryBubble(); //点击switch后气泡关闭
		
		if(m_bIsArmsPanel)
		{
			// This plays the clip forward from 0 to show skills. The else branch plays the same
			// clip from its end at speed -1.
			m_aniShift["Change"].time = 0;
			m_aniShift["Change"].speed = 1;
			m_aniShift.Play("Change");
			m_bIsArmsPanel = false;
			ArmsPanelHide();
			SkillBounceAnimation();
		}
		else
		{
			m_aniShift["Change"].time = m_fClipLength;
			m_aniShift["Change"].speed = -1;
			m_aniShift.Play("Change");
			m_bIsArmsPanel = true;
			SkillPanelHide();
			ArmsBounceAnimation();	
		}
	}

	private void ArmsBounceAnimation()
	{
		g_bIsArms = true;

		m_scrArmsBtnMgr.f_bHasNextArmBtn = true;
		m_scrArmsBtnMgr.ResetArmsCountList();//兵种按钮弹回来的时候，应该把栏候恢复到第一个兵种按钮为0的位置
		
		if(m_lstArmsBtn.Count > 0)
		{
			m_lstArmsBtn[0].ResetScale(); //设置弹回前缩放复原
			m_lstArmsBtn[0]._aniBounce["Bounce"].time = 0;
			m_lstArmsBtn[0]._aniBounce.Play("Bounce");
		}
	}
	
	private void ArmsPanelHide()
	{
		m_scrArmsBtnMgr.Hide();
		m_scrSkillBtnMgr.Show();
		m_scrArmsBtnMgr.Translucent();
		m_scrSkillBtnMgr.CancelTranslucent();
		// The arms tween runs forward and the skill tween in reverse; SkillPanelHide runs them the
		// other way round.
		m_tweenArmsPosition.PlayForward();
		m_tweenSkillPosition.PlayReverse();

		MagicAlpha();
		// The bounce animations on the arms buttons are stopped 0.1 s later, through a name-based
		// Invoke.
		Invoke("ArmsPanelReverse", 0.1f);
	}

	private void MagicAlpha()
	{
		m_scrArmsBtnMgr.f_bDoMagicAlpha = true;
		for(int i = 0; i < m_lstArmsBtn.Count; i++)
        {
			TweenAlpha magicAlpha = m_lstArmsBtn[i].f_MagicAlpha;
            // A near-zero duration makes each reverse alpha tween finish almost at once.
            magicAlpha.duration = 0.001f;
            magicAlpha.PlayReverse();
		}
	}

	private void ArmsPanelReverse()
    {
        for(int i = 0; i < m_lstArmsBtn.Count; i++)
        {
            m_lstArmsBtn[i]._aniBounce.Stop("Bounce");
        }
    }

	private void SkillBounceAnimation()
    {
        g_bIsArms = false;
        m_scrSkillBtnMgr.ResetSkillCountList();
		if(m_lstSkillBtn.Count > 0)
        {
            m_lstSkillBtn[0]._aniSkill.Play("Bounce");
		}
	}

	private void SkillPanelHide()
	{		
		m_scrSkillBtnMgr.Hide();
		m_scrArmsBtnMgr.Show();
		m_scrSkillBtnMgr.Translucent();
		m_scrArmsBtnMgr.CancelTranslucent();

		// Lists and tweens are fetched from the managers only while the local list is empty. An
		// empty manager list is fetched again on the next call. Assigning shares the manager's
		// list object.
		if (m_lstSkillBtn.Count <= 0)
		{
			m_lstSkillBtn = m_scrSkillBtnMgr.f_lstSkillBtn;
			m_tweenSkillPosition = m_scrSkillBtnMgr.f_SkillMgrTweenPos;
		}
		
		if(m_lstArmsBtn.Count <= 0)
		{
			m_lstArmsBtn = m_scrArmsBtnMgr.f_lstArmsBtn;
			m_tweenArmsPosition = m_scrArmsBtnMgr.f_ArmsMgrTweenPos;
		}

		m_tweenSkillPosition.PlayForward();
		m_tweenArmsPosition.PlayReverse();
	}

	private void OnDestroy()
	{
		// Unsubscribing here stops the static event from calling a destroyed panel.
		SCR_Dll2Unity.OnDieEvent -= OnDie;
	}
}
