/*
 * Runs the reward window. After any pending level-up display, it plays the window's opening
 * animation, creates one award item per entry of the award dictionary and reveals the items one by
 * one. A click on the background or on OK while items are still appearing reveals the rest at
 * once. An OK after that flies every item to the bag icon with a stagger and destroys the window
 * when the last flight ends. For PVP rewards, Start also calls the PVP award display and removes
 * the PVP background.
 */
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.UI.MainlineScene;
using System;
using GameLogic.UI.Common;
using GameLogic.Common.Audio;
using GameLogic.Scene.BattleScene.PVP;
using GameLogic.Common;

/// <summary>
/// 奖励界面
/// </summary>
public class SCR_RewardMgr : MonoBehaviour
{
    public GameObject _goClickBg;
    public GameObject _goGrid;
    public GameObject _goOkBtn;
    public GameObject _goBagIcon;
    public UILabel _PVPTip;
    public UILabel _PVPPosTip;
    public UISprite _TitleSp;

    private UIGrid m_grid;
    private List<SCR_AwardItem> m_lstRewardItem = new List<SCR_AwardItem>();
    private Animation m_animation;

    private Dictionary<string, int> m_dictAward = new Dictionary<string, int>();

    private float m_fAniLength;

    private float m_fFlyTime;    //飞行总时间
    private float m_fDelayTime;  //item间隔时间

    private int m_uAwardIndex;    //当前显示的物品索引

    /// <summary>
    /// True once every item is visible; until then, clicks only finish the reveal.
    /// </summary>
    private bool m_bEnable;

    private bool m_bPVPAward;

    void Awake()
    {
        m_bEnable = false;
        m_bPVPAward = false;
        m_uAwardIndex = 0;
        m_fFlyTime = 0.3f;
        m_fDelayTime = 0.1f;
        gameObject.SetActive(false);
        _goBagIcon.SetActive(false);
    }

    void Start()
    {
        UIEventListener.Get(_goClickBg).onClick = OnClickBg;
        UIEventListener.Get(_goOkBtn).onClick = FlyToBag;

        // Start runs only when the object first becomes active, so PVPSetOKBtnState has to be
        // called before the window is shown for this branch to run.
        if (m_bPVPAward)
        {
            CSPVPMgr.ShowPVPAward();
            SCR_PVPMgr._instace.DeleteBackGround();
        }
    }

    /// <summary>
    /// 点击背景事件
    /// </summary>
    private void OnClickBg(GameObject go)
    {
        //物品是否显示完成
        if (!m_bEnable)
        {
            m_bEnable = true;

            CancelInvoke("PlayNextAnimation");
            // Items before the current index are already visible.
            for (int i = m_uAwardIndex; i < m_lstRewardItem.Count; ++i)
            {
                m_lstRewardItem[i]._goItem.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 飞向背包
    /// </summary>
    private void FlyToBag(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");

        //物品是否显示完成
        if (!m_bEnable)
        {
            m_bEnable = true;

            CancelInvoke("PlayNextAnimation");
            for (int i = m_uAwardIndex; i < m_lstRewardItem.Count; ++i)
            {
                m_lstRewardItem[i]._goItem.SetActive(true);
            }
            return;
        }

        //显示飞行物
        _goBagIcon.SetActive(true);

        //飞向背包
        for (int i = 0; i < m_lstRewardItem.Count; i++)
        {
            // The target is the bag icon's position relative to the grid, and item i starts i
            // times the delay later.
            m_lstRewardItem[i].FlyToBag(_goBagIcon.transform.localPosition - m_grid.transform.localPosition, m_fFlyTime, i * m_fDelayTime);
        }

        //延迟执行
        float delayTime = m_fFlyTime + (m_lstRewardItem.Count - 1) * m_fDelayTime;
        Invoke("InvokeAward", delayTime);
    }

    private void InvokeAward()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="dictAward"></param>
    public void ShowReward(Dictionary<string, int> dictAward)
    {
        m_dictAward = dictAward;

        // With a level-up pending, the reward is shown only after the level-up display calls back
        // into Reward.
        if (CSUserData.f_bPlayerUpLevel)
        {
            CSUserData.PlayerUpLevelShow();
            SCR_PlayerUpLevelShow.SetPlayerUpLevelCallBackFun(Reward);
        }
        else
        {
            Reward();
        }
    }

    public void PVPSetOKBtnState()
    {
        m_bPVPAward = true;
    }

    private void Reward()
    {
        I_Unity2Dll.PlaySound("获得奖励");
        gameObject.SetActive(true);
        m_animation = GetComponent<Animation>();
        m_fAniLength = m_animation["RewardWnd_Ani"].clip.length;
        m_animation.Play("RewardWnd_Ani");
        // Items start appearing at 80% of the opening animation's length.
        Invoke("ShowRewardItem", m_fAniLength * 0.8f);
    }

    /// <summary>
    /// 逐步显示奖励物品
    /// </summary>
    private void ShowRewardItem()
    {
        m_uAwardIndex = 0;
        m_lstRewardItem.Clear();

        m_grid = _goGrid.GetComponent<UIGrid>();
        // Shifts the grid left by half its total cell span so the items are centred; with 3 items
        // and 100-wide cells, the grid sits at x = -100.
        _goGrid.transform.localPosition = Vector3.left * (m_dictAward.Count - 1) * (m_grid.cellWidth / 2);

        foreach (var item in m_dictAward)
        {
            GameObject item_Award = CSPrefabMgr.CreateGameObject("AwardItem");
            item_Award.transform.parent = _goGrid.transform;
            item_Award.transform.localPosition = Vector3.zero;
            item_Award.transform.localScale = Vector3.one;
            SCR_AwardItem SCR_Award = item_Award.GetComponent<SCR_AwardItem>();
            SCR_Award.Init(item.Key, item.Value);
            m_lstRewardItem.Add(SCR_Award);
        }
        //刷新Grid，使其重置位置
        _goGrid.GetComponent<UIGrid>().repositionNow = true;

        //一个个显示物品
        PlayAnimation();
    }

    /// <summary>
    /// 显示动画
    /// </summary>
    private void PlayAnimation()
    {
        if (m_lstRewardItem.Count > 0)
        {
            m_lstRewardItem[m_uAwardIndex]._goItem.SetActive(true);

            // The next item appears every 0.15 seconds until all are shown.
            InvokeRepeating("PlayNextAnimation", 0.15f, 0.15f);
        }
        else
        {
            // With no items there is nothing to reveal, so the next OK goes straight to the fly
            // step.
            m_bEnable = true;
        }

    }


    /// <summary>
    /// 播放下一个动画
    /// </summary>
    private void PlayNextAnimation()
    {
        m_uAwardIndex++;

        if (this.m_uAwardIndex == this.m_lstRewardItem.Count)
        {
            m_bEnable = true;
            CancelInvoke("PlayNextAnimation");
        }
        else
        {
            m_lstRewardItem[m_uAwardIndex]._goItem.SetActive(true);
        }

    }

    public void SetPVPTip(bool bOnlyOne, string sPVPPosTip, string sNextPVPAward)
    {
        if (bOnlyOne)
        {
            string str = CSRefreshTimeCfg.GetData("PVP").Time;
            // Drops the first and last character of the configured time string before showing it.
            str = str.Substring(1, str.Length - 2);
            _PVPTip.text = "每天" + str + "根据您当日的排名发放奖励";
            _PVPTip.gameObject.SetActive(true);
        }
        else
        {
            // The tip string is read as a two-character group followed by the rank.
            string strGroup = sPVPPosTip.Substring(0, 2);
            string pos = sPVPPosTip.Substring(2);
            _PVPPosTip.text = "历史排名达到" + strGroup + "组" + pos + "名";
            _PVPPosTip.gameObject.SetActive(true);

            // "无" marks that no further rank award exists, so the next-award tip stays hidden.
            if (sNextPVPAward != "无")
            {
                string _strGroup = sNextPVPAward.Substring(0, 2);
                string _pPos = sNextPVPAward.Substring(2);
                _PVPTip.text = "下一次可以获得奖励的名次为" + _strGroup + "组" + _pPos + "名";
                _PVPTip.gameObject.SetActive(true);
            }
        }
    }

}
