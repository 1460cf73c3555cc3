/*
 * Handles the button that returns from level selection to the main line scene. Awake keeps the
 * first instance in _Instance and subscribes to the event that draws a highlight frame around the
 * button; OnDestroy unsubscribes. When m_bCanCheckGuide is set, Update checks once whether the
 * player came back from a battle and fires the matching guide event.
 */
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Map;
using GameLogic.Rpc;
using GameLogic.Scene;
using UnityEngine;
using GameLogic.Framework;

public class SCR_ReturnMainlineBtn : MonoBehaviour
{
    public static SCR_ReturnMainlineBtn _Instance = null;
    private float m_fWidth;
    private float m_fHeight;
    public bool m_bCanCheckGuide;

    void Awake()
    {
        // A second instance logs an error but still subscribes and sizes itself, while _Instance
        // keeps pointing at the first.
        if (_Instance == null)
        {
            _Instance = this;
        }
        else
        {
            Debug.LogError("已存在SCR_ReturnMainlineBtn");
        }

        SCR_Dll2Unity.CreateSelectLevelWireFrameEvent += CreateSelectLevelWireFrame;
        m_fWidth = GetComponent<UISprite>().width;
        m_fHeight = GetComponent<UISprite>().height;
    }

    void Update()
    {
        if (m_bCanCheckGuide)
        {
            // Runs only after a battle whose last normal field has no end dialog, and only when
            // the chapter award panel is not showing. The guide-back flag picks the main screen
            // event over the selection event and is cleared once used.
            if (CSGuideCfg._bIsFromBattle && !CSDialogTriggerCfg.HasEndDialog(Mapinfo.ms_sNormalLastFieldName))
            {
                CSGuideCfg._bIsFromBattle = false;
                if (!CSGuideCfg._bIsShowChapterAwardPanel)
                {
					if (CSGuideCfg._bIsGuideBack)
                    {
                        SCR_GuideMgr.TriggerEvent("退回主界面");
                        CSGuideCfg._bIsGuideBack = false;
                    }
                    else
					{
                        Debug.Log(222);
                        SCR_GuideMgr.TriggerEvent("选关界面");	
                    }
                }
            }

            // Cleared whether or not an event fired, so the check runs once each time the flag is
            // set.
            m_bCanCheckGuide = false;
        }
    }
    
    public void CreateReturnMainLineWireFrame()
    {
        CreateSelectLevelWireFrame();
    }

    void DoGuide(string sGuideName)
    {
        I_Unity2Dll.ResetClientDataInfo("已完成指引");
        CSWireFrame.CreateWireFrame(transform.localPosition, m_fWidth + 10, m_fHeight + 10, CSWireFrame.TipPos.Center, "", false, true, true, false);
    }
    void DoExit(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    void CreateSelectLevelWireFrame()
    {
        CSWireFrame.CreateWireFrame(transform.localPosition, m_fWidth + 10, m_fHeight + 10, CSWireFrame.TipPos.Center, "", false, true, true, false);
    }

    void OnClick()
    {
        switch(SCR_GuideMgr.m_sCurGuide)
        {
            case "退回主界面":
                SCR_GuideMgr.DestroyGuideMark();
                break;
        }
        CSSceneMgr.DestorySweepEquip();
        I_Unity2Dll.PlaySound("返回关闭按钮");
        // The target scene name is set before the UI root load starts.
        SCR_InitGame.LoadedLevelName = "mainlineScene";
        CSLoadSceneUIRoot.LoadSceneUIRoot("");
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.CreateSelectLevelWireFrameEvent -= CreateSelectLevelWireFrame;
    }
}
