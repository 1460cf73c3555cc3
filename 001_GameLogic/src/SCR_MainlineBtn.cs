/*
 * Drives the main line entry button and the tutorial steps tied to it. Awake records the instance,
 * subscribes to three SCR_Dll2Unity events and, for the main line type only, registers guide
 * handlers by name; OnDestroy removes the subscriptions and the guide names. A click plays a sound
 * and loads the level selection scene, adding guide steps when SCR_GuideMgr.m_sCurGuide names a
 * tutorial stage. When the main line finishes loading, the button decides which guide event fires
 * next.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Map;

public class SCR_MainlineBtn : MonoBehaviour
{
    /// <summary>
    /// Set on the prefab. Only the main line value enables guides, wireframes and the DLL-event
    /// handlers; other values just load the selection scene on click.
    /// </summary>
    public  string _sFbType;

    private UISprite m_sprite;

    private float m_fWidth;
    private float m_fHeight;

    private static SCR_MainlineBtn ms_instance  = null;
    public static SCR_MainlineBtn f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    private string stoneGuideObject;
    /// <summary>
    /// Config entry looked up with the value read from the main line string config and 1.
    /// MainlineLoaded compares the bag stock of its exchange stone against its summon count.
    /// </summary>
    private CSHeroSoulStoneCfg heroSoulStone;
    void Awake()
    {
        ms_instance = this;

        SCR_Dll2Unity.MainlineLoadedEvent                      += MainlineLoaded;
        SCR_Dll2Unity.CreateMainLineWireFrameEvent           += CreateMainLineWireFrame;
        SCR_Dll2Unity.LoadingSelectLevelSceneEvent        += LoadingSelectLevelScene;

        stoneGuideObject = CSMainLineStrValueCfg.GetData("灵魂石解锁指引").SContent;
        heroSoulStone = CSHeroSoulStoneCfg.GetData(stoneGuideObject, 1);
        switch(_sFbType)
        {
            case "主线":
            {
                SCR_GuideMgr.RegisterGuide("主线0", DoZeroGuide);
                SCR_GuideMgr.RegisterGuide("0_0战斗", DoZeroFight);
                SCR_GuideMgr.RegisterGuide("普通1_1", DoGuide);
                SCR_GuideMgr.RegisterGuide("普通1_2", DoWireFrameGuide);
                SCR_GuideMgr.RegisterGuide("普通1_3", DoWireFrameGuide);
                SCR_GuideMgr.RegisterGuide("普通1_4", DoWireFrameGuide);
                SCR_GuideMgr.RegisterGuide("普通2_1", DoWireFrameGuide);
                SCR_GuideMgr.RegisterGuide("退出打捞", DoGuide);
                SCR_GuideMgr.RegisterGuide("灵魂石解锁", DoStoneGuide);
                SCR_GuideMgr.RegisterGuide("进入限时杀敌", DoGuide);
                SCR_GuideMgr.RegisterGuide("进入打金山", DoGuide);
                SCR_GuideMgr.RegisterGuide("进入BOSS战", DoGuide);
                SCR_GuideMgr.RegisterGuide("进入PVP", DoGuide);
                SCR_GuideMgr.RegisterGuide("选择第一章", DoGuideEmpty);
                break;
            }
        }

        // The sprite size is cached for the wireframes drawn around this button.
        m_sprite    = GetComponent<UISprite>();
        m_fWidth    = m_sprite.width;
        m_fHeight   = m_sprite.height;
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick    = OpenMainLineLevel;
    }
    
    void MainlineLoaded()
    {
        switch(_sFbType)
        {
            case "主线":
                // Returning through the guide first blocks input with a background collider for
                // 0.1 s, then fires the main screen event after the same delay. Invoke looks the
                // method up by name, so renaming TriggerMainlineEvent breaks it.
                if(SCR_GuideMgr.m_sCurGuide == "退回主界面")
                {
                    SCR_GuideMgr.CreateBgCollider(0.1f);
                    Invoke("TriggerMainlineEvent", 0.1f);
                    return;
                }
                // The soul stone guide fires only while it is unfinished and the bag holds at
                // least the summon count of exchange stones; for example, holding 10 when 10 are
                // needed triggers it.
                if (!I_Unity2Dll.CheckFinished("灵魂石解锁") && CSBagItemData.GetItemCount(heroSoulStone.f_sExchangeStoneName) >= heroSoulStone.f_uSummonStoneNum)
                {
                    SCR_GuideMgr.TriggerEvent("灵魂石解锁英雄指引");
                    return;
                }
                SCR_GuideMgr.TriggerEvent("主界面");
                break;
        }
    }

    void TriggerMainlineEvent()
    {
        SCR_GuideMgr.TriggerEvent("主界面");
    }

    /// <summary>
    /// The null default lets code call this directly, without a clicked object.
    /// </summary>
    public void OpenMainLineLevel(GameObject go = null)
    {        
        I_Unity2Dll.PlaySound("点击界面正确响应");
        switch(_sFbType)
        {
        	case "主线":
		        SCR_GuideMgr.DestroyGuideMark();
		        switch(SCR_GuideMgr.m_sCurGuide)
		        {
                    // The first tutorial stage skips the selection scene and enters level 0_0
                    // directly, using the field name from the battle string config.
                    case "主线0":
                        SCR_GuideMgr.DestroyGuideMark();
                        SCR_GuideMgr.CanFinishGuide();
                        string fieldName = CSBattleStrValueCfg.GetData("普通0_0").Value;
                        SCR_GuideMgr.TriggerEvent("战斗界面");
                        I_Unity2Dll.EnterLevelScene("0_0", fieldName);
                        break;
		            case "普通1_1":
                        // The 1_1 stage resets the deployed hero and partner data before loading
                        // the selection scene.
                        I_Unity2Dll.ResetClientDataInfo("上阵英雄");
                        I_Unity2Dll.ResetClientDataInfo("上阵伙伴");
                        SCR_GuideMgr.DestroyGuideMark();
                        SCR_GuideMgr.CanFinishGuide();
                        SCR_GuideMgr.TriggerEvent("选关界面");
                        I_Unity2Dll.LoadSelectLevelScene(_sFbType);
                        break;
                    case "普通1_2":
                    case "普通1_3":
                    case "普通1_4":
                    case "普通2_1":
                        I_Unity2Dll.LoadSelectLevelScene(_sFbType);
                        break;
                    default:
                        {
                            I_Unity2Dll.LoadSelectLevelScene(_sFbType);
                            // Outside the tutorial stages, the selection guide fires only when the
                            // elite level's prerequisite guide is done and the elite guide itself
                            // is not.
                            if (I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["精英关"].f_sPreGuideName) && !I_Unity2Dll.CheckFinished("精英关"))
                            {
                                SCR_GuideMgr.TriggerEvent("选关界面");
                            }
                        }
                        break;
        		}
                break;
        	default:
                I_Unity2Dll.LoadSelectLevelScene(_sFbType);
                break;
	    }
    }
    
    void LoadingSelectLevelScene()
    {
        switch(_sFbType)
        {
            case "主线":
                I_Unity2Dll.PlaySound("点击界面正确响应");
                I_Unity2Dll.LoadSelectLevelScene(_sFbType);
                break;
        }
    }
    

    public void CreateMainLineWireFrame()
    {
        switch(_sFbType)
        {
            case "主线":
            {
                // The button's world position is converted into the UIRoot's local space so that
                // the wireframe lines up with the button.
                Vector3 position = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(transform.position);
                CSWireFrame.CreateWireFrame(position, m_fWidth, m_fHeight, CSWireFrame.TipPos.Up, "进入主线", false, true, true, false);
            }
                break;
        } 
    }
    
    void DoZeroGuide(string sGuideName)
    {
        Vector3 pos = transform.localPosition;
        // The first guide uses the button's local x with a fixed y of -278.
        pos.y = -278;
        CSWireFrame.CreateWireFrame(pos, m_fWidth, m_fHeight, CSWireFrame.TipPos.Up, "进入主线", false, true, true, false);
    }
    void DoStoneGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoZeroFight(string sGuideName)
    {
    }
    void DoGuide(string sGuideName)
    {
		if(sGuideName == "普通1_1")
        {
            I_Unity2Dll.SaveSystemHeroData("");
        }
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoGuideEmpty(string sGuideName)
    {
    }
    void DoWireFrameGuide(string sGuideName)
    {
		// As in MainlineLoaded, a 0.1 s collider blocks input while Invoke draws the wireframe
		// after the same delay, again by method name.
		SCR_GuideMgr.CreateBgCollider(0.1f);
		Invoke("CreateMainLineWireFrame", 0.1f);
    }
    void DoEnd(string sGuideName)
    {
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.MainlineLoadedEvent           -= MainlineLoaded;
        SCR_Dll2Unity.CreateMainLineWireFrameEvent  -= CreateMainLineWireFrame;
        SCR_Dll2Unity.LoadingSelectLevelSceneEvent  -= LoadingSelectLevelScene;

        SCR_GuideMgr.UnRegisterGuide("普通1_1");
        SCR_GuideMgr.UnRegisterGuide("普通1_2");
        SCR_GuideMgr.UnRegisterGuide("普通1_3");
        SCR_GuideMgr.UnRegisterGuide("普通1_4");
        SCR_GuideMgr.UnRegisterGuide("退出打捞");
        SCR_GuideMgr.UnRegisterGuide("主线0");
        SCR_GuideMgr.UnRegisterGuide("0_0战斗");
        SCR_GuideMgr.UnRegisterGuide("灵魂石解锁");
        SCR_GuideMgr.UnRegisterGuide("进入限时杀敌");
        SCR_GuideMgr.UnRegisterGuide("进入打金山");
        SCR_GuideMgr.UnRegisterGuide("进入BOSS战");
        SCR_GuideMgr.UnRegisterGuide("进入PVP");
        SCR_GuideMgr.UnRegisterGuide("普通2_1");
        SCR_GuideMgr.UnRegisterGuide("选择第一章");
    }
}
