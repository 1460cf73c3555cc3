/*
 * Drives the bounce-in and bounce-out animations of the main menu buttons. Entry 0 of
 * _lstMenuAniList is the lead animation, which is started directly on open or close. The other
 * entries wait in a pool of their indices, and each call to FineNext or FindNextHide starts one of
 * them in random order until the pool is empty. Enabling the menu resets every button below its
 * place and refills the pool. Clicking any non-lead button snaps all buttons to their resting
 * place.
 */
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.UI.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SCR_MenuList : MonoBehaviour {
    public List<Animation> _lstMenuAniList = new List<Animation>();

    public GameObject _goHeroBtnTips = null; // 武将按钮提示

    private int m_uCount = 0; // 计数

    /// <summary>
	/// 存储可出现的次数
	/// </summary>
    private List<int> m_bCount = new List<int>();

    private static SCR_MenuList ms_instance;
    /// <summary>
    /// Static, so the equip hint state is shared between instances, but Awake resets it to false
    /// for each new menu.
    /// </summary>
    private static bool ms_bCanEquip = false;

    void Awake() {
        ms_instance = this;
        m_uCount = 0;
        ms_bCanEquip = false;
        _goHeroBtnTips.SetActive(false);
    }

    void Start() {
        for (int i = 1; i < _lstMenuAniList.Count; ++i) {
            UIEventListener.Get(_lstMenuAniList[i].gameObject).onClick = DoClosePrepare;
        }
    }
    public void SetCanEquip(bool bCanEquip) {
        ms_bCanEquip = bCanEquip;
        _goHeroBtnTips.SetActive(bCanEquip ? true : false);
    }

    void OnEnable() {
        DoOpenMenuAni();
    }

    // 打开菜单动画
    private void DoOpenMenuAni() {
        DoOpenPrepare();	//预备
        ResetCountList();


        _goHeroBtnTips.SetActive(ms_bCanEquip ? true : false);
        _lstMenuAniList[0]["MenuBounce"].time = 0;
        _lstMenuAniList[0].Play("MenuBounce");

    }

    private void DoOpenPrepare() {
        for (int i = 0; i < _lstMenuAniList.Count; ++i) {
            _lstMenuAniList[i].Stop("MenuBounceHide");
            _lstMenuAniList[i].transform.localScale = Vector3.one;
            // Each open starts every button at full scale, 150 units below zero.
            _lstMenuAniList[i].transform.localPosition = new Vector3(0, -150, 0);
        }
    }
    /// <summary>
	/// 寻找下一个并执行打开动画
	/// </summary>
	public void FineNext() {
        int uBeginIndex = Find();
        // Index 0 means the pool is empty; the lead entry is never replayed from here.
        if (uBeginIndex != 0) {
            _lstMenuAniList[uBeginIndex]["MenuBounce"].time = 0;
            _lstMenuAniList[uBeginIndex].Play("MenuBounce");
        }
    }

    // 关闭菜单动画
    public void DoCloseMenuAni() {
        DoClosePrepare();	//预备
        ResetCountList();

        _lstMenuAniList[0]["MenuBounceHide"].time = 0;
        _lstMenuAniList[0].Play("MenuBounceHide");
    }

    public void DoClosePrepare(GameObject go = null) {
        for (int i = 0; i < _lstMenuAniList.Count; ++i) {
            _lstMenuAniList[i].Stop("MenuBounce");
            _lstMenuAniList[i].transform.localScale = Vector3.one;
            _lstMenuAniList[i].transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
	/// 寻找下一个并执行关闭动画
	/// </summary>
	public void FindNextHide() {
        int uBeginIndex = Find();
        if (uBeginIndex != 0) {
            _lstMenuAniList[uBeginIndex]["MenuBounceHide"].time = 0;
            _lstMenuAniList[uBeginIndex].Play("MenuBounceHide");
        }
    }

    /// <summary>
	/// 随即的寻找机制
	/// </summary>
	private int Find() {
        if (m_bCount.Count > 0) {
            // The chosen index is removed, so each button plays at most once until ResetCountList
            // refills the pool; an empty pool returns 0.
            int pos = UnityEngine.Random.Range(0, m_bCount.Count - 2);
            m_uCount = m_bCount[pos];
            m_bCount.Remove(m_bCount[pos]);
        } else {
            m_uCount = 0;
        }
        return m_uCount;
    }

    private void ResetCountList() {
        m_bCount.Clear();
        // Index 0 is left out because the lead animation is started directly.
        for (int i = 1; i < _lstMenuAniList.Count; ++i) {
            m_bCount.Add(i);
        }
    }

    public static SCR_MenuList f_instance {
        get { return ms_instance; }
    }

}
