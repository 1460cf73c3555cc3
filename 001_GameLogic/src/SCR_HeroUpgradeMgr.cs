/*
 * Holds the label references for a hero upgrade screen: three for the previous values and three
 * for the current ones. f_instance exposes the first instance to wake. Update only checks whether
 * the object is active.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.Framework;

public class SCR_HeroUpgradeMgr : MonoBehaviour
{
	//上一个界面的英雄信息
    public UILabel _lablePre1 = null;
    public UILabel _lablePre2 = null;
    public UILabel _lablePre3 = null;
	
	//这个界面的英雄信息
    public UILabel _lableCur4 = null;
    public UILabel _lableCur5 = null;
    public UILabel _lableCur6 = null;

    private static SCR_HeroUpgradeMgr ms_instance = null;
    public static SCR_HeroUpgradeMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }
		
    private void Awake()
    {
        // Only the first instance to run Awake is kept; later ones don't replace it.
        if (ms_instance == null)
        {
            ms_instance = this;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        bool bIsActive = this.gameObject.activeSelf;
        if (bIsActive == false)
        {
            return;
        }
    }
}
