/*
 * One entry in a crafting material grid or a crafting breadcrumb row: it shows an item icon,
 * optionally an owned/needed count, and either a mark or an arrow. A caller fills it through
 * SetComplexChip (material with counts) or SetComplexMidItem (icon only), and both build the
 * shared icon through CreateCommonBaseItem. Clicking the entry asks SCR_ComplexDescWnd to open the
 * middle window for its item and needed count.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Common.Icon;


public class SCR_ComplexItem : MonoBehaviour 
{
    public GameObject _goArrow;
    public GameObject _goMark;
    public GameObject _goLabel;
    public GameObject _goCommonBaseItemParent;

    /// <summary>
    /// 物品名称
    /// </summary>
    string m_sItemName;
    /// <summary>
    /// 所需物品
    /// </summary>
    int m_uNeedItem;
    /// <summary>
    /// 拥有物品
    /// </summary>
    int m_uOwnItem;

    GameObject m_commonBaseItemObj = null;


    /// <summary>
    /// All three indicators start hidden. Only SetComplexChip shows the label, and only
    /// SetComplexItemMark shows the mark or the arrow.
    /// </summary>
    void Awake()
    {
        _goMark.SetActive(false);
        _goArrow.SetActive(false);
        _goLabel.SetActive(false);
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = ClickFunc;
    }

    void ClickFunc(GameObject go)
    {
        //显示物品获取途径
        SCR_ComplexDescWnd.f_instance.ShowComplexMidWnd(m_sItemName, m_uNeedItem);
    }

    /// <summary>
    /// 设置合成材料
    /// </summary>
    /// <param name="sItemName">装备名称</param>
    /// <param name="uNeedCount">所需材料数量</param>
    /// <param name="uOwnCount">拥有材料数量</param>
    public void SetComplexChip(string sItemName, int uNeedCount, int uOwnCount)
    {
        m_uNeedItem = uNeedCount;
        m_uOwnItem = uOwnCount;
        m_sItemName = sItemName;

        CreateCommonBaseItem();

        _goLabel.SetActive(true);
        // Owned comes first, then needed: owning 2 of 3 shows "2/3".
        _goLabel.GetComponent<UILabel>().text = uOwnCount.ToString() + "/" + uNeedCount.ToString();
    }

    /// <summary>
    /// 设置合成过程层级
    /// </summary>
    /// <param name="sItemName">装备名称</param>
    public void SetComplexMidItem(string sItemName) 
    {
        m_sItemName = sItemName;

        CreateCommonBaseItem();
    }

    /// <summary>
    /// 创建物品
    /// </summary>
    void CreateCommonBaseItem()
    {
        //预设大小
        CSBaseScaleValueCfg scaleValData = CSBaseScaleValueCfg.GetData("装备物品查看途径上");
        float shellScaleVal = scaleValData.f_fItemScale;

        //添加控件
        Transform parent = _goCommonBaseItemParent.transform;
        // The icon object is built on the first call only. Later calls reuse it and just run
        // InitCommonBaseItem again with the current name.
        if (m_commonBaseItemObj == null)
        {
            m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(parent, shellScaleVal);
        }

        //设置信息
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sItemName, false, true, 0.5F, 1f, 2);
    }

    /// <summary>
    /// 设置合成过程标识
    /// </summary>
    public void SetComplexItemMark(bool bIsMark)
    {
        // The mark and the arrow are exclusive: true shows the mark and hides the arrow, and false
        // does the reverse.
        if (bIsMark)
        {
            _goMark.SetActive(true);
            _goArrow.SetActive(false);
        }
        else
        {
            _goMark.SetActive(false);
            _goArrow.SetActive(true);
        }
    }

    #region 属性

    /// <summary>
    /// 物品名称
    /// </summary>
    public string f_sItemName
    {
        get { return m_sItemName; }
    }

    #endregion
}
