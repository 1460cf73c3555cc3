/*
 * Drives the hero-list button on the chapter screen and its part in the equip tutorials. Awake
 * publishes the instance, syncs the equip hint and registers DoGuide for one guide key, which
 * OnDestroy unregisters. OnEnable hides the button while that guide is pending. Clicking opens the
 * hero list and, for a matching guide, points at a configured hero: GuideAction prepares the list,
 * and half a second later CreateWireFrame frames that hero's icon.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common.Audio;
using GameLogic.Item.Hero;
using GameLogic.Item;
using GameLogic.Framework;

public class SCR_ChapterHeroBtn : MonoBehaviour 
{
    public GameObject _goHeroBtn;
    public GameObject _goHeroTips;

    /// <summary>
    /// Holds the last instance to run Awake; other code reaches this button through it.
    /// </summary>
    public static SCR_ChapterHeroBtn f_instance;

    #region Runtime

    void Awake()
    {
        f_instance = this;
        _goHeroTips.SetActive(false);
        SetCanEquip(CSHeroMain.ms_bCanEquip);
        SCR_GuideMgr.RegisterGuide("穿装备", DoGuide);
    }

	void Start () 
    {
        UIEventListener.Get(_goHeroBtn).onClick = ShowHeroList;
	}

    void OnEnable()
    {
        // While guiding, the button stays hidden until the guide registered in Awake is finished;
        // DoGuide shows it again when that guide fires.
        if (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished("穿装备"))
        {
            _goHeroBtn.SetActive(false);
            return;
        }
        _goHeroBtn.SetActive(true);
    }
    #endregion

    #region Function
    public void SetCanEquip(bool bCanEquip)
    {
        _goHeroTips.SetActive(bCanEquip);
    }

    private void ShowHeroList(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");
        SCR_HeroBtn.ms_bClickMainHero = false;
        SCR_HeroListWnd.ShowHeroListWnd();

        Guide();
    }
    #endregion

    #region Private

    private void Guide()
    {
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "英雄技能升级":
                string sGuideName = CSMainLineStrValueCfg.GetData("技能升级指引").SContent;
                GuideAction(sGuideName);

                break;
            // Falls through to the next case, so both guide keys point at the same configured
            // hero.
            case "升级穿装备":
                
            case "穿装备":
                sGuideName = CSMainLineStrValueCfg.GetData("穿装备指引").SContent;
                GuideAction(sGuideName);
                break;

            default:
                break;
        }
    }

    private void GuideAction(string GuideName)
    {
        SCR_HeroListWnd.ms_instance.SetScrollView(false) ;
        SCR_GuideMgr.DestroyGuideMark();
        CSHeroList.f_instance.SetGuideHreoName(GuideName);
        SCR_HeroListWnd.f_instance.ShowHeroList();
        // Locks the hero list's scroll view so the framed icon stays under the wire frame.
        SCR_HeroListWnd.f_instance._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled = false;
       
        SCR_GuideMgr.CreateBgCollider(0.5f);
        // The delay gives the list time to show before its children are measured, and it matches
        // the 0.5 passed to CreateBgCollider.
        Invoke("CreateWireFrame", 0.5f);
    }

    private void CreateWireFrame()
    {
        SCR_HeroListWnd.f_instance._goHeroContent.transform.parent.parent.GetComponent<UIScrollView>().enabled = false;
        I_Unity2Dll.SetHeroSummonItemActive(true);
        Transform goTransForm = SCR_HeroListWnd.f_instance._goHeroContent.transform;
		// GetGuideHeroIndex is one-based, hence the - 1; the icon sprite is the second child of
		// that list entry.
		UISprite heroIconSprite = goTransForm.GetChild(CSHeroList.f_instance.GetGuideHeroIndex() - 1).transform.GetChild(1).GetComponent<UISprite>();

        //Drag & Drop Root's transform. child transform = parent(Grid) transform / child itemTransform
        Vector3 vLocalPos = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(goTransForm.GetChild(CSHeroList.f_instance.GetGuideHeroIndex() - 1).transform.position);

        // The frame is placed in UIRoot local space, converted from that entry's world position,
        // and is sized to the icon sprite.
        CSWireFrame.CreateWireFrame(vLocalPos, heroIconSprite.width, heroIconSprite.height, CSWireFrame.TipPos.Left, "选择英雄", false, true, true, false);
        CSHeroList.f_instance.ResetGuideHeroName();

        // Disables scrolling again half a second later.
        Invoke("CloseScrollView", 0.5f);
    }

    private void CloseScrollView()
    {
        SCR_HeroListWnd.ms_instance.SetScrollView(false);
    }

    private void DoGuide(string sGuideName)
    {
        _goHeroBtn.SetActive(true);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    void OnDestroy()
    {
        SCR_GuideMgr.UnRegisterGuide("穿装备");
    }

    #endregion
}
