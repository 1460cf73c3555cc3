/*
 * Drives one NGUI UISlider HP bar. It is attached under a parent, fills from empty in 0.01 steps
 * on a repeating invoke, and then shows the level and HP pushed in through SetHpValue. For
 * non-player bars, the battle-start object's DoEnd is called either immediately or, on
 * "threeMinutes" fields, half a second after the fill completes and the duration timer is created.
 */
using System;
using GameLogic;
using GameLogic.Framework;
using UnityEngine;

public class SCR_MonsterHP : MonoBehaviour
{
    private int                             m_uCurLevel = -1;             // 怪物的m_uCurLevel

    public UILabel _labelText;     // 怪物的HP文本  作为临时ID文本
    public UISprite _foreground;   // 第1/2个等级
    public UISprite _background;   // 第2/3个等级
    public UILabel _HPLabel;       // 怪物等级

    private UISlider               m_HpUISlider;     // 怪物血条
    private float                  m_fWidth;         // slider 的宽度
    private float                  m_fHeight;        // slider 的高度
    private float                  m_fBloodTime;     // 血条涨满的时间
    private bool                   m_bIsPlayer;      // 是否是玩家

    private void Awake()
    {

        m_HpUISlider = this.gameObject.GetComponent<UISlider>();
        m_fWidth     = m_HpUISlider.foregroundWidget.width;
        m_fHeight    = m_HpUISlider.foregroundWidget.height;
        // DoBlood adds 0.01 per call, so about 100 calls fill the bar. Scaling by 0.01 therefore
        // makes the config value the total fill time: a value of 2 gives a 0.02 s interval and
        // roughly 2 s to fill.
        m_fBloodTime = I_Unity2Dll.RetBattleValueCfgFloatNum("战场开场血条涨满时间") * 0.01f;

        if (GameLogic.Scene.BattleScene.CSBattleMgr.ms_bShowEnemyInfo)
        {
            if (this._labelText != null)
            {
                _labelText.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this._labelText != null)
            {
                _labelText.gameObject.SetActive(false);
            }
        }
    }

    // 设置血量值
    public void SetHpValue(bool bIsPlayer, float fCurLevelHP, float fCurLevelMaxHP, int uCurLevel, 
                           bool bIsMonsterLevel = true)
    {
        // The sprite is refreshed only when the level actually changes.
        if(m_uCurLevel != uCurLevel)
        {
            m_uCurLevel = uCurLevel;
            ChangeSprite();
        }
        this._HPLabel.text = uCurLevel.ToString();

        // The slider shows the current level's HP fraction, so 30 of 120 gives 0.25.
        this.m_HpUISlider.value = fCurLevelHP / fCurLevelMaxHP;

        if (GameLogic.Scene.BattleScene.CSBattleMgr.ms_bShowEnemyInfo && _labelText != null)
        {
            this._labelText.text = fCurLevelHP + "/" + fCurLevelMaxHP;
        }
    }

    // 设置血量条的挂接点 和易位置信息
    public void SetHpSliderPos(Transform transParent, bool bIsPlayer)
    {
        // 设置父物体
        this.transform.parent      = transParent;
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale    = Vector3.one;

        this.m_bIsPlayer = bIsPlayer;

        m_HpUISlider.value = 0;

        // This is a substring test on the field id. Ordinary fields report the start at once,
        // while "threeMinutes" fields defer it to the end of DoBlood.
        if (!GameLogic.Scene.CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
        {
            InvokeDoBlood();
        }

        InvokeRepeating("DoBlood", 0.01f, m_fBloodTime);
    }

    private void DoBlood()
    {
        m_HpUISlider.value += 0.01f;
        // The value is clamped to exactly 1 and the repeat is cancelled, so the fill runs only
        // once per SetHpSliderPos call.
        if (m_HpUISlider.value >= 1.0f)
        {
            m_HpUISlider.value = 1.0f;
            CancelInvoke("DoBlood");
            if (GameLogic.Scene.CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
            {
                SCR_BattleDuration.f_instance.CreateDynamicTime();
                Invoke("InvokeDoBlood", 0.5f);
            }
        }
    }

    private void InvokeDoBlood()
    {
        // Only non-player bars end the battle-start sequence, so the player's own bar never
        // triggers DoEnd.
        if(!m_bIsPlayer)
        {
            SCR_Demo2SceneObj.f_instance._scrBattleStartPre.DoEnd();
        }
    }


    // 敌方箭塔
    public void EnemyFortHPBar()
    {
        _HPLabel.gameObject.SetActive(false);
    }

    // 切换等级改变sprite
    private void ChangeSprite()
    {
    }
}
