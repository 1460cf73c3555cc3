/*
 * Main-line button that opens the bag window, plus the guide steps of the "英雄升级" guide. Awake
 * registers DoGuide for that guide, which covers the screen for 0.2 s and then frames this button.
 * A click builds the BagWnd prefab. During the same guide, the click also locks the bag's
 * colliders for 0.7 s, then frames the first grid item and unlocks them. OnDestroy removes the
 * registration.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Common.Audio;
using GameLogic.InitData;
using GameLogic.Framework;

public class SCR_BagBtn : MonoBehaviour
{

    private static SCR_BagBtn ms_instance;
    public static SCR_BagBtn f_instance
    {
        get
        {
            return ms_instance;
        }
    }
    
    private GameObject m_goBagItemObj = null;

    public GameObject f_goBagItemObj
    {
        get
        {
            return m_goBagItemObj;
        }
    }    

    void Awake()
    {
        // Only the first instance becomes the singleton; later instances leave it unchanged.
        if (ms_instance == null)
        {
            ms_instance = this;
        }

        SCR_GuideMgr.RegisterGuide("英雄升级", DoGuide);
    }

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = OnBtnClick;
    }

    private void DoGuide( string sGuideName) 
    {
        // The switch reads the guide manager's current guide, not the name passed in.
        string sGuide = SCR_GuideMgr.m_sCurGuide;
        switch (sGuide)
        {
            case "英雄升级":
            {
                if(!GameLogic.Framework.I_Unity2Dll.CheckFinished("退回主界面英雄升级"))
                {
                    SCR_GuideMgr.FinishedGuide("退回主界面英雄升级");
                }
            }
            break;
        }
        SCR_GuideMgr.CreateBgCollider(0.2f);
        // Invoke looks the method up by name, so renaming InvokeDoGuide breaks this call. The
        // background collider above lasts the same 0.2 s.
        Invoke("InvokeDoGuide", 0.2f);
    }

    void InvokeDoGuide()
    {
        UISprite BagBtnSprite = this.gameObject.GetComponent<UISprite>();
        Vector3 BagBtnPos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(this.transform.position);
        CSWireFrame.CreateWireFrame(BagBtnPos, BagBtnSprite.width, BagBtnSprite.height, CSWireFrame.TipPos.Up, "进入背包",
                                     false, true, true, false);
    }


    void OnBtnClick(GameObject go)
    {
        // During a guide, the bag stays closed unless the current guide is "升级穿装备" or that guide
        // is already finished.
        if (SCR_GuideMgr.m_bGuideState && SCR_GuideMgr.m_sCurGuide != "升级穿装备" && !GameLogic.Framework.I_Unity2Dll.CheckFinished("升级穿装备"))
        {
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("该功能暂时未开启", Vector3.zero);
            return;
        }

        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面正确响应");
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(false);
        GameObject goTemp = CSPrefabMgr.CreateGameObject("BagWnd");       
        goTemp.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;        
        goTemp.transform.localPosition = Vector3.zero;
        goTemp.transform.localScale = Vector3.one;
        // This depends on the BagWnd prefab's child order: the third child is taken as the item
        // object.
        m_goBagItemObj = goTemp.transform.GetChild(2).gameObject;

        SCR_BagWnd bagWnd = goTemp.GetComponent<SCR_BagWnd>();
        bagWnd._goItemShowWnd.SetActive(false);
        SCR_MenuBtnMgr menuScript = bagWnd._goBagMenu.GetComponent<SCR_MenuBtnMgr>();
        menuScript.ShowAllItem();

        SCR_GuideMgr.DestroyGuideMark();
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "英雄升级":
                {
                    // BagWnd's Awake has already run on instantiation, so its singleton is usable
                    // here. The colliders stay off until CreateWireFrame turns them back on.
                    BagBtnState(false);
                    SCR_GuideMgr.CreateBgCollider(0.7f);
                    Invoke("CreateWireFrame", 0.7f);   
                }
            break;
        }
    }

    /// <summary>
    /// 虾米选中时 将按键设为可用
    /// </summary>
    /// <param name="isOpen"></param>
    public void BagBtnState(bool isOpen) 
    {
        // Every grid child, every bag menu child and the return button must carry a BoxCollider;
        // each one is set to isOpen.
        for (int i = 0, max = SCR_BagContentMgr.f_instance._grid.transform.childCount; i < max; i++)
        {
            SCR_BagContentMgr.f_instance._grid.GetChild(i).GetComponent<BoxCollider>().enabled = isOpen;
        }

        for (int i = 0, max = SCR_BagWnd.f_instance._goBagMenu.transform.childCount; i < max; i++)
        {
            SCR_BagWnd.f_instance._goBagMenu.transform.GetChild(i).GetComponent<BoxCollider>().enabled = isOpen;
        }
        SCR_BagWnd.f_instance._goReturnBtn.GetComponent<BoxCollider>().enabled = isOpen;
    }

    void CreateWireFrame() 
    {
        // By the time this runs, 0.7 s later, the content manager's Start has called
        // ShowBagItemList. The frame is sized from the first child's collider.
        BoxCollider weaponBtnSprite = SCR_BagContentMgr.f_instance._grid.transform.GetChild(0).GetComponent<BoxCollider>();
        Vector3 weaponBtnPos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(weaponBtnSprite.transform.position);
        CSWireFrame.CreateWireFrame(weaponBtnPos, weaponBtnSprite.size.x, weaponBtnSprite.size.y, CSWireFrame.TipPos.Left, "选中食物虾米",
                                     false, true, true, false);
        weaponBtnSprite.enabled = true;
        BagBtnState(true);
    }

    void OnDestroy()
    {
        SCR_GuideMgr.UnRegisterGuide("英雄升级");
    }
}
