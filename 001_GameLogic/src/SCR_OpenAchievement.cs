/*
 * Main-line button for the achievement window, with a prompt marker and the "加成就" guide. Awake
 * registers a guide handler that shows the communication window for that guide. Start hides the
 * prompt, then sets the button's and prompt's visibility from CSAchievementMgr.IsShowPrompt. A
 * click opens the window with the entry animation, creating the prefab only when no live window is
 * cached.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Achievement;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_OpenAchievement : MonoBehaviour
{
    public GameObject _prompt;
    public static SCR_OpenAchievement f_instance;
    private GameObject m_achievementWnd;
    private SCR_AchievementMgr m_csAchievementMgr;

    private GameObject m_uiRoot; 

    void Awake()
    {
        SCR_GuideMgr.RegisterGuide("加成就", DoGuide);
        // This reads SCR_MainLineRoot.f_instance, so the root must be set before this object
        // wakes.
        m_uiRoot = SCR_MainLineRoot.f_instance.gameObject;
    }

    private void DoGuide(string sGuideName) 
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    public void CreateWireFrame()
    {
        UISprite BagBtnSprite = GetComponent<UISprite>();
        Vector3 BagBtnPos = m_uiRoot.transform.InverseTransformPoint(BagBtnSprite.transform.position);
        CSWireFrame.CreateWireFrame(BagBtnPos, BagBtnSprite.width, BagBtnSprite.height, CSWireFrame.TipPos.Left, "进入成就系统",
                                    false, true, true, false);
    }

	// Use this for initialization
	void Start () 
    {
        f_instance = this;
        _prompt.SetActive(false);
        bool bIsShow = CSAchievementMgr.IsShowPrompt();
        SetPromptState(bIsShow);
	}

    /// <summary>
    /// NGUI sends OnClick to the object that holds the collider, so no listener is registered here.
    /// </summary>
    void OnClick()
    {
        // During a guide, clicks are rejected with an error sound until the guide configured
        // before "加成就" is finished.
        if(SCR_GuideMgr.m_bGuideState && !GameLogic.Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["加成就"].f_sPreGuideName))
        {
            CSAudioMgr.PlaySound("点击界面错误反馈");
            return;
        }
        CSAudioMgr.PlaySound("点击界面正确响应");

        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(false);
        // A closed window destroys itself, and Unity treats a destroyed object as null, so the
        // next click creates a fresh window.
        if (m_achievementWnd == null) 
        {
            m_achievementWnd = CSPrefabMgr.CreateGameObject("AchievementWnd");
        }
        m_achievementWnd.transform.parent = m_uiRoot.transform;
        m_achievementWnd.transform.localPosition = Vector3.zero;
        m_achievementWnd.transform.localScale = Vector3.one;
        
        
        if (m_achievementWnd != null)
        {
            m_csAchievementMgr = m_achievementWnd.GetComponent<SCR_AchievementMgr>();
            m_csAchievementMgr.ShowAchievement(true);
        }

        // During "加成就", the guide mark is removed and the "加成就a" communication window is shown.
        if ((SCR_GuideMgr.m_sCurGuide == "加成就"))
        {
            SCR_GuideMgr.DestroyGuideMark();
            GameLogic.Framework.I_Unity2Dll.ShowCommunicationWnd("加成就a");
        }
    }

    public void SetPromptState(bool bIsShow)
    {
        // In guide state, the button is hidden until the guide before "加成就" is finished. Outside
        // guide state, it is always shown. Whenever the button is shown, the prompt follows
        // bIsShow.
        if(SCR_GuideMgr.m_bGuideState)
        {
            if (GameLogic.Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["加成就"].f_sPreGuideName))
            {
                this.gameObject.SetActive(true);
                _prompt.SetActive(bIsShow);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            this.gameObject.SetActive(true);
            _prompt.SetActive(bIsShow);
        }
    }

    void OnDestroy()
    {
        // Removes the handler registered in Awake.
        SCR_GuideMgr.UnRegisterGuide("加成就");
    }
}
