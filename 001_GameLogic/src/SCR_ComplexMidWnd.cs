/*
 * Shows one craftable item with its material list and a craft button, and keeps both in step with
 * data pushed through SCR_Dll2Unity events. SetComplexMidWnd requests the material list, which
 * arrives as a Begin event, then one RetComplexChipInfo event per material, then an End event.
 * Begin clears the old rows, each material adds a row and may block crafting, and End enables or
 * disables the button. A successful craft result requests the list again and notifies the
 * description window. OnDestroy removes every handler added in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Common.Icon;

public class SCR_ComplexMidWnd : MonoBehaviour 
{
    public UIGrid _gridChip;
    public UILabel _labelName;
    public UILabel _labelCost;
    public GameObject _goComplexBtn;
    public Transform _goCommonBaseItemParent;

    /// <summary>
    /// Found by tag in Awake. It supplies the hero name when hero data is refreshed and receives
    /// the crafting success notice.
    /// </summary>
    SCR_ComplexDescWnd m_scrComplexDesc;

    /// <summary>
    /// 合成按钮
    /// </summary>
    UIButton m_button;
    /// <summary>
    /// 合成物品名称
    /// </summary>
    string m_sItemName;
    /// <summary>
    /// 合成材料列表
    /// </summary>
    List<SCR_ComplexItem> m_lstComplexItem = new List<SCR_ComplexItem>();
    /// <summary>
    /// Stays true until any material in one Begin..End pass reports fewer owned than needed. It
    /// gates both the button state and the click handler.
    /// </summary>
    bool m_bCanComplex;

    GameObject m_commonBaseItemObj = null;

    void Awake()
    {
        m_bCanComplex = true;
        m_button = _goComplexBtn.GetComponent<UIButton>();
        // GetComponent is called on the tag lookup's result, so the tagged description window must
        // already exist when this window wakes.
        m_scrComplexDesc = GameObject.FindGameObjectWithTag("ComplexChipDescWnd").GetComponent<SCR_ComplexDescWnd>();
        UIEventListener.Get(_goComplexBtn).onClick = ClickComplexBtn;

        // These are static events, so each subscription has to be matched in OnDestroy. Otherwise
        // the destroyed window would stay referenced by the event.
        SCR_Dll2Unity.RetComplexChipInfoBeginEvent += new SCR_Dll2Unity.RetComplexChipInfoBeginDelegate(RetComplexChipInfoBegin);
        SCR_Dll2Unity.RetComplexChipInfoEvent += new SCR_Dll2Unity.RetComplexChipInfoDelegate(RetComplexChipInfo);
        SCR_Dll2Unity.RetComplexChipInfoEndEvent += new SCR_Dll2Unity.RetComplexChipInfoEndDelegate(RetComplexChipInfoEnd);
        SCR_Dll2Unity.RetEquipComplexResEvent += new SCR_Dll2Unity.RetEquipComplexResDelegate(RetEquipComplexRes);
        SCR_Dll2Unity.CanUpdateHeroMainDataEvent += new SCR_Dll2Unity.CanUpdateHeroMainDataDelegate(CanUpdateHeroMainData);
    }

    /// <summary>
    /// 可以修改英雄主界面武器数据
    /// </summary>
    public void CanUpdateHeroMainData()
    {
        GameLogic.Framework.I_Unity2Dll.GetHeroMainData(m_scrComplexDesc.f_sHeroName);
    }

    /// <summary>
    /// 设置合成内容
    /// </summary>
    public void SetComplexMidWnd(string sItemName)
    {
        m_sItemName = sItemName;
        _labelName.text = sItemName;
        
        //显示材料合成清单
        GameLogic.Framework.I_Unity2Dll.RetComplexChipInfo(sItemName);

        //预设大小
        CSBaseScaleValueCfg scaleValData = CSBaseScaleValueCfg.GetData("装备合成物品");
        float shellScaleVal = scaleValData.f_fItemScale;

        //添加控件
        if (m_commonBaseItemObj == null)
        {
            m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(_goCommonBaseItemParent, shellScaleVal);
        }

        //设置信息
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, sItemName, false, true, 1f, 1f, 1);
    }

    /// <summary>
    /// 点击合成按钮
    /// </summary>
    void ClickComplexBtn(GameObject go)
    {
        // Checks the flag left by the last material pass. If any material was short, no request is
        // sent and a floating hint is shown instead.
        if (m_bCanComplex)
        {
            GameLogic.Framework.I_Unity2Dll.HeroEquipComplex(m_sItemName);
        }
        else
        {
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("材料不足，集齐材料方可合成", Vector3.zero, false, 1f, true);
        }
    }
    
    /// <summary>
    /// 开始请求装备
    /// </summary>
    void RetComplexChipInfoBegin()
    {
        for (int i = 0; i < m_lstComplexItem.Count; i++)
        {
            Destroy(m_lstComplexItem[i].gameObject);
        }

        m_lstComplexItem.Clear();

        // The flag is reset to true so that the coming RetComplexChipInfo calls can only lower it.
        m_bCanComplex = true;
    }

    /// <summary>
    /// 请求装备片断
    /// </summary>
    void RetComplexChipInfo(string sItemName, int uNeedCount, int uOwnCount)
    {
        CreateMidItem(sItemName, uNeedCount, uOwnCount);

        // Example: need 3 and own 2 gives 3 > 2, so crafting is blocked. Need 3 and own 3 leaves
        // the flag unchanged.
        if (uNeedCount > uOwnCount)
        {
            m_bCanComplex = false;
        }
    }

    /// <summary>
    /// 请求完成
    /// </summary>
    void RetComplexChipInfoEnd()
    {
        // Applied only after all materials have arrived, so the button reflects every row and not
        // just the first one.
        m_button.isEnabled = m_bCanComplex;
    }

    /// <summary>
    /// 返回装备锻造是否成功
    /// </summary>
    void RetEquipComplexRes(bool bIsSuc)
    {
        // A failed result leaves the window unchanged.
        if (bIsSuc)
        {
            // ComplexEnd requests the material list again, so the Begin/Info/End pass rebuilds the
            // rows with the new owned counts. It then tells the description window which item was
            // crafted.
            ComplexEnd();
        }
    }

    /// <summary>
    /// 锻造完成
    /// </summary>
    void ComplexEnd()
    {
        //重新显示当前窗口数据
        GameLogic.Framework.I_Unity2Dll.RetComplexChipInfo(m_sItemName);
        //英雄装配界面显示的通知刷新
        m_scrComplexDesc.ComplexSucceed(m_sItemName);
    }

    /// <summary>
    /// 创建合成所需物品
    /// </summary>
    void CreateMidItem(string sItemName, int uNeedCount, int uOwnCount)
    {
        // Rows are appended under the grid and reset to local origin and unit scale. The grid lays
        // them out once repositionNow is set.
        GameObject goChipItem = GameLogic.Framework.I_Unity2Dll.CreateGameObject("ComplexItem");
        goChipItem.transform.parent = _gridChip.transform;
        goChipItem.transform.localPosition = Vector3.zero;
        goChipItem.transform.localScale = Vector3.one;

        SCR_ComplexItem scrComplexItem = goChipItem.GetComponent<SCR_ComplexItem>();
        scrComplexItem.SetComplexChip(sItemName, uNeedCount, uOwnCount);

        m_lstComplexItem.Add(scrComplexItem);

        _gridChip.repositionNow = true;
    }

    void OnDestroy()
    {
        // Removing a newly built delegate works because delegates to the same method on the same
        // instance compare equal.
        SCR_Dll2Unity.RetComplexChipInfoBeginEvent -= new SCR_Dll2Unity.RetComplexChipInfoBeginDelegate(RetComplexChipInfoBegin);
        SCR_Dll2Unity.RetComplexChipInfoEvent -= new SCR_Dll2Unity.RetComplexChipInfoDelegate(RetComplexChipInfo);
        SCR_Dll2Unity.RetComplexChipInfoEndEvent -= new SCR_Dll2Unity.RetComplexChipInfoEndDelegate(RetComplexChipInfoEnd);
        SCR_Dll2Unity.RetEquipComplexResEvent -= new SCR_Dll2Unity.RetEquipComplexResDelegate(RetEquipComplexRes);
        SCR_Dll2Unity.CanUpdateHeroMainDataEvent -= new SCR_Dll2Unity.CanUpdateHeroMainDataDelegate(CanUpdateHeroMainData);
    }
}
