/*
 * Fills an item slot made of a quality frame, an optional flash texture, an icon and a type badge,
 * layered by depth from a configured depth gear. Init gives the four parts depths from base to
 * base + 3. It maps money, experience, diamond and VIP to fixed icon sprites. For any other name
 * it reads the colour or grey icon, the quality frame and the item type from the item config. It
 * then either attaches a press handler that shows item tips or disables the icon's collider.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Engine;
using UnityEngine;

public class SCR_CommonBaseItem : MonoBehaviour {
    public GameObject _goItemQuality;
    public GameObject _goItemFlashTexture;
    public GameObject _goItemIcon;
    public GameObject _goItemTypeIcon;

    private string m_sItemName;
    UISprite m_goItemQualitySp;
    UITexture m_goItemFlashTexture;
    UISprite m_goItemIconSp;
    UISprite m_goItemTypeIcomSp;

    public void Init(string sItemName, bool bIsNeedShowTips = false, bool bIsColorIcon = true, float fQualityAlpha = 1, float fItemAlpha = 1, int uDepthGears = 1)
    {
        m_goItemQualitySp = _goItemQuality.GetComponent<UISprite>();
        m_goItemFlashTexture = _goItemFlashTexture.GetComponent<UITexture>();
        m_goItemIconSp = _goItemIcon.GetComponent<UISprite>();
        m_goItemTypeIcomSp = _goItemTypeIcon.GetComponent<UISprite>();

        CSBaseItemDepthCfg t_gearsDepth = CSBaseItemDepthCfg.GetData(uDepthGears);
        m_goItemQualitySp.depth = t_gearsDepth.f_uDepth;
        m_goItemFlashTexture.depth = t_gearsDepth.f_uDepth + 1;

        m_goItemIconSp.depth = t_gearsDepth.f_uDepth + 2;
        m_goItemTypeIcomSp.depth = t_gearsDepth.f_uDepth + 3;

        // The frame and badge start hidden and are only shown for config items.
        _goItemQuality.SetActive(false);
        _goItemTypeIcon.SetActive(false);
        m_sItemName = sItemName;
        switch (sItemName)
        {
            // These four names use fixed sprites. The frame and badge stay hidden, and the flash
            // texture and alphas stay as they were.
            case "金钱":
                m_goItemIconSp.spriteName = "金币";
                break;
            case "经验":
                m_goItemIconSp.spriteName = "EXP";
                break;
            case "钻石":
                m_goItemIconSp.spriteName = "钻石";
                break;
            case "VIP":
                m_goItemIconSp.spriteName = "VIP";
                break;
            default:
                if (bIsColorIcon)
                {
                    m_goItemIconSp.spriteName = CSBaseItemCfg.GetData(sItemName).f_sColorIconId;
                }
                else
                {
                    m_goItemIconSp.spriteName = CSBaseItemCfg.GetData(sItemName).f_sGreyIconId;
                }
                m_goItemQualitySp.spriteName = CSBaseItemCfg.GetData(sItemName).f_sQualityImageId;
                _goItemQuality.SetActive(true);
                m_goItemIconSp.alpha = fItemAlpha;
                m_goItemQualitySp.alpha = fQualityAlpha;
                // Only this item name shows the flash texture.
                if (sItemName == "打捞券")
                {
                    m_goItemFlashTexture.gameObject.SetActive(true);
                }
                else
                {
                    m_goItemFlashTexture.gameObject.SetActive(false);
                }
                ShowTypeIcon();
                break;
        }

        if (bIsNeedShowTips)
        {
            // Pressing shows the tips and releasing destroys them, through ShowItemTips.
            UIEventListener.Get(_goItemIcon.gameObject).onPress = ShowItemTips;
        }
        else
        {
            // Without tips, the collider is turned off so the icon takes no touches.
            _goItemIcon.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void ShowTypeIcon()
    {
        // Reads the item type from the config again by the saved name; only fragments and
        // materials get a badge.
        int utype = CSBaseItemCfg.GetData(m_sItemName).f_uItemType;
        switch (utype)
        {
            // Fragments and materials get a badge whose sprite name is built from the item's quality
            // image id.
            case (int)GameLogic.InitData.EBagItemType.e_Fragment:
            case (int)GameLogic.InitData.EBagItemType.e_Material:
                _goItemTypeIcon.SetActive(true);
                m_goItemTypeIcomSp.spriteName = "碎片框_" + CSBaseItemCfg.GetData(m_sItemName).f_sQualityImageId;
                break;
            default:
                break;
        }      
        
    }

    private void ShowItemTips(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            // The tips are placed at the item's world position converted into the UI root's local
            // space.
            Vector3 vCenter = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(transform.position);
            CSItemTips.CreateItemTips(transform.parent, vCenter, m_sItemName);
        }
        else
        {
            CSItemTips.DestroyTips();
        }
    }
}
