/*
 * Builds the reward panel on the win window in three calls that must come in order.
 * RetFbAwardInfoBegin centres the item grid for the expected item count and creates hidden gold
 * and EXP tokens. RetFbAwardInfo adds one item per call. RetFbAwardInfoEnd reveals the tokens and
 * passes the collected items to the win window, which starts its own award sequence. Other code
 * reaches the manager through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Common.Icon;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.InitData;

public class SCR_AwardItemMgr : MonoBehaviour
{
    //set in inspector
    public SCR_GameWinWnd   _scrGameWinWnd;

    public UIGrid _gridItem;
    public UIGrid _gridToken;
    /// <summary>
    /// Item components in creation order; this list is handed to DoAwardBegin at the end.
    /// </summary>
    List<SCR_AwardItem> m_lstAwardItem = new List<SCR_AwardItem >();

    List<GameObject> m_lstToken = new List<GameObject>();
    /// <summary>
    /// Holds the most recently awoken manager; it stays null until some instance's Awake has run.
    /// </summary>
    static SCR_AwardItemMgr ms_instance = null;

    void Awake  ()
    {
        ms_instance = this;
    }

    public void RetFbAwardInfoBegin (int uCount)
    {
        // Shifts the grid left by half the span between the first and last cell centres. For
        // example, 3 items with cellWidth 100 give x = -(2 * 50) = -100. A count of 0 leaves the
        // position unchanged.
        if (uCount >= 1)
        {
            this._gridItem.transform.localPosition = new Vector3(-(uCount - 1) * (this._gridItem.cellWidth * 0.5f), this._gridItem.transform.localPosition.y, 0);
        }

        int iGold = 0;
        // Gold-hill fields pay the gold accumulated during the battle and zero it, so a later
        // result does not pay it again. A negative amount leaves the reward at 0. Other fields
        // read the award money from the level config row for the last level.
        if (CSSceneMgr.f_sCurFieldId.Contains("FightGoldHill"))
        {
            if (SCR_BattleDuration.m_fAmountGold >= 0)
            {
                iGold = SCR_BattleDuration.m_fAmountGold;
                SCR_BattleDuration.m_fAmountGold = 0;
            }
        }
        else
        {
            iGold = CSUserLevelExpCfg.GetData(CSUserData.f_uLastLevel).f_uAwardMoney;
        }

        int iExp = I_Unity2Dll.GetLevelRewardExp("");

        CreatrToken("金币", iGold);
        CreatrToken("EXP", iExp);
        // Tokens are created active but stay hidden until RetFbAwardInfoEnd shows them, after all
        // items have been added.
        for (int i = 0; i < m_lstToken.Count; i++)
        {
            m_lstToken[i].SetActive(false);
        }
    }

    public void RetFbAwardInfo(string sItemName, int uItemCount)
    {
        CreateAwardItem(sItemName, uItemCount);
    }

    /// <summary>
    /// The tokens are shown before the win window is told to start, and the item list passed here
    /// must already be complete.
    /// </summary>
    public void RetFbAwardInfoEnd()
    {
        ShowAwardToken();

        _scrGameWinWnd.ShowEliteExtraAward();

        _scrGameWinWnd.DoAwardBegin(m_lstAwardItem);
    }

    public static SCR_AwardItemMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    /// <summary>
    /// Instantiates an "AwardToken" under the token grid. It sets the token's sprite to the icon
    /// name and its child label to the amount, then asks the grid to re-layout on its next update.
    /// </summary>
    void CreatrToken (string sIconName, int uCount)
    {
        GameObject go = I_Unity2Dll.CreateGameObject("AwardToken");
        go.transform.parent = _gridToken.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        m_lstToken.Add(go);

        UISprite sp = go.GetComponent<UISprite>();
        sp.spriteName = sIconName;

        UILabel label = go.GetComponentInChildren<UILabel>();
        label.text = uCount.ToString();
        _gridToken.repositionNow = true;
    }

    /// <summary>
    /// Same pattern as the tokens, but the prefab's SCR_AwardItem component formats itself from the
    /// name and count.
    /// </summary>
    void CreateAwardItem(string sItemName, int uItemCount)
    {
        GameObject go = I_Unity2Dll.CreateGameObject("AwardItem");
        go.transform.parent = _gridItem.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        SCR_AwardItem Item = go.GetComponent<SCR_AwardItem>();

        Item.Init(sItemName, uItemCount);

        m_lstAwardItem.Add(Item);

        _gridItem.repositionNow = true;
    }

    void ShowAwardToken()
    {
        for (int i = 0; i < m_lstToken.Count; i++)
        {
            m_lstToken[i].SetActive(true);
        }
    }

}
