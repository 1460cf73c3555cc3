/*
 * Shows player and enemy population as "current/max" labels fed by SCR_Dll2Unity events. For the
 * player, the population becomes a tier from 1 to 4 that colors the label, is passed to
 * SCR_FortLevelTechMgr, and is exposed through f_fRate. When the tier changes, a guide message is
 * built from the configured thresholds, and a fight prompt is raised only when the tier rises.
 * SCR_SetCurMagicValue reads the current population through f_uCurPoPulation. Debug labels for the
 * object count are toggled through the static SetObjAlive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Building.Fort;
using UnityEngine;

public class SCR_SetPopulationText : MonoBehaviour
{
    /// <summary>
    /// Here the first component to awake keeps the static instance, and later ones do not replace
    /// it.
    /// </summary>
    private static SCR_SetPopulationText        ms_instance;

    public GameObject                           _goPlayerPopulation;                            // 人口数目
    public GameObject                           _goEnemyPopulation;                             // 人口数目
    public GameObject                           _goPopulationCount;                             // 当前战斗人口总数
    public SCR_Battery                          _battery;                                       // 建筑脚本

    public SCR_PopulationMaskMgr                _popMaskManager;                                // 夺旗按钮状态脚本

    private UILabel                             m_PopulationCountLabel;                         // 当前战斗人口总数
    private UILabel                             m_playerPopulationLabel;                        // 人口数目Label

    private UILabel                             m_enemyPopulationLabel;                         // 人口数目Label

    private Animation                           m_aniZoom;                                      // 人口数目动画

    private Color                               m_InitColor;                                    // 标签初始颜色

    private int                                 m_uCurPoPulation;                               // 当前人口
    private float                               m_fRate;                                       // 比率
    /// <summary>
    /// Holds the tier last reported. It starts at 1, so a first update that lands in tier 1 builds
    /// no message.
    /// </summary>
    private float                               m_fGloabRate = 1.0f;                             // 全局比率
    /// <summary>
    /// These static copies let the static SetObjAlive reach the labels. They stay null until Start
    /// runs, and until then SetObjAlive does nothing.
    /// </summary>
    private static GameObject                   m_objCountLabel;                                // obj数量.
    private static GameObject                   m_objPopulationLabel;                           // obj数量.

    private void Awake()
    {
        if (ms_instance == null)
        {
            ms_instance = this;
        }
        SCR_Dll2Unity.SetObjCountEvent += SetObjCount;
        SCR_Dll2Unity.SetPopulationEvent += SetPopulation;
    }

    private void Start()
    {
        if (!SCR_AddDebugScript.f_bShowObjAndMagicValue)
        {
            this._goPopulationCount.SetActive(false);
        }

        m_PopulationCountLabel = this._goPopulationCount.GetComponent<UILabel>();
        m_playerPopulationLabel = this._goPlayerPopulation.GetComponent<UILabel>();
        m_enemyPopulationLabel = this._goEnemyPopulation.GetComponent<UILabel>();
        m_aniZoom = this._goPlayerPopulation.GetComponent<Animation>();
        m_objCountLabel = this._goPopulationCount;
        m_objPopulationLabel = this._goEnemyPopulation;

        m_enemyPopulationLabel.text = "";
        m_playerPopulationLabel.text = "";

        m_InitColor = m_playerPopulationLabel.color;

        // On pvp fields the player label's scale tween runs for 3 s, after which CloseTweenScale
        // disables it and resets the scale to one.
        if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            _goPlayerPopulation.GetComponent<TweenScale>().enabled = true;
            Invoke("CloseTweenScale", 3.0f);
        }
    }

    private void CloseTweenScale()
    { 
        _goPlayerPopulation.GetComponent<TweenScale>().enabled = false;
        _goPlayerPopulation.transform.localScale = Vector3.one;
    }

    // 显示或者关闭Obj数量和ID标记
    public static void SetObjAlive(bool bIsActive)
    {
        if (m_objCountLabel != null && m_objPopulationLabel != null)
        {
            m_objCountLabel.SetActive(bIsActive);
            m_objPopulationLabel.SetActive(bIsActive);
        }
    }

    // 设置建筑方当前的人口值,是否勾上，并给出人口总值，如果勾上则增益后数值为灰色，如果红色则加粗
    public void SetPopulation(bool bIsPlayer,int uPopulation, bool bIsMaxgatherNum, int uMaxPopulation)
    {
        if (bIsPlayer)
        {
            if(_battery.m_bUse)
            {
            	// When the battery is in use, the maximum is wrapped in NGUI color markup so it
            	// renders red. For example, "12/[ff0000]30[-]" shows 12/30 with 30 in red.
            	string strRed = "[ff0000]" + uMaxPopulation + "[-]";
            	m_playerPopulationLabel.text = uPopulation.ToString() + "/" + strRed;
                m_uCurPoPulation = uPopulation;
                LimitPopulation();       
            }
            else
            {
                m_playerPopulationLabel.text = uPopulation.ToString() + "/" + uMaxPopulation;
                m_uCurPoPulation = uPopulation;
                LimitPopulation();
            }
            // The population mask state receives the raw values and the gather flag on every
            // player update.
            _popMaskManager.setPopMaskState(uPopulation, uMaxPopulation, bIsMaxgatherNum);
        }
        else
        {
            m_enemyPopulationLabel.text = uPopulation.ToString() + "/" + uMaxPopulation;
        }

    }

    /// <summary>
    /// 高于中档人口值，人口颜色变成绿色,魔法恢复速度变慢
    /// 高于中档其他提示
    /// </summary>
    private void LimitPopulation()
    {
        // Maps tiers 1–3 to the config keys of their thresholds. It is used both to read a
        // threshold for the message and to name the prompt.
        Dictionary<float, string> dicPopulation = new Dictionary<float, string>();

        float fHigh = CSBattleValueCfg.GetData("战斗人口高档魔法恢复节点").f_fNum;
        float fMid = CSBattleValueCfg.GetData("战斗人口中档魔法恢复节点").f_fNum;
        float fLow = CSBattleValueCfg.GetData("战斗人口低档魔法恢复节点").f_fNum;

        dicPopulation.Add(1.0f, "战斗人口高档魔法恢复节点");
        dicPopulation.Add(2.0f, "战斗人口中档魔法恢复节点");
        dicPopulation.Add(3.0f, "战斗人口低档魔法恢复节点");

        // These are the same tier ranges as the magic display. A population below zero matches
        // none of them and leaves the color and m_fRate unchanged.
        if (m_uCurPoPulation >= 0 && m_uCurPoPulation <= fHigh)
        {
            this.m_playerPopulationLabel.color = Color.white;
            m_fRate = 1.0f;
        }
        if (m_uCurPoPulation > fHigh && m_uCurPoPulation <= fMid)
        {
            this.m_playerPopulationLabel.color = Color.green;
            m_fRate = 2.0f;
        }
        if (m_uCurPoPulation > fMid && m_uCurPoPulation <= fLow)
        {
            this.m_playerPopulationLabel.color = Color.yellow;
            m_fRate = 3.0f;
        }

        if (m_uCurPoPulation > fLow)
        {
            this.m_playerPopulationLabel.color = Color.red;
            m_fRate = 4.0f;
        }

        // The fort tech manager receives the tier on every call, not only when it changes.
        if (SCR_FortLevelTechMgr.ms_instance != null)
        {
            SCR_FortLevelTechMgr.ms_instance.limitPopulation(m_fRate);
        }
        if (m_fGloabRate != m_fRate)
        {
            float fSpeed = 0.0f;
            // fRate is the lower of the old and new tiers. A rise reads that tier's threshold, and
            // a fall reads the threshold one tier below the new one, or 0 when falling to tier 1.
            // With thresholds 20/40/60, a rise from 1 to 3 gives 20, and so does a fall from 3 to
            // 2.
            float fRate = Mathf.Min(m_fGloabRate, m_fRate);
            float fTemp = 0.0f;
            if (m_fGloabRate < m_fRate)
            {
                fSpeed = CSFortMp.CurMagicRecover - CSBattleValueCfg.GetData("每阶降低数目").f_fNum;
                fTemp = CSBattleValueCfg.GetData(dicPopulation[fRate]).f_fNum;
            }
            else
            {
                fSpeed = CSFortMp.CurMagicRecover + CSBattleValueCfg.GetData("每阶降低数目").f_fNum;
                if (m_fRate == 1.0f)
                {
                    fTemp = 0.0f;
                }
                else
                {
                    fTemp = CSBattleValueCfg.GetData(dicPopulation[fRate - 1.0f]).f_fNum;
                }
            }
            if (fSpeed < 0.0f)
            {
                fSpeed = 0.0f;
            }

            string strGuide = "";
            if (m_fRate == 1.0f)
            {
                strGuide = "人口高于" + fTemp + ",魔法恢复速度正常";
            }
            else
            {
                strGuide = "人口高于" + fTemp + ",魔法恢复速度降低";
            }
            // The prompt's key is the new tier's config key, with tier 4 clamped to key 3 because
            // the map has no entry 4.
            if (m_fGloabRate < m_fRate)
            {
                SCR_FightPromptMgr.f_instance.CreateFightPrompt(true, dicPopulation[Mathf.Min(m_fRate, 3.0f)], strGuide);
            }
            // Recording the tier means the message is built once per change, not on every update.
            m_fGloabRate = m_fRate;
        }
    }

    /// <summary>
    /// 人口数量不足
    /// </summary>
    private void LessPopulation()
    {
        m_aniZoom.Play("Zoom");
        this.m_playerPopulationLabel.color = Color.red;
    }

    /// <summary>
    /// 人口数量足够
    /// </summary>
    private void EnoughPopulation()
    {
        this.m_playerPopulationLabel.color = m_InitColor;
    }

    /// <summary>
    /// 设置obj数量
    /// </summary>
    private void SetObjCount(int uCount)
    {
        m_PopulationCountLabel.text = "OBJ: " + uCount.ToString();
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static events from reaching a destroyed component.
        SCR_Dll2Unity.SetObjCountEvent -= SetObjCount;
        SCR_Dll2Unity.SetPopulationEvent -= SetPopulation;
    }

    public int f_uCurPoPulation
    {
        get { return m_uCurPoPulation; }
    }

    public float f_fRate
    {
        get { return m_fRate; }
    }

    public static SCR_SetPopulationText f_instance
    {
        get { return ms_instance; }
    }
}
