/*
 * Shows one equipment award by setting its icon and quality frame from config and playing a zoom
 * animation. After a configured display time, it tells the win window to show the next enemy and
 * destroys itself.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common.Icon;
using GameLogic.Framework;

public class SCR_FbAwardEquip : MonoBehaviour
{
    //set in NGUI Inspector
    public UISprite _QualitySprite;

    Animation   m_aniZoom;
    UISprite    m_EquipSprite;

    SCR_GameWinWnd   m_scrGameWinWnd;

    float m_fEquipShowTime; //物品显示时间

    /// <summary>
    /// The display time is read here, so SetFbAwardEquip must run after Awake or Invoke gets a zero
    /// delay.
    /// </summary>
    void Awake()
    {
        m_fEquipShowTime = CSActivitiesValueCfg.GetData("限时杀敌奖励装备显示时长").f_fNum;
        m_aniZoom = gameObject.GetComponent<Animation>();
        m_EquipSprite = gameObject.GetComponent<UISprite>();
    }

    public void SetFbAwardEquip(SCR_GameWinWnd scrGameWin, string sEquipName)
    {
        m_scrGameWinWnd = scrGameWin;

        m_EquipSprite.spriteName = CSBaseItemCfg.GetData(sEquipName).f_sColorIconId;
        _QualitySprite.spriteName = CSBaseItemCfg.GetData(sEquipName).f_sQualityImageId;

        m_aniZoom.Play("AwardEquipZoom");

        // Hide runs once, after m_fEquipShowTime seconds.
        Invoke("Hide", m_fEquipShowTime);
    }

    void Hide ()
    {
        // Each award's removal triggers the win window's next step, which chains the displays one
        // after another.
        m_scrGameWinWnd.ShowNextDeathEnemy();

        Destroy(this.gameObject);
    }
}
