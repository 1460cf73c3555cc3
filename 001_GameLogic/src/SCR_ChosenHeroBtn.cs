/*
 * Shows a chosen hero's race icon. When clicked, it asks the SCR_SelectHeroMgr found by tag to
 * remove that hero, named by f_sHeroName, from the army.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_ChosenHeroBtn : MonoBehaviour
{
    private string m_sHeroName;
    public UISprite _spriteRaceIcon;
    private SCR_SelectHeroMgr m_SelectHeroMgr;
    private Dictionary<string, string> m_dictRaceTcon;

    public string f_sHeroName
    {
        get { return m_sHeroName; }
        set { m_sHeroName = value; }
    }

    void Awake()
    {
        m_dictRaceTcon = new Dictionary<string, string> ();
        m_dictRaceTcon ["龙族"] = "tubiao1";
        m_dictRaceTcon ["人族"] = "tubiao2";
        m_dictRaceTcon ["机器人"] = "tubiao3";
        m_dictRaceTcon ["精灵"] = "tubiao4";
    }

    void Start()
    {
        m_SelectHeroMgr = GameObject.FindGameObjectWithTag("SelectHeroMgr").GetComponent<SCR_SelectHeroMgr>();
    }

    /// <summary>
    /// A race name that is not one of the four keys filled in Awake throws KeyNotFoundException.
    /// </summary>
    public void Init(string sRace) {
        _spriteRaceIcon.spriteName = m_dictRaceTcon [sRace];
    }

    void OnClick()
    {
        m_SelectHeroMgr.RemoveFromArms(m_sHeroName);
    }
}
