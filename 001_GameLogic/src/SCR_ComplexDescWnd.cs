/*
 * Runs the popup that describes one equipment slot of a hero and lets the player equip, obtain,
 * confirm or manage a rune for it. SCR_ComplexEquip creates the window and calls SetBtnLabel
 * first, because that call stores the hero, slot, item, state and parent transform that every
 * later handler reads. SetEquipItemInfo then fills in the name, text, bag count and icon.
 * Equipping plays the "Die" clip, sends the inlay request, and closes when the result arrives
 * through RetEquipInlayResEvent. Obtaining slides the panel out and spawns a ComplexWnd child,
 * which BackToDescWnd removes again.
 */
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using GameLogic.Rpc;
using System.Collections.Generic;
using UnityEngine;

public class SCR_ComplexDescWnd : MonoBehaviour
{
    public GameObject _goComplexChip;
    public GameObject _goEquipBtn;
    public GameObject _goObtainBtn;
    public GameObject _goSureBtn;
    public GameObject _goRuneMgr;
    public GameObject _goReturnBtn;

    public GameObject _goRuneWnd;
    public GameObject _goRuneIcon;
    public GameObject _goRuneMinObj;
    public GameObject _goRuneInply;
    public GameObject _goRuneChange;
    public GameObject _goRuneDetail;
    public GameObject _goRuneShowWnd;
    public GameObject _goRuneContentWnd;
    public GameObject _goRuneWndAddIcon;
    public GameObject _goRuneWndDetailObj;
    public GameObject _goClearRuneBtn;
    public GameObject _goEatFood;

    public UILabel _labelRuneName;
    public UILabel _labelRuneDes;
    public GameObject[] _arrGoProLabel;

    public UILabel _displayName;
    public UILabel _itemDesc;
    public UILabel _itemNum;
    public UILabel _itemBtn;
    public UILabel _equipNeedLevel;

    public GameObject _goCommonBaseItemEquipParent;
    public GameObject _goCommonBaseItemRuneParent;
    public GameObject _goCommonBaseItemRuneDetailParent;

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so f_instance refers to the most recently started
    /// window and is null before the first Start.
    /// </summary>
    private static SCR_ComplexDescWnd ms_instance;

    private Transform m_transParent;
    public string f_sHeroName
    {
        get { return m_sHeroName; }
    }
    private UISprite m_spriteBtn;
    private TweenPosition m_tweenPos;
    private GameObject m_goComplexWnd;
    private string m_sHeroName;
    private string m_sItemName;

    /// <summary>
    /// 1-based slot number: SCR_ComplexEquip passes its slot id here and indexes its four-entry
    /// tables with that id minus one.
    /// </summary>
    private int m_uPart;
    public int f_uPart
    {
        get { return m_uPart; }
    }
    private int m_uItemNum;
    /// <summary>
    /// State code read by SetBtnLabel's switch; RetEquipInlayRes sets it to 4 after a successful
    /// inlay.
    /// </summary>
    private int m_uEquipState;
    private int m_uClickCount;

    /// <summary>
    /// True while the obtain panel is slid out, so repeated clicks cannot spawn a second
    /// ComplexWnd.
    /// </summary>
    private bool m_bShowComplexWay;

    private Animation m_animation;

    private UILabel[] m_arrLabelRuneProDes;
    private UISprite[] m_arrSpriteRuneProDes;

    private GameObject m_goProDes;

    //符文
    private Dictionary<int, string> dicRuneName = new Dictionary<int, string>();
    /// <summary>
    /// Keys 0-3 for rune parts 1-4, always refilled with all four entries before being handed to
    /// SCR_HeroMainMgr.
    /// </summary>
    private Dictionary<int, int> dicRuneStage = new Dictionary<int, int>();

    private UIButton m_btnObtain;

    private GameObject m_commonBaseItemEquipObj;
    private GameObject m_commonBaseItemRuneObj;
    private GameObject m_commonBaseItemRuneDetailObj;

    public static SCR_ComplexDescWnd f_instance
    {
        get { return ms_instance; }
    }

    /// <summary>
    /// Caches components before Start. m_goProDes is the parent of the first entry, so
    /// _arrGoProLabel must not be empty. The event subscribed here is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        m_arrLabelRuneProDes = new UILabel[_arrGoProLabel.Length];
        m_arrSpriteRuneProDes = new UISprite[_arrGoProLabel.Length];

        for (int i = 0; i < m_arrLabelRuneProDes.Length; i++)
        {
            m_arrLabelRuneProDes[i] = _arrGoProLabel[i].GetComponent<UILabel>();
            m_arrSpriteRuneProDes[i] = _arrGoProLabel[i].GetComponentInChildren<UISprite>();
        }
        m_goProDes = _arrGoProLabel[0].transform.parent.gameObject;
        SCR_Dll2Unity.RetEquipInlayResEvent += RetEquipInlayRes;

        m_spriteBtn = _goObtainBtn.GetComponent<UISprite>();
        m_btnObtain = _goObtainBtn.GetComponent<UIButton>();
    }
    void Start()
    {
        _goRuneMgr.SetActive(false);
        m_bShowComplexWay = false;

        m_animation = _goComplexChip.GetComponent<Animation>();
        m_tweenPos = _goComplexChip.GetComponent<TweenPosition>();

        UIEventListener.Get(_goEquipBtn).onClick = DoEquip;
        UIEventListener.Get(_goObtainBtn).onClick = DoObtain;
        UIEventListener.Get(_goSureBtn).onClick = DoSure;
        // _goRuneInply gets the inlay handler only if the button label already reads "添加符文" when
        // Start runs; _goRuneWndDetailObj below always gets the same handler.
        if (_itemBtn.text == "添加符文")
        {
            UIEventListener.Get(_goRuneInply).onClick = OnClickInplyRuneBtn;
        }
        UIEventListener.Get(_goRuneChange).onClick = OnClickChangeRuneBtn;
        UIEventListener.Get(_goRuneDetail).onClick = OnClickDetialRuneBtn;
        UIEventListener.Get(_goRuneWndDetailObj).onClick = OnClickInplyRuneBtn;
        UIEventListener.Get(_goRuneMinObj).onClick = RuneChange;
        UIEventListener.Get(_goClearRuneBtn).onClick = ClearRune;
        UIEventListener.Get(_goReturnBtn).onClick = DoExit;
        UIEventListener.Get(_goEatFood).onClick = HeroUpGrade;
        ms_instance = this;
    }

    private void DoGuide(string sGuideName)
    {
        CreateWireFrame();
        I_Unity2Dll.ResetClientDataInfo("已完成指引");
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    /// <summary>
    /// Converts the equip button's world position into UIRoot local space so the cutout lands on
    /// it. The cutout size comes from the obtain button's sprite, cached in Awake.
    /// </summary>
    public void CreateWireFrame()//创建一个镂空窗口
    {
        Transform tran = GameObject.FindGameObjectWithTag("UIRoot").transform;
        Vector3 pos = tran.InverseTransformPoint(_goEquipBtn.transform.position);
        CSWireFrame.CreateWireFrame(pos, m_spriteBtn.width, m_spriteBtn.height, CSWireFrame.TipPos.Center, "", false, true, true, false);
    }

    /// <summary>
    /// The bag count is kept in m_uItemNum, which RetEquipInlayRes and ComplexSucceed use for their
    /// displayed counts. "#n" in the config text becomes a line break. The icon object is created
    /// once and re-initialized on later calls.
    /// </summary>
    public void SetEquipItemInfo(string sItemRealName)
    {
        m_uItemNum = CSInitHeroData.GetBagItemCount(sItemRealName);

        CSBaseItemCfg baseItemCfg = CSBaseItemCfg.GetData(sItemRealName);
        _displayName.text = baseItemCfg.f_sDisPlayName;
        _itemDesc.text = baseItemCfg.f_sItemDes.Replace("#n", "\n");
        _itemNum.text = "拥有 [00ffff]" + m_uItemNum + "[-] 件";

        float fScale = CSBaseScaleValueCfg.GetData("装备查看").f_fItemScale;
        Transform transParent = _goCommonBaseItemEquipParent.transform;
        if (m_commonBaseItemEquipObj == null)
        {
            m_commonBaseItemEquipObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(transParent, fScale);
        }
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemEquipObj, sItemRealName, false, true, 1f, 1f, 1);
    }

    /// <summary>
    /// Called through RetEquipInlayResEvent after InvokeInLay's request. On success the label shows
    /// one item fewer without changing m_uItemNum (owning 3 shows 2). On either outcome the window
    /// closes through CloseWnd.
    /// </summary>
    private void RetEquipInlayRes(bool bIsSuc)
    {
        if (bIsSuc)
        {
            I_Unity2Dll.PlaySound("装备");
            m_uEquipState = 4;
            _itemNum.text = "拥有 [00ffff]" + (m_uItemNum - 1) + "[-] 件";
        }
        else
        {
            Debug.Log("装备失败");
        }
        CloseWnd();
    }

    /// <summary>
    /// Acts only when the crafted item is this slot's item. It reruns SetBtnLabel with state 2 and
    /// pre-increments the count, so 0 owned shows 1.
    /// </summary>
    public void ComplexSucceed(string sItemName)
    {
        if (sItemName == m_sItemName)
        {
            SetBtnLabel(m_sHeroName, m_uPart, m_sItemName, 2, this.transform.parent);
            _itemNum.text = "拥有 [00ffff]" + (++m_uItemNum) + "[-] 件";
        }
    }
    private void HeroUpGrade(GameObject go)
    {
        SCR_HeroMainMgr.f_instance.ShowHeroAddExpWnd(go);
        Destroy(f_instance.gameObject);
    }
    /// <summary>
    /// Stores the context that every other handler reads, so it must run before any button is
    /// clicked. The required level comes from the advance config keyed "&lt;hero&gt;_&lt;stage&gt;"
    /// for this slot's item, and the label turns green when the hero level meets it. All four
    /// action buttons are hidden, then at most one is shown: 0 or 3 shows obtain, 1 or 2 shows
    /// equip, 4 shows confirm. Example: state 1 with need level 20 and hero level 18 shows
    /// _goEatFood instead of equip.
    /// </summary>
    public void SetBtnLabel(string sHeroName, int uPart, string sItemName, int uState, Transform transParent)
    {
        m_transParent = transParent;
        m_sHeroName = sHeroName;
        m_sItemName = sItemName;
        m_uPart = uPart;

        m_uEquipState = uState;

        int uStage = CSHeroData.GetHeroData(m_sHeroName).f_uHeroStage;
        int uHeroLev = CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevel;

        string sHeroPartItem = CSHeroAdvanceCfg.GetData(m_sHeroName + "_" + uStage).GetNeedItemName(m_uPart);
        int uNeedLevel = CSBaseItemCfg.GetData(sHeroPartItem).f_uNeedLevel;

        _equipNeedLevel.text = "兵种" + uNeedLevel + "级可装备";
        _equipNeedLevel.color = uNeedLevel <= uHeroLev ? Color.green : Color.red;

        _goSureBtn.SetActive(false);
        _goEquipBtn.SetActive(false);
        _goObtainBtn.SetActive(false);
        _goEatFood.SetActive(false);

        switch (uState)
        {
            case 0:
            case 3:
                _goObtainBtn.SetActive(true);
                break;
            case 1:
            case 2:
                bool bIsCan = uNeedLevel > uHeroLev ? false : true;
                if (bIsCan)
                {
                    _goEquipBtn.GetComponent<UIButton>().isEnabled = true;
                    _goEquipBtn.SetActive(true);
                }
                else
                {
                    _goEatFood.SetActive(true);
                }
                break;
            case 4:
                _goSureBtn.SetActive(true);
                break;
            default:
                Debug.Log("这种状态不正常");
                break;
        }
    }

    /// <summary>
    /// Finishes the equip guide if it is running. It then plays "Die" and delays InvokeInLay by the
    /// clip length, so the request goes out after the animation. Invoke finds the method by name,
    /// so renaming InvokeInLay breaks this silently.
    /// </summary>
    private void DoEquip(GameObject go)
    {
        if (SCR_GuideMgr.m_sCurGuide == "穿装备" || SCR_GuideMgr.m_sCurGuide == "升级穿装备")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
        }
        m_animation.Play("Die");
        Invoke("InvokeInLay", m_animation["Die"].length);
        if (m_transParent.childCount == 2)
        {
            m_transParent.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disables the obtain button while the tween plays, and creates the ComplexWnd only after the
    /// tween's duration has passed.
    /// </summary>
    private void DoObtain(GameObject go)
    {
        if (m_bShowComplexWay)
        {
            return;
        }
        m_tweenPos.PlayForward();
        m_bShowComplexWay = true;
        m_btnObtain.isEnabled = false;

        Invoke("CreateComplexWnd", m_tweenPos.duration);
    }

    void DoSure(GameObject go)
    {
        SCR_GuideMgr.DestroyGuideMark();
        m_animation.Play("Die");
        Invoke("InvokeClose", m_animation["Die"].length);
    }
    /// <summary>
    /// Sends the inlay request for this hero and slot and plays the slot's particle effect; the
    /// outcome comes back in RetEquipInlayRes.
    /// </summary>
    void InvokeInLay()
    {
        I_Unity2Dll.HeroEquipInLay(m_sHeroName, m_uPart);
        SCR_HeroMainMgr.f_instance.PlayEquipParticle(m_uPart);
    }
    void InvokeClose()
    {
        DoExit();
    }
    public void DestroyEquipWnd()
    {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// The optional argument lets this serve both as a click handler and as a direct call. It shows
    /// the hero model again, which SCR_ComplexEquip hid before creating this window.
    /// </summary>
    public void DoExit(GameObject go = null)
    {
        //ReCall SCR_HeroMainMgr's ShowOrHideModelFunc
        SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        Destroy(this.gameObject);
    }
    void CloseWnd()
    {
        //ReCall SCR_HeroMainMgr's ShowOrHideModelFunc + inlay sucess model's Die ani
        SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        SCR_HeroMainMgr.f_instance._scrHeroModelDetailWnd.InlaySucModelAni();
        Destroy(this.gameObject);
    }

    public void BackToDescWnd()
    {
        m_tweenPos.PlayReverse();
        m_bShowComplexWay = false;
        m_btnObtain.isEnabled = true;

        if (m_goComplexWnd)
        {
            Destroy(m_goComplexWnd);
        }
        _goReturnBtn.SetActive(true);
    }

    /// <summary>
    /// Invoked by name from DoObtain. The ComplexWnd is parented under the stored transform at a
    /// local offset of (200, -60) and opened for this slot's item with a needed count of 1.
    /// </summary>
    private void CreateComplexWnd()
    {
        _goReturnBtn.SetActive(false);
        m_goComplexWnd = I_Unity2Dll.CreateGameObject("ComplexWnd");
        m_goComplexWnd.transform.parent = m_transParent;
        m_goComplexWnd.transform.localPosition = Vector3.zero + Vector3.right * 200 + Vector3.down * 60;
        m_goComplexWnd.transform.localScale = Vector3.one;

        SCR_ComplexWnd scrComplexWnd = m_goComplexWnd.GetComponent<SCR_ComplexWnd>();
        scrComplexWnd.ShowComplexWnd(true, m_sHeroName, m_sItemName, 1);
    }


    public void ShowComplexMidWnd(string sItemName, int uNeedItemCount)
    {
        SCR_ComplexWnd scrComplexWnd = m_goComplexWnd.GetComponent<SCR_ComplexWnd>();
        scrComplexWnd.ShowComplexWnd(true, m_sHeroName, sItemName, uNeedItemCount);
    }

    #region 符文
    /// <summary>
    /// uRuneState 1 shows the empty slot with the add button, 2 shows an inlaid rune with clear,
    /// change and detail buttons, and any other value hides the rune panel. It then rebuilds the
    /// tables for all four rune parts. arrDes needs at least as many entries as there are property
    /// labels.
    /// </summary>
    public void SetRuneWndInfo(int uRuneState,string sItemRealName,string sName,string[] arrDes,int uRuneCount,string sRuneDes)
    {
        _goRuneWnd.SetActive(true);
        if (uRuneState == 1)
        {
            _goRuneInply.SetActive(true);
            _itemBtn.text = "添加符文";
            _goClearRuneBtn.SetActive(false);
            _goRuneChange.SetActive(false);
            _goRuneDetail.SetActive(false);
            _goRuneIcon.SetActive(true);
            m_goProDes.SetActive(false);
            _goRuneWndAddIcon.SetActive(true);
        }
        else if (uRuneState == 2)
        {
            _goRuneInply.SetActive(false);
            _goClearRuneBtn.SetActive(true);
            _goRuneChange.SetActive(true);
            _goRuneDetail.SetActive(true);
            m_goProDes.SetActive(true);
            _goRuneIcon.SetActive(false);
            _goRuneWndAddIcon.SetActive(false);
            CreateItem(sItemRealName);
        }
        else
        {
            _goClearRuneBtn.SetActive(false);
            _goRuneWnd.SetActive(false);
            _goRuneInply.SetActive(false);
            _goRuneChange.SetActive(false);
            _goRuneDetail.SetActive(false);
            m_goProDes.SetActive(false);
            _goRuneWndAddIcon.SetActive(false);
            _goRuneIcon.SetActive(true);
        }


        dicRuneName.Clear();
        CSHeroRuneData HeroRuneData = CSHeroRuneData.GetData(m_sHeroName);
        if (HeroRuneData != null)
        {
            for (int i = 0; i < 4;i++ )
            {
                string RunName = HeroRuneData.GetRuneNameByPart(i + 1);
                if (RunName != "none" )
                {
                    CSBaseItemCfg Item = CSBaseItemCfg.GetData(RunName);
                    if (Item != null )
                    {
                        dicRuneName[i] = Item.f_sColorIconId;
                    }
                }
            }
        }

        dicRuneStage.Clear();
        for (int i=0;i<4;i++)
        {
            int uRuneStage = CSHeroMain.RetRuneState(m_sHeroName, i + 1);
            dicRuneStage.Add(i, uRuneStage);
        }
        SCR_HeroMainMgr.f_instance.SetHeroMainRuneData(dicRuneStage,m_sHeroName);


        // A non-empty item name shows the rune icons and hides both placeholders, whatever the
        // state.
        if (sItemRealName != "")
        {
            CreateItem(sItemRealName);
            _goRuneWndAddIcon.SetActive(false);
            _goRuneIcon.SetActive(false);
        }

        _labelRuneName.text = sName;

        _labelRuneDes.text = sRuneDes;

        // The first uRuneCount entries hide their sprite and the rest show it; with 4 labels and
        // uRuneCount 2, sprites 0 and 1 are hidden and 2 and 3 shown.
        for (int iIndex = 0; iIndex < m_arrLabelRuneProDes.Length; iIndex++ )
        {
            m_arrLabelRuneProDes[iIndex].text = arrDes[iIndex] + "%";

            if (iIndex < uRuneCount)
            {
                m_arrSpriteRuneProDes[iIndex].gameObject.SetActive(false);
            }
            else
            {
                m_arrSpriteRuneProDes[iIndex].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills two icons for the rune, the slot icon (last argument 2) and the detail icon (last
    /// argument 1), each scaled from its own config entry. Each is created once and reactivated on
    /// every call, because ClearRune hides them.
    /// </summary>
    private void CreateItem(string sItemRealName)
    {
        float fScale = CSBaseScaleValueCfg.GetData("装备查看符文").f_fItemScale;
        Transform transParent = _goCommonBaseItemRuneParent.transform;
        if (m_commonBaseItemRuneObj == null)
        {
            m_commonBaseItemRuneObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(transParent, fScale);
        }
        m_commonBaseItemRuneObj.SetActive(true);
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemRuneObj, sItemRealName, false, true, 1f, 1f, 2);
        
        fScale = CSBaseScaleValueCfg.GetData("符文详细").f_fItemScale;
        transParent = _goCommonBaseItemRuneDetailParent.transform;
        if (m_commonBaseItemRuneDetailObj == null)
        {
            m_commonBaseItemRuneDetailObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(transParent, fScale);
        }
        m_commonBaseItemRuneDetailObj.SetActive(true);
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemRuneDetailObj, sItemRealName, false, true, 1f, 1f, 1);
    }

    /// <summary>
    /// Alternates between two layouts. The first click shows the rune list and turns both panels by
    /// 45 degrees into new positions. The second click hides the list, turns them back by -45 and
    /// resets the counter, so the rotations cancel out. The rune list is refreshed on every click.
    /// </summary>
    private void OnClickInplyRuneBtn(GameObject go)
    {
        m_uClickCount++;
        if (m_uClickCount == 1)
        {
            _goRuneShowWnd.SetActive(true);
            _goComplexChip.transform.Rotate(0, 45, 0);
            _goRuneWnd.transform.Rotate(0, 45, 0);
            _goComplexChip.transform.localPosition = new Vector3(-244.8f, -50.78f, 0);
            _goRuneWnd.transform.localPosition = new Vector3(-343, -6, 0);
            _goRuneShowWnd.transform.localPosition = new Vector3(-179.4f, -20, 0);
        }

        if (m_uClickCount == 2)
        {
            _goRuneShowWnd.SetActive(false);
            _goComplexChip.transform.Rotate(0, -45, 0);
            _goRuneWnd.transform.Rotate(0, -45, 0);
            _goComplexChip.transform.localPosition = new Vector3(-188.5f, -50.78f, 0);
            _goRuneWnd.transform.localPosition = new Vector3(-73, -6, 0);
            m_uClickCount = 0;
        }
        I_Unity2Dll.ShowRuneList(_goRuneContentWnd, m_uPart);
    }
    private void OnClickChangeRuneBtn(GameObject go)
    {
        _goRuneShowWnd.SetActive(true);
        I_Unity2Dll.ShowRuneList(_goRuneContentWnd, m_uPart);
    }
    private void OnClickDetialRuneBtn(GameObject go)
    {
    }
    private void RuneChange(GameObject go)
    {
        _goRuneMgr.SetActive(true);
        _goComplexChip.transform.localPosition = new Vector3(-195.8f, -50.78f, 0);
        _goRuneMgr.transform.localPosition = new Vector3(590, -30.36f, 0);
        _goReturnBtn.transform.localPosition = new Vector3(626.5f, 301.2f, 0);
    }
    /// <summary>
    /// Expects CreateItem to have run, since it hides both rune icon objects. It restores the
    /// placeholders, sends the unload request for this slot, and tells SCR_HeroMainMgr to clear it.
    /// </summary>
    private void ClearRune(GameObject go)
    {
        _goRuneWndAddIcon.SetActive(true);
        _goRuneIcon.SetActive(true);
        m_commonBaseItemRuneObj.SetActive(false);
        m_commonBaseItemRuneDetailObj.SetActive(false);
        CSGac2GasShellCall.HeroUnLoadRune(m_sHeroName, m_uPart);
        SCR_HeroMainMgr.f_instance.ClearRune(m_uPart);
    }
    #endregion

    /// <summary>
    /// Clears the static instance and unsubscribes, so the event no longer reaches this destroyed
    /// window.
    /// </summary>
    void OnDestroy()
    {
        ms_instance = null;
        SCR_Dll2Unity.RetEquipInlayResEvent -= RetEquipInlayRes;
    }
}
