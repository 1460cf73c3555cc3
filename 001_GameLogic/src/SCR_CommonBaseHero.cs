/*
 * Fills a hero icon made of a quality frame and either a colour or a grey portrait. Init looks up
 * a base depth for the given depth gear and draws the frame at that depth, with both portraits one
 * step above it. It then hides both portraits and shows only the one chosen by bIsColorIcon, with
 * the given sprite.
 */
using GameLogic.Config;
using GameLogic.Engine;
using UnityEngine;

public class SCR_CommonBaseHero : MonoBehaviour {
    public GameObject _goHeroQuality;
    public GameObject _goHeroColorIcon;
    public GameObject _goHeroGreyIcon;

    UISprite m_goHeroQualitySp;
    UISprite m_goHeroColorIconSp;
    UISprite m_goHeroGreyIconSp;

    public void Init(string sQuality, string sIcon,int uDepthGears = 1, bool bIsColorIcon = true)
    {
        m_goHeroQualitySp = _goHeroQuality.GetComponent<UISprite>();
        m_goHeroColorIconSp = _goHeroColorIcon.GetComponent<UISprite>();
        m_goHeroGreyIconSp = _goHeroGreyIcon.GetComponent<UISprite>();

        CSBaseItemDepthCfg t_gearsDepth = CSBaseItemDepthCfg.GetData(uDepthGears);
        m_goHeroQualitySp.depth = t_gearsDepth.f_uDepth;
        m_goHeroGreyIconSp.depth = t_gearsDepth.f_uDepth + 1;
        // Both portraits share a depth because only one is active after Init.
        m_goHeroColorIconSp.depth = t_gearsDepth.f_uDepth + 1;

        m_goHeroQualitySp.spriteName = sQuality;
        _goHeroColorIcon.SetActive(false);
        _goHeroGreyIcon.SetActive(false);

        if (bIsColorIcon)
        {
            m_goHeroColorIconSp.spriteName = sIcon;
            _goHeroColorIcon.SetActive(true);
        }
        else
        {
            m_goHeroGreyIconSp.spriteName = sIcon;
            _goHeroGreyIcon.SetActive(true);
        }
    }
}
