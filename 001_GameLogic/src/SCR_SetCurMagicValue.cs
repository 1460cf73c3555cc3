/*
 * Shows the player's magic value and keeps the card buttons and fort managers in step with it, fed
 * by SCR_Dll2Unity events that Awake subscribes and OnDestroy removes. Each player update reads
 * the population from SCR_SetPopulationText, so that instance must already exist. LimitPopulation
 * then recolors the label and swaps the droplet sprite by population tier. DoMagicZoom starts the
 * "MagicZoom" clip, which Update drives by hand on real time until it ends and the guide advances.
 */
using GameLogic.Config;
using GameLogic.Framework;
using UnityEngine;

public class SCR_SetCurMagicValue : MonoBehaviour
{
    public GameObject               _playerMagic;               // 角色魔法baga
    public UILabel                  _playerMagicValueLabel;     // 角色魔法上限标签
    public UILabel                  _enemyMagicValueLabel;      // 敌方魔法上限标签
    public UISprite                 _spriteMagic;               // 水滴图片

    public SCR_ArmsBtnMgr           _scrPlayerArmsMgr;          // 左边召唤牌脚本
    public SCR_ArmsBtnMgr           _scrEnemyArmsMgr;           // 右边召唤牌脚本
    public SCR_SkillBtnMgr          _scrPlayerSkillMgr;         // 左边控制牌脚本

    public SCR_FortIconMgr          _scrFortIconMgr;            // fortIcon脚本
    public SCR_FortLevelTechMgr     _scrFortLevelTechMgr;       // fortLevel脚本

    private Animation               m_aniMagicScale;            // 魔法值缩放动画
    private bool                    m_bMagicScale;              // 是否缩放
    private float                   m_fTimeCount;               // 记录时间
    private float                   m_fStartTime;               // 开始时间
    private float                   m_fClipLength;              // 持续时间

    private int                     m_uCurPop;                  // 当前人口

    private static SCR_SetCurMagicValue ms_instance = null;
    
    private void Awake()
    {
        // Each Awake overwrites the static instance, so the most recently awakened component is
        // the one static callers reach.
        ms_instance = this;
        m_bMagicScale = false;
        SCR_Dll2Unity.SetCurMaigcValueEvent    += SetCurMaigcValue;
        SCR_Dll2Unity.DoMagicZoomEvent         += DoMagicZoom;
    }

    private void Start()
    {
        // The enemy magic label is a debug display, shown only when the debug flag is set or when
        // SetObjAlive turns it on.
        if (!SCR_AddDebugScript.f_bShowObjAndMagicValue)
        {
            this._enemyMagicValueLabel.gameObject.SetActive(false);
        }
    }

    // 魔法值弹跳Tween效果
    public void MagicValueBounce(int uCurMP, int uMaxMP)
    {
        // This repeats the player branch of SetCurMaigcValue, but is reached by a direct call
        // through the static instance instead of an event.
        m_uCurPop = SCR_SetPopulationText.f_instance.f_uCurPoPulation;
        ms_instance._playerMagicValueLabel.text = uCurMP.ToString();
        LimitPopulation();
        ms_instance._scrPlayerArmsMgr.SetButtonMagicState(uCurMP);
        ms_instance._scrPlayerSkillMgr.SetButtonMagicState(uCurMP);

        ms_instance._scrFortIconMgr.f_uCurMP = uCurMP;
        ms_instance._scrFortLevelTechMgr.f_uCurMP = uCurMP;
    }

    // 显示或者关闭Obj数量和ID标记
    public static void SetObjAlive(bool bIsActive)
    {
        if (ms_instance != null)
        {
            ms_instance._enemyMagicValueLabel.gameObject.SetActive(bIsActive);
        }
    }

    // 设置当前魔法值
    // uCurMp = 当前魔法值，uMaxMP = 上限
    private void SetCurMaigcValue(bool bPlayer, int uCurMP, int uMaxMP)
    {
        // The enemy side only updates its label and its own card buttons; tiers and the fort
        // managers are player-only.
        if (bPlayer)
        {
            m_uCurPop = SCR_SetPopulationText.f_instance.f_uCurPoPulation;
            this._playerMagicValueLabel.text = uCurMP.ToString();
            LimitPopulation();
            this._scrPlayerArmsMgr.SetButtonMagicState(uCurMP);
            this._scrPlayerSkillMgr.SetButtonMagicState(uCurMP);

            
            this._scrFortIconMgr.f_uCurMP = uCurMP;
            this._scrFortLevelTechMgr.f_uCurMP = uCurMP;
        }
        else
        {
            this._enemyMagicValueLabel.text = uCurMP.ToString();
            this._scrEnemyArmsMgr.SetButtonMagicState(uCurMP);
        }
    }

    /// <summary>
    /// 限制人口显示数目和卡牌按钮状态
    /// </summary>
    private void LimitPopulation()
    {
        float fHigh = CSBattleValueCfg.GetData("战斗人口高档魔法恢复节点").f_fNum;
        float fMid = CSBattleValueCfg.GetData("战斗人口中档魔法恢复节点").f_fNum;
        float fLow = CSBattleValueCfg.GetData("战斗人口低档魔法恢复节点").f_fNum;

        // Tiers are checked in order against the configured thresholds: up to high is white, up to
        // mid is green, up to low is yellow, and above low is red. With thresholds 20/40/60, a
        // population of 45 is yellow. A negative population matches no tier and keeps the previous
        // look.
        if (m_uCurPop >= 0 && m_uCurPop <= fHigh)
        {
            ms_instance._playerMagicValueLabel.color = Color.white;
            _spriteMagic.spriteName = "小魔法";
        }
        if (m_uCurPop > fHigh && m_uCurPop <= fMid)
        {
            ms_instance._playerMagicValueLabel.color = Color.green;
            _spriteMagic.spriteName = "绿水滴";
        }
        if (m_uCurPop > fMid && m_uCurPop <= fLow)
        {
            ms_instance._playerMagicValueLabel.color = Color.yellow;
            _spriteMagic.spriteName = "黄水滴";
        }

        if (m_uCurPop > fLow)
        {
            ms_instance._playerMagicValueLabel.color = Color.red;
            _spriteMagic.spriteName = "红水滴";
        }
    }

    //新手led
    public void GuideLevelShowMagic()
    {
        _playerMagic.SetActive(true);
    }

    public void DoMagicZoom()
    {
        m_aniMagicScale = _playerMagic.GetComponent<Animation>();
        m_aniMagicScale.Play("MagicZoom");
        m_aniMagicScale["MagicZoom"].enabled = true;
        // The clip length is captured so Update knows when to stop, and the start time is taken
        // from real time.
        m_fClipLength = m_aniMagicScale["MagicZoom"].clip.length;
        m_bMagicScale = true;
        this.m_fStartTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        // realtimeSinceStartup ignores Time.timeScale, and the clip time is set and sampled by
        // hand each frame, so the zoom plays on even when timeScale is 0.
        m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
        if (m_bMagicScale)
        {
            this.m_aniMagicScale["MagicZoom"].time = m_fTimeCount;
            // 采样当前动画
            this.m_aniMagicScale.Sample();
            // Once the elapsed time reaches the clip length, the state and the component are
            // disabled, leaving the last sampled pose, and the guide moves on.
            if (m_fTimeCount >= m_fClipLength)
            {
                m_bMagicScale = false;
                this.m_aniMagicScale["MagicZoom"].enabled = false;
                this.m_aniMagicScale.enabled = false;
                MultiTalk();
            }
        }
    }

    private void MultiTalk()
    {
        I_Unity2Dll.DoNextGuide();
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static events from calling into a destroyed component.
        SCR_Dll2Unity.SetCurMaigcValueEvent -= SetCurMaigcValue;
        SCR_Dll2Unity.DoMagicZoomEvent -= DoMagicZoom;
    }

    public static SCR_SetCurMagicValue f_instance
    {
        get { return ms_instance; }
    }
}
