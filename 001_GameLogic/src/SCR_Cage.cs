/*
 * Counts draws toward the next multiple of ten and lets the player claim a reward once that point
 * is reached. Init turns a running draw count into the draws still needed. When the count lands on
 * a nonzero multiple of ten with nothing yet given, Init enables a background collider, and a
 * click on it sends one SaveGiveHero request. ShowGiveCard takes the reply and passes either a
 * hero or a soul-stone item, with its configured count, to ShowHero. Start must run first, since
 * it wires the handlers and sets the static instance.
 */
using GameEngine;
using GameLogic;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Rpc;

public class SCR_Cage : MonoBehaviour
{
    public UILabel _countLabel;
    public GameObject _goCage;
    public GameObject _goBg;

    /// <summary>
    /// Draws left until the next multiple of ten, in the range 1 to 10; the tips popup also shows
    /// it.
    /// </summary>
    private int m_uShowCount;
    private GameObject m_tipsObj;
    /// <summary>
    /// Stops a second SaveGiveHero request from the same Init; only Init clears it.
    /// </summary>
    private bool m_bIsOnClick;
    public static SCR_Cage f_instance;

    void Start()
    {
        f_instance = this;
        UIEventListener.Get(_goCage).onPress = OnPressCage;
        UIEventListener.Get(_goBg).onClick = OnClickBg;
    }

    public void Init(int uCount, int uGive)
    {
        m_bIsOnClick = false;
        // For example, uCount 23 gives 10 - 3 = 7, while uCount 20 gives 10 - 0 = 10.
        m_uShowCount = 10 - uCount % 10;
        _countLabel.text = m_uShowCount.ToString();

        // Showing 10 with a nonzero count means a multiple of ten was just reached; uGive == 0
        // means it hasn't been claimed, so only then does the background become clickable.
        if (m_uShowCount == 10 && uCount != 0 && uGive == 0)
        {
            _goBg.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void OnClickBg(GameObject go)
    {
        if (!m_bIsOnClick)
        {
            m_bIsOnClick = true;
            CSGac2GasShellCall.SaveGiveHero();
        }
    }

    public void ShowGiveCard(bool bIsSuccess, bool bIsChangeStone, string sHeroName, int uLevelStar)
    {
        if (!bIsSuccess)
        {
            Debug.Log("保存失败");
            return;
        }
        int num = 1;
        List<Dictionary<string, string>> huode = new List<Dictionary<string, string>>();
        Dictionary<string, string> _getList = new Dictionary<string, string>();
        // In the stone branch the reward is the exchange stone named in the soul-stone row, with
        // that row's count instead of 1.
        if (bIsChangeStone)
        {
            if (GameLogic.Config.CSHeroSoulStoneCfg.GetData(sHeroName, uLevelStar) == null)
            {
                UnityEngine.Debug.LogError("在HeroSoulStoneCfg表中未找到 名字:[" + sHeroName + "],星级:" + uLevelStar + "的行");
                return;
            }
            string sItemName = GameLogic.Config.CSHeroSoulStoneCfg.GetData(sHeroName, uLevelStar).f_sExchangeStoneName;
            _getList[sItemName] = "Item";
            num = GameLogic.Config.CSHeroSoulStoneCfg.GetData(sHeroName, uLevelStar).f_uExchangeStoneNum;
            huode.Add(_getList);

        }
        else
        {
            _getList[sHeroName] = "Hero";
            num = 1;
            huode.Add(_getList);
        }
        GameLogic.Framework.I_Unity2Dll.ShowHero(huode, num , true);
    }

    public void Refresh()
    {
        // Turns off the claim collider and puts the label back to a full ten draws.
        _goBg.GetComponent<BoxCollider>().enabled = false;
        _countLabel.text = 10 + string.Empty;
    }

    private void OnPressCage(GameObject go, bool bIsPress)
    {
        if (bIsPress)
        {
            ShowTips();
        }
        else
        {
            // With Unity's overloaded null comparison, the destroyed tip then compares equal to
            // null, so the next press makes a new one.
            Destroy(m_tipsObj);
        }
    }

    private void ShowTips()
    {
        if (m_tipsObj == null)
        {
            m_tipsObj = CSPrefabMgr.CreateGameObject("Tips");
            // The text is set only when the tip is created, so it shows the m_uShowCount from that
            // moment.
            m_tipsObj.GetComponentInChildren<UILabel>().text = "再抽" + m_uShowCount + "次可以获得4星英雄";
        }
        // Parenting under the cage and placing it 50 units above happens on every show, including
        // reuse.
        m_tipsObj.transform.parent = _goCage.transform;
        m_tipsObj.transform.localScale = new Vector3(1, 1, 1);
        m_tipsObj.transform.localPosition = new Vector3(0, 50, 0);
        m_tipsObj.SetActive(true);
    }

    public bool f_bIsOnClick
    {
        get { return m_bIsOnClick; }
    }
}
