/*
 * Lists where an item can be obtained. It shows the item icon and name, then creates one
 * SCR_ComplexWayItem row per stage that CSInitFbItemAward reports for the item. The back button
 * plays a sound, tells SCR_ComplexDescWnd to return to its description view and destroys this
 * window.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Common.Icon;

public class SCR_ComplexWayWnd : MonoBehaviour 
{
    public UIGrid _gridChip;
    public UILabel _labelName;
    public GameObject _goBackBtn;
    public GameObject _goCommonBaseItemParent;

    List<SCR_ComplexWayItem> m_lstWayItem = new List<SCR_ComplexWayItem>();

    GameObject m_commonBaseItemObj = null;

    void Start()
    {
        UIEventListener.Get(_goBackBtn).onClick = ClickFunc;
    }

    void ClickFunc(GameObject go)
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");
        SCR_ComplexDescWnd.f_instance.BackToDescWnd();
        Destroy(gameObject);
    }

    public void SetComplexWayWnd(bool bFromHeroMain, string sHeroName, string sItemName, int uNeedItemCount)
    {
        _labelName.text = sItemName;

        //预设大小
        CSBaseScaleValueCfg scaleValData = CSBaseScaleValueCfg.GetData("装备物品查看途径下");
        float shellScaleVal = scaleValData.f_fItemScale;

        //添加控件
        Transform parent = _goCommonBaseItemParent.transform;
        // The icon object is created on the first call and reused after that.
        if (m_commonBaseItemObj == null)
        {
            m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(parent, shellScaleVal);
        }

        //设置信息
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, sItemName, false, true, 0.5F, 1f, 1);

        CreateWayItem(bFromHeroMain, sHeroName, sItemName, uNeedItemCount);
    }

    /// <summary>
    /// 根据物品名称寻找获得该物品的副本
    /// </summary>
    void CreateWayItem(bool bFromHeroMain, string sHeroName, string sItemName, int uNeedItemCount)
    {
        List<string> lstFbName = CSInitFbItemAward.RetItemAwardFbList(sItemName);
        // With no stage list the method returns before clearing, so rows from an earlier call stay
        // in place.
        if (lstFbName == null)
        {
            return;
        }

        // Old rows are destroyed first so that repeated calls do not stack rows.
        for (int i = 0; i < m_lstWayItem.Count; i++)
        {
            Destroy(m_lstWayItem[i].gameObject);
        }

        m_lstWayItem.Clear();

        for (int i = 0; i < lstFbName.Count; i++)
        {
            GameObject goWayItem = GameLogic.Framework.I_Unity2Dll.CreateGameObject("ComplexWayItem");
            goWayItem.transform.parent = _gridChip.transform;
            goWayItem.transform.localPosition = Vector3.zero;
            goWayItem.transform.localScale = Vector3.one;

            SCR_ComplexWayItem scrWayItem = goWayItem.GetComponent<SCR_ComplexWayItem>();
            // Every row gets the same hero, item and needed count; only the stage name differs.
            scrWayItem.SetWayInfo(lstFbName[i], bFromHeroMain, sHeroName, sItemName, uNeedItemCount);

            m_lstWayItem.Add(scrWayItem);

            // This is set on each pass, and the grid lays out all rows the next time it
            // repositions.
            _gridChip.repositionNow = true;
        }
    }
}
