/*
 * Runs the confirm dialog for buying skill points with diamonds. The price and the point amount
 * come from the purchase-count config entry for the next purchase and are shown in the description
 * label. OK checks the player's diamonds against that price and either sends the buy request or
 * shows a shortage message. Both OK and cancel bring the hero model back and destroy the dialog.
 * RefrshPoint repeats the price lookup so the dialog can follow a changed purchase count.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_BuySkillPoint : MonoBehaviour
{
    /// <summary>
    /// 静态实例
    /// </summary>
    private static SCR_BuySkillPoint ms_instance;

    /// <summary>
    /// 描述标签
    /// </summary>
    public UILabel _labelDes;

    /// <summary>
    /// 技能点标签
    /// </summary>
    public UILabel _labelTicket;

    /// <summary>
    /// 购买按钮
    /// </summary>
    public GameObject _goOKBtn;

    /// <summary>
    /// 取消按钮
    /// </summary>
    public GameObject _goCancelBtn;

    /// <summary>
    /// 购买技能点需要的钻石
    /// </summary>
    private int m_uNeedTicket = 0;

    /// <summary>
    /// 钻石
    /// </summary>
    private int Diamond = 0;

    void Start()
    {
        ms_instance = this;

        UIEventListener.Get(_goOKBtn).onClick = BuySkillPoint;
        UIEventListener.Get(_goCancelBtn).onClick = CancelBuy;
        // Entries are keyed by purchase number, so the next purchase is the count so far plus one;
        // when no entry exists for it, as past the last configured tier, the previous entry's
        // price is reused.
        int uBuySkillCnt = CSInitIntegral.f_uBuySkillPointCount + 1;
        CSUserBuySkillPointCfg cfg = CSUserBuySkillPointCfg.GetData(uBuySkillCnt);
        if (cfg == null)
        {
            cfg = CSUserBuySkillPointCfg.GetData(uBuySkillCnt - 1);
        }
        m_uNeedTicket = cfg.f_uTicket;
        _labelDes.text = "确定使用" + cfg.f_uTicket + "钻石兑换" + cfg.f_uSkillPoint + "技能点";
    }

    public void RefrshPoint()
    {
        int uBuySkillCnt = CSInitIntegral.f_uBuySkillPointCount + 1;
        CSUserBuySkillPointCfg cfg = CSUserBuySkillPointCfg.GetData(uBuySkillCnt);
        if (cfg == null)
        {
            cfg = CSUserBuySkillPointCfg.GetData(uBuySkillCnt - 1);
        }
        m_uNeedTicket = cfg.f_uTicket;
        _labelDes.text = "确定使用" + cfg.f_uTicket + "钻石兑换" + cfg.f_uSkillPoint + "技能点";
    }

    private void BuySkillPoint(GameObject go)
    {
        Diamond = CSInitIntegral.f_uDiamond;
        // The diamond check only decides whether the request is sent; the dialog closes either
        // way.
        if (Diamond >= m_uNeedTicket)
        {
            GameLogic.Rpc.CSGac2GasShellCall.BuySkillPoint();
        }
        else
        {
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("钻石不足,请充值", new Vector3(0f, 180f, 0f), false, 1f, true);
        }
        if (SCR_HeroMainMgr.f_instance != null)
        {
            SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        }
        GameObject.Destroy(this.gameObject);
    }

    private void CancelBuy(GameObject go)
    {
        if (SCR_HeroMainMgr.f_instance != null)
        {
            SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        }
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 静态实例
    /// </summary>
    public static SCR_BuySkillPoint f_instance
    {
        get { return ms_instance; }
    }
}
