/*
 * Runs an AddupLogin reward window. The left side gives each button one configured order entry.
 * The right side shows the description and award labels for one selected entry and decides whether
 * the collect button is enabled. Init fills both sides, and InitRight can be called again with a
 * clicked entry. InitRight picks the default entry from CSAddupLoginMgr's finished list and its
 * collect flag. DoCollect sends the request and remembers the entry, and UpdateWnd later refreshes
 * the buttons and shows that entry's reward popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLogic.Scene.MainlineScene.AddupLogin;
using GameLogic.Config.AddupLogin;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using GameLogic.Common;
using GameLogic.Item;

public class SCR_AddupLoginMgr : MonoBehaviour
{
	#region 按钮

	/// <summary>
	/// 按钮列表
	/// </summary>
    public GameObject[] _goItem = null;

	/// <summary>
	/// 关闭按钮
	/// </summary>
    public GameObject _closeBtn = null;

	/// <summary>
	/// 领取按钮
	/// </summary>
    public GameObject _collectBtn = null;

    public UILabel _goDescTitle = null;

    public UILabel _goDescContent = null;

    public UIGrid _goGrid = null;
    #endregion
    /// <summary>
    /// Entry currently shown on the right side; InitRight sets it.
    /// </summary>
    private string m_sCurCollectIndex = "";
    public static SCR_AddupLoginMgr ms_instance = null;

    /// <summary>
    /// Award labels spawned by InitRight; Clear destroys them.
    /// </summary>
    private List<GameObject> m_lstLabelObj = null;

    private List<string> m_lstAllItemOrder = new List<string>();

    /// <summary>
    /// Entry most recently sent by DoCollect, read by ShowAward when UpdateWnd runs.
    /// </summary>
    private string m_sCollectIndex = null;

    void Start()
    {
        ms_instance = this;

        UIEventListener.Get(_closeBtn).onClick = DoExit;
        UIEventListener.Get(_collectBtn).onClick = DoCollect;
    }

    public void Init()
    {
        m_lstAllItemOrder = CSAddupLoginCfg.f_lstOrderItem;
        InitLeft();
        InitRight();
    }

    private void InitLeft()
    {
        // Button i gets order entry i, so the order list needs at least _goItem.Length entries.
        for (int i = 0; i < _goItem.Length; i++)
        {
            SCR_AddupLoginItem item = _goItem[i].GetComponent<SCR_AddupLoginItem>();
            item.Init(m_lstAllItemOrder[i]);
        }
    }

    /// <summary>
    /// An empty sClickIndex means the default entry is chosen; otherwise the clicked entry is
    /// shown.
    /// </summary>
    public void InitRight(string sClickIndex = "")
    {
        // A value of 1 keeps the button disabled and makes the last finished entry the default,
        // unless every entry is already finished.
        int iFlag = CSAddupLoginMgr.f_instance.f_uIsCollect;

        string sPreIndex;
        string sCurIndex;
        RetLastCollect(out sPreIndex, out sCurIndex);

        List<string> lstFinish = CSAddupLoginMgr.f_instance.f_lstFinish;
        // When every entry is finished, the last entry is the default and collecting is disabled.
        if (lstFinish != null && lstFinish.Count == m_lstAllItemOrder.Count)
        {
            if (sClickIndex == "")
            {
                m_sCurCollectIndex = m_lstAllItemOrder[m_lstAllItemOrder.Count - 1];
            }
            else
            {
                m_sCurCollectIndex = sClickIndex;
            }

            _collectBtn.GetComponent<UIButton>().isEnabled = false;
        }
        else if (iFlag == 1)
        {
            if (sClickIndex == "")
            {
                m_sCurCollectIndex = sPreIndex;
            }
            else
            {
                m_sCurCollectIndex = sClickIndex;
            }
            _collectBtn.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (sClickIndex == "")
            {
                m_sCurCollectIndex = sCurIndex;
            }
            else
            {
                m_sCurCollectIndex = sClickIndex;
            }

            // Only the first unfinished entry can be collected; any other clicked entry is shown
            // with the button disabled.
            if (m_sCurCollectIndex == sCurIndex)
            {
                _collectBtn.GetComponent<UIButton>().isEnabled = true;
            }
            else
            {
                _collectBtn.GetComponent<UIButton>().isEnabled = false;
            }
        }

        _goDescTitle.text = CSAddupLoginCfg.GetData(m_sCurCollectIndex).f_sDescTitle;
        _goDescContent.text = CSAddupLoginCfg.GetData(m_sCurCollectIndex).f_sDescContent;

        Dictionary<string, int> dic =  CSAddupLoginAwardCfg.GetAward(m_sCurCollectIndex);

        if(m_lstLabelObj == null)
        {
            m_lstLabelObj = new List<GameObject>();
        }

        // Each award becomes a label such as "name*3" for key name and value 3. Labels are
        // appended to m_lstLabelObj and remain there until Clear runs.
        foreach (KeyValuePair<string, int> kvp in dic)
        {
            GameObject obj = CSPrefabMgr.CreateGameObject("AddupLoginAwardLabel");
            obj.transform.parent = _goGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            UILabel label = obj.GetComponent<UILabel>();
            label.text = kvp.Key + "*" + kvp.Value;
            m_lstLabelObj.Add(obj);
        }
        // Makes the grid lay out the newly added labels.
        _goGrid.repositionNow = true;
    }

    /// <summary>
    /// Walks the order list until the first entry missing from the finished list. sCurIndex ends as
    /// that entry and sPreIndex as the finished entry before it. If none is finished, both are the
    /// first entry; if all are finished, both are the last. Example: order A, B, C with only A
    /// finished gives Pre A and Cur B.
    /// </summary>
    private void RetLastCollect(out string sPreIndex,out string sCurIndex)
    {
        List<string> lstFinish = CSAddupLoginMgr.f_instance.f_lstFinish;
        sPreIndex = m_lstAllItemOrder[0];
        sCurIndex = m_lstAllItemOrder[0];
        for (int i = 0; i < m_lstAllItemOrder.Count; i++)
        {
            bool bIsIn = false;
            for (int j = 0; j < lstFinish.Count; j++)
            {
                if (lstFinish[j] == m_lstAllItemOrder[i])
                {
                    bIsIn = true;
                    break;
                }
            }

            if (bIsIn)
            {
                sPreIndex = m_lstAllItemOrder[i];
                sCurIndex = m_lstAllItemOrder[i];
            }
            else
            {
                sCurIndex = m_lstAllItemOrder[i];
                return;
            }
        }
    }

    /// <summary>
    /// Resets the opener's click flag so the window can be opened again, and shows the main menu
    /// before this window is destroyed.
    /// </summary>
    private void DoExit(GameObject go)
    {
        SCR_AddupLogin.f_instance.f_bIsClick = false;
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
        Destroy(gameObject);
    }

    private void DoCollect(GameObject go)
    {
        // Kept so that ShowAward can show this entry's rewards when UpdateWnd runs.
        m_sCollectIndex = m_sCurCollectIndex;
        CSAddupLoginMgr.f_instance.AddupLoginCollect(m_sCurCollectIndex);
        // Disabled at once; only InitRight enables it again.
        _collectBtn.GetComponent<UIButton>().isEnabled = false;
    }

    public void UpdateWnd()
    {
        InitLeft();
        ShowAward();
    }

    /// <summary>
    /// Splits the collected entry's awards by type. Awards typed "物品" or "VIP" go into one
    /// RewardWnd popup. Every other award is handled as a hero and gets its own CSShowHero call,
    /// with the award value passed as the event id.
    /// </summary>
    private void ShowAward()
    {
        if(string.IsNullOrEmpty(m_sCollectIndex))
        {
            return;
        }

        Dictionary<string, int> dicAward = CSAddupLoginAwardCfg.GetAward(m_sCollectIndex);
        Dictionary<string, string> dicAwardType = CSAddupLoginAwardCfg.GetAwardByType(m_sCollectIndex);

        // 装备、道具
        Dictionary<string, int> dicReward = new Dictionary<string, int>();
        // 英雄
        Dictionary<string, int> dicHero = new Dictionary<string, int>();
        foreach (KeyValuePair<string, int> kvp in dicAward)
        {
            // Every award key needs an entry in the type map, or the dictionary lookup throws.
            if (dicAwardType[kvp.Key] == "物品" || dicAwardType[kvp.Key] == "VIP")
            {
                dicReward[kvp.Key] = kvp.Value;
            }
            else
            {
                dicHero[kvp.Key] = kvp.Value;
            }
        }

        if (dicReward.Count > 0)
        {
            GameObject objReward = CSPrefabMgr.CreateGameObject("RewardWnd");
            objReward.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
            objReward.transform.localPosition = Vector3.zero;
            objReward.transform.localScale = Vector3.one;
            objReward.GetComponent<SCR_RewardMgr>().ShowReward(dicReward);
        }

        foreach (KeyValuePair<string, int> kvp in dicHero)
        {
            List<Dictionary<string, string>> lstSummonList =
                new List<Dictionary<string, string>>();
            Dictionary<string, string> dicSummonHero = new Dictionary<string, string>();
            dicSummonHero[kvp.Key] = "Hero";
            int uEventId = kvp.Value;
            lstSummonList.Add(dicSummonHero);
            CSShowHero.ShowHero(lstSummonList, uEventId, false);
        }
    }

    /// <summary>
    /// InitRight must have run first, because it creates the label list.
    /// </summary>
    public void Clear()
    {
        for(int i = 0; i < m_lstLabelObj.Count; i++)
        {
            Destroy(m_lstLabelObj[i]);
        }
        m_lstLabelObj.Clear();
    }
}
