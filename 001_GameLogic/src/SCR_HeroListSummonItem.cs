/*
 * Fills one entry of the hero list: the name, four equipment slots, a hint marker and a hero
 * picture. A click opens the hero main window. ShowItem asks I_Unity2Dll for each slot's state,
 * shows either an add icon or an equipped item, and adds the states into the sum that
 * ShowOrHideTips uses. Slot items and the picture are created once and reused on later ShowItem
 * calls. A static SCR_Dll2Unity event switches the collider on and off, and a click may carry on a
 * guide step chosen by SCR_GuideMgr.m_sCurGuide.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Common.Icon;
using GameLogic.Framework;
using GameLogic.Item;
using GameLogic.Item.Hero;
using GameLogic.InitData;
using GameLogic.Item.Equip;
using GameLogic.Common.Audio;

public class SCR_HeroListSummonItem : MonoBehaviour
{
    /// <summary>
    /// Equipped item objects per slot index 0 to 3. Each is created the first time it is needed,
    /// then hidden or shown on every ShowItem.
    /// </summary>
    private Dictionary<int, GameObject> m_dicCommonBaseItemParentArr = new Dictionary<int, GameObject>();
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel _goNameLabel = null;
	
	/// <summary>
	/// 装备
	/// </summary>
    public GameObject[] _goCommonBaseItemParent = null;
	
	/// <summary>
	/// 装备添加按钮
	/// </summary>
    public GameObject[] _goEquipAdd = null;

    public GameObject _tipSp = null;

	/// <summary>
	/// 英雄图片
	/// </summary>
    public GameObject _goHeroPicParent = null;
	
    /// <summary>
    /// Hero key used for state lookups, the stage and soul stone checks, and opening the hero
    /// window.
    /// </summary>
    public string m_sHeroName;
    private GameObject m_heroPic = null;

    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so the static event does not keep calling a
        // destroyed item.
        SCR_Dll2Unity.SetHeroSummonItemActiveEvent += SetHeroSummonItemActive;
    }

    private void SetHeroSummonItemActive(bool bActive)
    {
        // Needs a BoxCollider on this object; disabling it stops clicks.
        gameObject.GetComponent<BoxCollider>().enabled = bActive;
    }
    
    private void Start()
    {
        UIEventListener.Get(base.gameObject).onClick += this.OnBtnClick;
    }

	/// <param name="sHeroQuality">英雄品质</param>
    public void ShowItem(string sHeroName, string sHeroDisName, string sImgId,
                              int uStarLevel, int uLevel, string sStageImgId,
                              Dictionary<int, string> dicEguipItemName, string sHeroQuality)
    {
        if (m_dicCommonBaseItemParentArr == null)
        {
            m_dicCommonBaseItemParentArr = new Dictionary<int, GameObject>();
        }

        this.m_sHeroName = sHeroName;
        this._goNameLabel.text = sHeroDisName;
        bool bShow = false;
        int uCount = 0;
        // Slots are numbered 1 to 4 for RetEquipState but 0 to 3 for the arrays and the
        // dictionary.
        for (int i = 0; i < 4; i++)
        {
            int uState = I_Unity2Dll.RetEquipState(sHeroName, i+1);
            uCount += uState;
            // Any earlier item is hidden first; only state 4 with a named item shows it again.
            if (m_dicCommonBaseItemParentArr.ContainsKey(i) == true)
            {
                m_dicCommonBaseItemParentArr[i].SetActive(false);
            }
            // State 0 hides the add icon. States 1 to 3 show it, and states 2 and 3 use the other
            // sprite and raise the hint. State 4 shows the slot's item when its name is not
            // "none". Any other value leaves the icon as it was.
            switch (uState)
            {
                case 0:
                    this._goEquipAdd[i].SetActive(false);
                    break;
                case 1:
                    this._goEquipAdd[i].GetComponent<UISprite>().spriteName = "英雄进阶技能_不正常";
                    this._goEquipAdd[i].SetActive(true);
                    break;
                case 2:
                    this._goEquipAdd[i].GetComponent<UISprite>().spriteName = "英雄进阶技能_正常";
                    this._goEquipAdd[i].SetActive(true);
                    bShow = true;   // 可以显示提示
                    break;
                case 3:
                    this._goEquipAdd[i].GetComponent<UISprite>().spriteName = "英雄进阶技能_正常";
                    this._goEquipAdd[i].SetActive(true);
                    bShow = true;   // 可以显示提示
                    break;
                case 4:
                    // dicEguipItemName needs a key for every slot that reaches state 4.
                    if (dicEguipItemName[i] != "none")
                    {
                        float fScale = CSBaseScaleValueCfg.GetData("英雄列表装备").f_fItemScale;

                        Transform parent = this._goCommonBaseItemParent[i].transform;

                        if (!m_dicCommonBaseItemParentArr.ContainsKey(i))
                        {
                            GameObject obj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(parent, fScale);                                                    
                            m_dicCommonBaseItemParentArr[i] = obj;
                        }
                        m_dicCommonBaseItemParentArr[i].SetActive(true);

                        CSCommonBaseItem.f_instance.InitCommonBaseItem(
                                m_dicCommonBaseItemParentArr[i], dicEguipItemName[i], false, true, 1.000f, 1.000f, 1);
                    }
                    this._goEquipAdd[i].SetActive(false);
                    break;
            }
        }

        // uCount is the sum of the states; for example, four slots at state 4 give 16.
        ShowOrHideTips(bShow, uCount, uStarLevel);

        // The picture is created once and reparented on every call.
        if (m_heroPic == null)
        {
            m_heroPic = CSPrefabMgr.CreateGameObject("HeroPicture");
        }
        m_heroPic.transform.parent = _goHeroPicParent.transform;
        m_heroPic.transform.localPosition = Vector3.zero;
        m_heroPic.transform.localScale = Vector3.one;
        float fHeroPicScale = CSBaseScaleValueCfg.GetData("英雄列表头像缩放").f_fItemScale;
        SCR_HeroPicture heroPic = m_heroPic.GetComponent<SCR_HeroPicture>();
        heroPic.InitHeroPicture(sImgId, sHeroQuality, uLevel, uStarLevel, fHeroPicScale);
    }

	/// <summary>
	/// 展现还是隐藏tips
	/// </summary>
    private void ShowOrHideTips(bool bShow, int uCount, int uStarLevel)
    {
        // The hint shows if any slot was at state 2 or 3, or if the states add up to at least 16
        // while the hero stage is below 11. Otherwise it depends on soul stones.
        int uStage = CSHeroData.GetHeroData(m_sHeroName).f_uHeroStage;
        if (!bShow && uCount >= 16 && uStage < 11)
        {
            bShow = true;
        }
        if (!bShow)
        {
            // With no config both counts are 0, so the comparison passes. A star level of 5 or
            // more still hides the hint in this branch.
            CSHeroSoulStoneCfg cfg = CSHeroSoulStoneCfg.GetData(m_sHeroName, uStarLevel);
            int uItemCount = cfg != null? CSBagItemData.GetItemCount(cfg.f_sRisingStarNeedStoneName) : 0;
            int uNextLevelNeedCount = cfg != null? cfg.f_sRisingStarNeedStoneNum : 0;
            bShow = uItemCount >= uNextLevelNeedCount ? true : false;
            if (uStarLevel >= 5)
            {
                bShow = false;
            }
        }

        _tipSp.SetActive(bShow);
    }

    private void OnBtnClick(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");
        SCR_HeroMainMgr.ShowHeroMainWnd(m_sHeroName);

        Guide();
    }
    /// <summary>
    /// 引导
    /// </summary>
    private void Guide()
    {
        // The previous guide mark is cleared before the click is passed on to the current guide
        // step.
        SCR_GuideMgr.DestroyGuideMark();
        CSCommuicationPosMgr.Reset();
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "穿装备":
                {
                    SCR_HeroListWnd.ms_instance.SetScrollView(true);
                    I_Unity2Dll.ShowCommunicationWnd("装备1");
                    break;
                }
            case "升星":
                {
                    SCR_HeroListWnd.ms_instance.SetScrollView(true);
                    SCR_GuideMgr.CreateBgCollider(0.5f);
                    // Invoke finds the method by its name after 0.5 seconds, so renaming
                    // CreateRisingStarWireFrame and the other targets breaks these steps.
                    Invoke("CreateRisingStarWireFrame", 0.5f);
                    break;
                }
            case "英雄技能升级":
                {
                    SCR_HeroListWnd.ms_instance.SetScrollView(true);
                    SCR_GuideMgr.CreateBgCollider(0.5f);
                    Invoke("CreateSkillWireFrame", 0.5f);
                    break;
                }
            case "升级穿装备":
                {
                    SCR_HeroListWnd.ms_instance.SetScrollView(true);
                    SCR_GuideMgr.CreateBgCollider(0.5f);
                    Invoke("CreateBagItemWireFrame", 0.5f);
                    break;
                }
        }
    }

    /// <summary>
    /// 创建升星线框
    /// </summary>
    private void CreateRisingStarWireFrame()
    {
        SCR_HeroMainMgr.f_instance.CreateRisingStarWireFrame();
    }

    /// <summary>
    /// 创建技能线框
    /// </summary>
    private void CreateSkillWireFrame()
    {
        SCR_HeroMainSkill.ms_instance.CreateWireFrame();
    }

    /// <summary>
    /// 创建背包物品线框
    /// </summary>
    private void CreateBagItemWireFrame()
    {
        SCR_HeroMainMgr.f_instance.CreateBageItmeWireFrame();
    }


    /// <summary>
    /// Removes both handlers and drops the slot map so that a destroyed item is not called again.
    /// </summary>
    private void OnDestroy()
    {
        UIEventListener.Get(base.gameObject).onClick -= this.OnBtnClick;
        SCR_Dll2Unity.SetHeroSummonItemActiveEvent -= SetHeroSummonItemActive;
        m_dicCommonBaseItemParentArr = null;
    }
}
