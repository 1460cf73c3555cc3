/*
 * Shows a hero portrait with its level and stars. InitHeroPicture creates the shared hero icon
 * under its parent only on the first call and re-initialises it on every call. It then sets the
 * level label and lights the first uStarLevel star objects.
 */
using GameLogic.Common.Icon;
using UnityEngine;

public class SCR_HeroPicture : MonoBehaviour {
    public UILabel f_goLevelLabel
    {
        get { return _goLevelLabel; }
    }

    public GameObject[] _goStartLevel;
    public UILabel _goLevelLabel;
    public Transform _goCommonBaseHeroParent;

    GameObject m_goCommonHero;

    public void InitHeroPicture(string sImgId, string sHeroQuality, int uLevel, int uStarLevel, float fScale)
    {
        if (m_goCommonHero == null)
        {
            m_goCommonHero = CSCommonBaseHero.f_instance.CreateCommonBaseHero(_goCommonBaseHeroParent, fScale);
        }

        CSCommonBaseHero.f_instance.InitCommonBaseHero(m_goCommonHero, sHeroQuality, sImgId, 2, true);
        _goLevelLabel.text = uLevel.ToString();
        for (int i = 0; i < _goStartLevel.Length; i++)
        {
            // For example, 3 stars with 5 objects shows indices 0 to 2 and hides 3 and 4.
            _goStartLevel[i].SetActive(i < uStarLevel);
        }
    }

    void OnDestroy()
    {
        m_goCommonHero = null;
    }
}
