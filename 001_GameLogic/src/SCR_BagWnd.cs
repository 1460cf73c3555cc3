/*
 * Root of the bag window. Awake publishes the singleton that SCR_BagBtn uses to reach the menu and
 * return button. The return button plays a sound, calls RemoveParent and restores the main menu.
 * It may fire the main-screen guide event, destroys the item objects held by the hero experience
 * window, and then destroys the bag window.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Framework;

public class SCR_BagWnd : MonoBehaviour 
{
    public GameObject _goReturnBtn;
    public GameObject _goItemShowWnd;
    public GameObject _goBagMenu;
    private static SCR_BagWnd ms_instance;

    public static SCR_BagWnd f_instance
    {
        get
        {
            return ms_instance;
        }
    }


	// Use this for initialization
	void Awake () 
    {
        ms_instance = this;
	}

    void Start()
    {  
        UIEventListener.Get(_goReturnBtn).onClick += OnReturnBtnClick;
    }
	

    void OnReturnBtnClick(GameObject go)
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");

        GameLogic.InitData.CSRefreshGrid.RemoveParent();
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
        // The "主界面" event fires only when "英雄升级" is finished and the guide configured after it is
        // driven by that same event.
        if (GameLogic.Framework.I_Unity2Dll.CheckFinished("英雄升级"))
        {
            string sNextGuideName = GameLogic.Config.CSGuideCfg.GuideInfoDict["英雄升级"].SNextGuideName;
            if (CSGuideCfg.GuideInfoDict[sNextGuideName].f_sEventName == "主界面")
            {
                SCR_GuideMgr.TriggerEvent("主界面");
            }
        }
        // The hero experience window may not exist; when it does, each object in its f_lstBagItem
        // is destroyed.
        if (SCR_HeroAddExpMgr.f_instance != null) 
        {
            for (int i = 0; i < SCR_HeroAddExpMgr.f_instance.f_lstBagItem.Count; i++) 
            {
                Destroy(SCR_HeroAddExpMgr.f_instance.f_lstBagItem[i]);
            }
        }
        Destroy(this.gameObject);
    }
}
