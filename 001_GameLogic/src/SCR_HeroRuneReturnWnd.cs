/*
 * Plays the return animation for one hero's equipped runes. SetHeroMainRuneData copies each
 * equipped rune's icon from the hero main panel into up to four slots and hides the slots that are
 * not in the usable state; on its first call it also records each slot's resting position.
 * Pressing return makes Update slide the slots down and to the left. After one second, each
 * equipped rune that has an item config is unloaded through the server call and its hero panel
 * slot is emptied. After two seconds the window hides, the hero model is shown again and the slots
 * snap back to their recorded positions.
 */
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using GameLogic.Rpc;
using System.Collections.Generic;
using UnityEngine;

public class SCR_HeroRuneReturnWnd : MonoBehaviour {
    /// <summary>
    /// 静态实例化
    /// </summary>
    private static SCR_HeroRuneReturnWnd ms_instance;
    /// <summary>
    /// 返回的按钮
    /// </summary>
    public GameObject _goReturnBtn = null;
    /// <summary>
    /// 武将装备的符石
    /// </summary>
    public GameObject[] _arrgoRune = null;
    /// <summary>
    /// 各个背景
    /// </summary>
    public GameObject _goBackGround = null;
    public GameObject _goRuneReturn = null;
    public GameObject _goBackPack = null;
    /// <summary>
    /// 所有符石
    /// </summary>
    private UISprite[] m_arrspriteRune = null;
    /// <summary>
    /// 最大值
    /// </summary>
    private int m_uMaxCount = 4;
    /// <summary>
    /// 控制回退符石
    /// </summary>
    private int m_uCount = 0;
    /// <summary>
    /// 回退符石的坐标记录
    /// </summary>
    private Dictionary<int, Vector3> DicRuneReturnPos = new Dictionary<int, Vector3>();
    /// <summary>
    /// 作为武将名
    /// </summary>
    private string m_sHeroName = "";
    /// <summary>
    /// 作为控制移动的Bool
    /// </summary>
    private bool m_bIsPlay = false;
    /// <summary>
    /// 移动的坐标
    /// </summary>
    private Vector3[] arrvPos = new Vector3[4];
    /// <summary>
    /// 控制动画
    /// </summary>
    private bool m_bIsPlayAge = false;
    /// <summary>
    /// 装备数
    /// </summary>
    private Dictionary<int, string> dicRuneName = new Dictionary<int, string>();
    /// <summary>
    /// 解锁
    /// </summary>
    private Dictionary<int, int> dicRuneStage = new Dictionary<int, int>();

    private void Awake() {
        ms_instance = this;
        gameObject.SetActive(true);
        _goBackGround.SetActive(true);
        _goReturnBtn.SetActive(true);
        _goRuneReturn.SetActive(true);
        _goBackPack.SetActive(true);
        for (int i = 0; i < _arrgoRune.Length; i++) {
            _arrgoRune[i].SetActive(true);//装备界面默认激活
        }
        m_arrspriteRune = new UISprite[m_uMaxCount];
    }
    void Start() {
        UIEventListener.Get(_goReturnBtn).onClick = Exit;
    }

    /// <summary>
    /// 获得武将的所有装备符石
    /// </summary>
    public void SetHeroMainRuneData(string sHeroName) {
        m_sHeroName = sHeroName;
        for (int i = 0; i < _arrgoRune.Length; i++) {
            m_arrspriteRune[i] = _arrgoRune[i].GetComponent<UISprite>();
        }
        dicRuneName.Clear();
        CSHeroRuneData CSHeroRuneData = CSHeroRuneData.GetData(this.m_sHeroName);
        if (CSHeroRuneData != null) {
            for (int i = 0; i < 4; i++) {
                string sName = CSHeroRuneData.GetRuneNameByPart(i + 1);
                if (sName != "none") {
                    CSBaseItemCfg BaseItemCfg = CSBaseItemCfg.GetData(sName);
                    if (BaseItemCfg != null) {
                        dicRuneName[i] = BaseItemCfg.f_sColorIconId;
                    }
                }
            }
        }
        dicRuneStage.Clear();
        for (int i = 0; i < 4; i++) {
            // Slot state for part numbers 1-4; only state 2 keeps a slot visible and lets it take
            // an icon.
            int HeroMain = CSHeroMain.RetRuneState(this.m_sHeroName, i + 1);//时候可装载符石
            dicRuneStage.Add(i, HeroMain);
        }
        for (int i = 0; i < dicRuneStage.Count; i++) {
            if (dicRuneStage[i] == 2) {
                _arrgoRune[i].SetActive(true);
                if (!m_bIsPlayAge) {
                    // Positions are recorded in slot order, so key i matches slot i in the copy
                    // loop below.
                    DicRuneReturnPos.Add(this.m_uCount, _arrgoRune[i].transform.localPosition);
                    m_uCount++;
                }
                UISprite spriteRune = SCR_HeroMainMgr.f_instance._arrGoRune[i].GetComponent<UISprite>();
                if (spriteRune != null) {
                    if (dicRuneName.ContainsKey(i)) {
                        // The icon comes from the hero panel's sprite; dicRuneName only decides
                        // whether the slot holds a rune.
                        m_arrspriteRune[i].spriteName = spriteRune.spriteName;
                    }
                }
            }
            else {
                _arrgoRune[i].SetActive(false);
                if (!m_bIsPlayAge) {
                    DicRuneReturnPos.Add(this.m_uCount, _arrgoRune[i].transform.localPosition);
                    m_uCount++;
                }
            }
        }
        for (int i = 0; i < 4; i++) {
            this.arrvPos[i] = DicRuneReturnPos[i];
        }
    }

    /// <summary>
    /// 退出方法
    /// </summary>
    /// <param name="go"></param>
    private void Exit(GameObject go) {
        RuneMove();
        // The unload waits for one second of movement and the hide for two, so the animation plays
        // before the window disappears.
        Invoke("RuneChange", 1f);
        Invoke("Hideother", 2f);
    }

    /// <summary>
    /// 符石移动方法
    /// </summary>
    private void RuneMove() {
        m_bIsPlay = true;
    }

    /// <summary>
    /// 展示界面的符石要放下界面的符石
    /// </summary>
    private void RuneChange() {
        //卸载时尚原始状态
        CSHeroRuneData CSHeroRuneData = CSHeroRuneData.GetData(this.m_sHeroName);
        if (CSHeroRuneData != null) {
            for (int i = 0; i < 4; i++) {
                string sName = CSHeroRuneData.GetRuneNameByPart(i + 1);
                if (sName != "none") {
                    CSBaseItemCfg BaseItemCfg = CSBaseItemCfg.GetData(sName);
                    if (BaseItemCfg != null) {
                        dicRuneName[i] = BaseItemCfg.f_sColorIconId;
                        // Part numbers sent to the server are 1-based, while the panel arrays are
                        // indexed from 0.
                        CSGac2GasShellCall.HeroUnLoadRune(this.m_sHeroName, i + 1);
                        UISprite spriteRune = SCR_HeroMainMgr.f_instance._arrGoRune[i].GetComponent<UISprite>();
                        SCR_HeroMainMgr.f_instance._arrGoRuneAdd[i].SetActive(true);
                        spriteRune.spriteName = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置显示和界面
    /// </summary>
    private void Hideother() {
        gameObject.SetActive(false);
        SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        m_bIsPlay = false;
        m_bIsPlayAge = true;
    }

    private void Update() {
        if (m_bIsPlay) {
            for (int i = 0; i < 4; i++) {
                // A higher slot index moves further per frame: slot 0 shifts 2.5 units left and
                // slot 3 shifts 4.9, while every slot drops 2 units. A slot hides once its x
                // reaches -318.
                arrvPos[i].x -= 2.5f + 0.8f * i;
                arrvPos[i].y -= 2.0f;
                if (arrvPos[i].x <= -318) {
                    _arrgoRune[i].SetActive(false);
                }
                _arrgoRune[i].transform.localPosition = arrvPos[i];
            }
        }


        if (!m_bIsPlay) {
            for (int i = 0; i < 4; i++) {
                // Outside the animation, the slots are pinned to their recorded positions every
                // frame.
                _arrgoRune[i].transform.localPosition = DicRuneReturnPos[i];
            }
        }
    }

    /// <summary>
    /// 静态实例化
    /// </summary>
    public static SCR_HeroRuneReturnWnd f_instance {
        get { return ms_instance; }
    }
}
