/*
 * Opens the hero list from the main screen and drives the guide steps that point at this button or
 * at a hero in the list. Awake stores the static instance, registers DoGuide for one guide name
 * and wires the click to OpenHeroListWnd. In guide mode the list stays closed with a tip until the
 * equipment guide is finished. Otherwise opening hides the main city, sets ms_bClickMainHero and
 * picks the guide hero before showing the list. For three guide names it then locks scrolling,
 * blocks input for 0.5 s and draws a frame around the chosen hero.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Item;
using GameLogic.Framework;
using GameLogic.Config;
public class SCR_HeroBtn : MonoBehaviour
{
    public static bool ms_bClickMainHero = false;  //是否点击了主界面英雄，所有想要打开英雄界面的按键都应该把这个值置true

    /// <summary>
    /// The last Awake sets this; OnDestroy unregisters the guide but leaves the reference.
    /// </summary>
    private static SCR_HeroBtn ms_instance;

    private SCR_HeroListWnd m_scrHeroListWnd;

    private void Awake()
    {
        ms_instance = this;
        SCR_GuideMgr.RegisterGuide("升星", DoGuide);
        // The clicked object is ignored, so OpenHeroListWnd can also be called directly with no
        // argument.
        UIEventListener.Get(gameObject).onClick = OpenHeroListWnd;
    }

    // 引导装备穿装备
    private void DoGuideUpgradeEquipment(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    private void DoGuide(string sGuideName)
    {
        // Input is blocked for 0.2 s, the same delay used before the frame is drawn.
        SCR_GuideMgr.CreateBgCollider(0.2f);
        Invoke("InvokeDoGuide", 0.2f);
    }

    private void InvokeDoGuide()
    {
        UISprite uiSprite = gameObject.GetComponent<UISprite>();
        // The frame uses the button sprite's size with no padding and points up.
        Vector3 v3Pos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(transform.position);
        //英雄按键向上引导
        CSWireFrame.CreateWireFrame(v3Pos, uiSprite.width, uiSprite.height,
            CSWireFrame.TipPos.Up, "进入英雄界面");
    }

    public void OpenHeroListWnd(GameObject go = null)
    {
        // Outside guide mode the list always opens; in guide mode it opens only after the
        // equipment guide step is finished.
        if (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished("穿装备"))
        {
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("该功能暂时未开启", Vector3.zero);
            return ;
        }
        //声音         
        I_Unity2Dll.PlaySound("界面打开动画");

        //隐藏主界面
        CSSceneMgr.ShowMainCity(false);

        SCR_HeroBtn.ms_bClickMainHero = true;    //表示确实是从主界面的英雄按钮打开的 
        // SetGuide runs before ShowHeroListWnd so the guide hero name is set before the window
        // shows; Guide sets it again for the same cases once the window exists.
        SetGuide();        
        SCR_HeroListWnd.ShowHeroListWnd();
        Guide();
    }

    private void SetGuide()
    {
        // Each case reads a hero name from the main-line string config; other guide names leave
        // the list's guide hero unchanged.
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "穿装备":
            case "升级穿装备":
                string sSku = CSMainLineStrValueCfg.GetData("穿装备指引").SContent;
                CSHeroList.f_instance.SetGuideHreoName(sSku);
                break;
            case "升星":
                string sHeroName = CSMainLineStrValueCfg.GetData("生星指引").SContent;
                CSHeroList.f_instance.SetGuideHreoName(sHeroName);
                break;
            case "灵魂石解锁":
                string sStoneHeroName = CSMainLineStrValueCfg.GetData("灵魂石解锁指引").SContent;
                CSHeroList.f_instance.SetGuideHreoName(sStoneHeroName);
                break;
        }
    }

    private void Guide()
    {
        m_scrHeroListWnd = SCR_HeroListWnd.f_instance;
        // If the list window has no instance, no guide setup happens.
        if (m_scrHeroListWnd == null)
        {
            return;
        }
        SCR_GuideMgr.DestroyGuideMark();
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "穿装备":
            case "升级穿装备":
                string sSku = CSMainLineStrValueCfg.GetData("穿装备指引").SContent;
                CSHeroList.f_instance.SetGuideHreoName(sSku);
                // The scroll view sits two levels above the hero content; turning it off stops the
                // list from scrolling while the guide runs.
                m_scrHeroListWnd._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled=
                    false;
                // The summon item is hidden during the 0.5 s input block and shown again in
                // CreateWireFrame.
                I_Unity2Dll.SetHeroSummonItemActive(false);
                SCR_GuideMgr.CreateBgCollider(0.5f);
                // Invoke by name needs CreateWireFrame to keep this exact method name.
                Invoke("CreateWireFrame", 0.5f);       
                break;
            case "升星":
                string sHeroName = CSMainLineStrValueCfg.GetData("生星指引").SContent;
                CSHeroList.f_instance.SetGuideHreoName(sHeroName);
                m_scrHeroListWnd._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled =
                    false;
                I_Unity2Dll.SetHeroSummonItemActive(false);
                SCR_GuideMgr.CreateBgCollider(0.5f);
                Invoke("CreateWireFrame", 0.5f);       
                break;
            case "灵魂石解锁":
                string sStoneHeroName = CSMainLineStrValueCfg.GetData("灵魂石解锁指引").SContent;
                CSHeroList.f_instance.SetGuideHreoName(sStoneHeroName);
                m_scrHeroListWnd._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled =
                    false;
                I_Unity2Dll.SetHeroSummonItemActive(false);
                SCR_GuideMgr.CreateBgCollider(0.5f);
                Invoke("CreateWireFrame", 0.5f);
                break;
        }
    }

    void CreateWireFrame()
    {
        m_scrHeroListWnd._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled = false;
        I_Unity2Dll.SetHeroSummonItemActive(true);
        Transform trHeroParent = m_scrHeroListWnd._goHeroContent.transform;
        // GetGuideHeroIndex is 1-based, so 3 selects child 2; the size comes from that entry's
        // second child sprite and the position from the entry itself.
        UISprite uiSprite = trHeroParent.GetChild(CSHeroList.f_instance.GetGuideHeroIndex() - 1)
            .transform.GetChild(1).GetComponent<UISprite>();
        Vector3 v3Pos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(trHeroParent.GetChild(CSHeroList.f_instance.GetGuideHeroIndex() - 1)
            .transform.position);
        //提示玩家选择合适的英雄，向左边指引
        CSWireFrame.CreateWireFrame(v3Pos, uiSprite.width, uiSprite.height,
            CSWireFrame.TipPos.Left, "选择英雄");
        // The guide hero is cleared once its frame exists.
        CSHeroList.f_instance.ResetGuideHeroName();
    }

    public void CreateCallHeroWireFrame()
    {
        m_scrHeroListWnd._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled = false;
        Transform trHeroParent = m_scrHeroListWnd._goHeroContent.transform;
        // Always targets the fourth child (index 3) and that child's own sprite; it relies on
        // m_scrHeroListWnd, which only Guide assigns.
        UISprite uiSprite = trHeroParent.GetChild(3).GetComponent<UISprite>();
        Vector3 v3Pos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(uiSprite.transform.position);
        //提示玩家选择合适的英雄，向左边指引
        CSWireFrame.CreateWireFrame(v3Pos, uiSprite.width, uiSprite.height,
            CSWireFrame.TipPos.Left, "选择英雄");
    }

    public static SCR_HeroBtn f_instance
    {
        get { return ms_instance; }
    }

    void OnDestroy()
    {
        SCR_GuideMgr.UnRegisterGuide("升星");
    }
}
