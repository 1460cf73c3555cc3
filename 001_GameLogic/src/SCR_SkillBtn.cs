/*
 * Drives one battle skill button: its normal or disabled look, its item count, the start of its
 * cooldown and the handoff of a cast to SCR_SkillBtnMgr. Awake caches the child components;
 * SCR_SkillBtnMgr.AddSkillBtn then sets f_sSkillName and calls Init; Start finds the panel manager
 * and fight prompt and hooks the press handler. Releasing an enabled button after the game starts
 * does four things: it starts the cooldown overlay, passes the picture-in-picture names and delay
 * to the panel manager, and subtracts the item cost. SCR_SkillBtnCDMgr watches f_bCDIsShow and
 * calls WarmClick when the cooldown ends, which re-checks the skill count and restarts the
 * repeating warning animation. HideTogether and Update move and shrink the hide object over
 * m_fHideTime, and Show puts it back.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic;
using GameLogic.Scene.BattleScene;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Framework;

public class SCR_SkillBtn : MonoBehaviour
{
    /************公有属性*************/
    public GameObject _goSkillCD = null;           //CD物体
    public GameObject _goMark = null;              //蒙板物体
    public GameObject _goMarkChild = null;         //警告物体
    public GameObject _goHide = null;              //隐藏物体
    public GameObject _goSkillBtnBeDisabled = null;//战斗开始前按钮不可点击
    public UISprite _spriteSkillBattonBase = null; //圆盘底
    /// <summary>
    /// Prop icon; SCR_SkillBtnMgr.AddSkillBtn sets it to f_sNormalProp after Init.
    /// </summary>
    public UISprite _sptiteProp = null; 
    public UISprite _spriteSkill = null;           //图标
    public Animation _aniSkill = null;             //按钮UI动画
    public UILabel _consumeMP = null;              //消耗魔法值
    /************私有字段*************/
    private string m_sSkillName;            //技能名字
    private string m_sNormalSprite;         //Btn图片正常显示状态名字
    private string m_sDisabledSprite;       //Btn图片禁用状态名字
    private string m_sNormalProp;           //Prop图片正常显示状态名字
    private string m_sDisabledProp;         //Prop图片禁用状态名字
    private string m_sNormalBattonBase = "魔法底盘01"; //Btn底盘图片正常显示状态名字
    private string m_sDisabledBattonBase = "魔法底盘01灰"; //Btn底盘图片禁用状态名字
    private int m_uPropNum;                 //道具数量
    /// <summary>
    /// Items spent per cast. Init replaces the default 1 with the config's f_uConsumeCount, and
    /// DoPressEvent subtracts it from m_uPropNum.
    /// </summary>
    private int m_uNeedItemCount = 1;
    /// <summary>
    /// Only stored here. SCR_SkillBtnCD.OnClick reads it through f_bSkillBtnCanClick, and
    /// SCR_SkillBtnMgr sets it in Translucent and CancelTranslucent.
    /// </summary>
    private bool m_bCanClick;               //是否可以被点击
    private SCR_SkillBtnMgr m_csSkillBtnMgr;
    private SCR_FightPromptMgr m_csFightPromptMgr;
    private SCR_SkillBtnCD m_scrSkillCD;
    private UISprite m_spriteCD;
    private UISprite m_spriteMask;
    /// <summary>
    /// Icon size taken from drawingDimensions in Awake; half the height is the bubble offset for
    /// the not-enough-items message.
    /// </summary>
    private float m_fHeight;
    private float m_fWidth;
    /// <summary>
    /// Seconds that the HideTogether move and shrink take.
    /// </summary>
    private float m_fHideTime = 0.3f;    
    private bool m_bHideTogether = false;
    private float m_fHideTimeCount = 0.0f;
    /// <summary>
    /// Gate for casting: DoPressEvent casts on release only while this is true, and shows the error
    /// bubble on press while it is false.
    /// </summary>
    private bool m_bIsEnabled = true;
    private Vector3 m_vecEndPos = Vector3.zero;
    /// <summary>
    /// Per-second position and scale changes, computed by HideTogether and applied in Update.
    /// </summary>
    private Vector3 m_vecDetltaPos = Vector3.zero;
    private Vector3 m_vecDeltaScale = Vector3.zero;
    private Animation m_aniMask;
    private Animation m_aniHide;
    private Transform m_transHide;
    /*
     * 可点击提示
     */
    public void WarmClick()
    {
        // Called by SCR_SkillBtnCDMgr.ClearCD when a cooldown ends or when all cooldowns are
        // cleared.
        _aniSkill.Play("CDOver");
        SetEnableMask();
    }

    /************私有函数************/
    private void PlayWarmAnimation()
    {
        _goMarkChild.SetActive(true);
        if (_goMarkChild.activeSelf)
        {
            // Rewinds the clip so each 5-second InvokeRepeating tick plays the warning from its
            // start.
            m_aniMask["SkillBtn"].time = 0.0f;
            m_aniMask.Play("SkillBtn");
        }
    }

    private void CancelWarmAnimation()
    {
        // The stop and the cancel of the repeating invoke run only when the warning object is
        // active; the object is deactivated either way.
        if (_goMarkChild.activeSelf)
        {
            m_aniMask.Stop();
            CancelInvoke("PlayWarmAnimation");
        }
        _goMarkChild.SetActive(false);
    }
    /*
     * 半透明
     */
    public void Translucent()
    {
        // Makes both the icon and the cooldown sprite fully transparent; CancelTranslucent
        // restores alpha 1.
        _spriteSkill.alpha = 0;
        m_spriteCD.alpha = 0;
    }
    /*
     * 取消半透明
     */
    public void CancelTranslucent()
    {
        _spriteSkill.alpha = 1;
        m_spriteCD.alpha = 1;
    }
    public void InitMaskColor()
    {
        // Called from SCR_SkillBtnMgr.Translucent. It picks the look from the cooldown flag only,
        // not from the skill count, and leaves m_bIsEnabled unchanged. During cooldown the warning
        // stays off; otherwise it repeats every 5 seconds, starting at once.
        CancelWarmAnimation();
        if (m_scrSkillCD.f_bCDIsShow)
        {
            m_spriteMask.color = Color.gray;
            m_spriteMask.spriteName = m_sDisabledSprite;                         //设置魔法按钮禁用状态
            _spriteSkillBattonBase.spriteName = m_sDisabledBattonBase;
            CancelWarmAnimation();
        }
        else
        {
            m_spriteMask.color = Color.white;
            m_spriteMask.spriteName = m_sNormalSprite;                            //设置魔法按钮正常状态
            _spriteSkillBattonBase.spriteName = m_sNormalBattonBase;
            InvokeRepeating("PlayWarmAnimation", 0.0f, 5.0f);
        }
    }
    /*
     *  设置蒙板颜色
     */ 
    private void SetEnableMask()
    {
        //魔法可以使用
        if (GameLogic.Scene.BattleScene.CSBattleSkillMgr.f_instance.CheckSkillCount(m_sSkillName))
        {
            // Enabled only when CSBattleSkillMgr reports the skill as still usable. SetNormalState
            // and SetDisabledState also flip m_bIsEnabled, which gates DoPressEvent.
            m_spriteMask.color = Color.white;
            SetNormalState();
        }
        //魔法不可使用
        else
        {
            m_spriteMask.color = Color.gray;
            SetDisabledState();
        }

        // The warning animation is restarted whatever the result, repeating every 5 seconds from
        // now.
        InvokeRepeating("PlayWarmAnimation", 0.0f, 5.0f);
    }
    /*
     * 初始化蒙版状态，主界面调用
     */
    public void Init()
    {
        // f_sSkillName must be set before this call, because every sprite name, the config row and
        // the bag lookup key derive from it. AddSkillBtn runs this right after creating the
        // prefab, before the button's Start.
        m_sNormalSprite = GameLogic.Framework.I_Unity2Dll.GetNormalSprite(m_sSkillName);      //获取普通技能名字
        m_sDisabledSprite = GameLogic.Framework.I_Unity2Dll.GetDisableSprite(m_sSkillName);   //获取灰色的技能名字
        m_sNormalProp = GameLogic.Framework.I_Unity2Dll.GetNormalProp(m_sSkillName);      
        m_sDisabledProp = GameLogic.Framework.I_Unity2Dll.GetDisabledProp(m_sSkillName);  
        m_spriteMask.spriteName = m_sNormalSprite;                                           //初始化按钮状态为正常状态
        _spriteSkill.spriteName = m_sNormalSprite;                                           //初始化技能状态为正常状态 
        CSSkillCfg cfg = CSSkillCfg.GetData(m_sSkillName);
        string skill = cfg.f_sConsumeItem;
        m_uNeedItemCount = cfg.f_uConsumeCount;
        // Looks up the config's f_sConsumeItem in the bag. If the bag is null or lacks that item,
        // m_uPropNum keeps its current value, which is 0 on a fresh button.
        Dictionary<string, CSBagItemData> v_equip = CSBagItemData.GetBagItem((int)eShopType.eShopType_Propertxy);//获取当前使用技能的个数
        if (v_equip != null && v_equip.ContainsKey(skill))
        {
            m_uPropNum = v_equip[skill].f_uItemCount;
        }
        _consumeMP.text = m_uPropNum.ToString();
        // Same check as SetEnableMask, but without starting the warning animation.
        if (GameLogic.Scene.BattleScene.CSBattleSkillMgr.f_instance.CheckSkillCount(m_sSkillName))   //如果技能大于0
        {
            m_spriteMask.color = Color.white;                                                //蒙版背景为白色
            SetNormalState();
        }
        else
        {
            m_spriteMask.color = Color.gray;                                                 //蒙版背景为灰色
            SetDisabledState();
        }
    }

    public void Hide()
    {
        // Plays the BtnHide clip on the hide object; unlike HideTogether, it does not touch
        // m_bHideTogether or the mark.
        m_aniHide.Play("BtnHide");
    }

    public void Show()
    {
        // HideEndState stops any running HideTogether and reactivates the mark. The next two lines
        // then replace its end position and zero scale with the resting position and full size.
        HideEndState();
        m_transHide.localPosition = Vector3.zero;
        m_transHide.localScale = Vector3.one;
    }

    public void HideTogether(Vector3 vecEndPos)
    {        
        // Example: a button at local (96,0,0) with end (64,-75,0) gives an offset of (-32,-75,0).
        // The mark is moved to that full offset; the offset then becomes about (-106.7,-250,0) per
        // second, and scale shrinks by about 3.33 per second, so both reach the target after 0.3
        // seconds.
        m_vecEndPos = vecEndPos;
        m_vecDetltaPos = vecEndPos - transform.localPosition;
        _goMark.transform.localPosition = m_vecDetltaPos;
        m_vecDetltaPos = m_vecDetltaPos / m_fHideTime;
        m_vecDeltaScale = Vector3.one / m_fHideTime;
        m_fHideTimeCount = 0.0f;
        m_bHideTogether = true;
    }
    private void Awake()
    {
        // The four inspector GameObjects must be assigned before Awake, since every later method
        // uses these cached components. drawingDimensions holds left, bottom, right and top, so w
        // minus y is the height and z minus x the width.
        m_spriteCD = _goSkillCD.GetComponent<UISprite>();
        m_scrSkillCD = _goSkillCD.GetComponent<SCR_SkillBtnCD>();
        m_spriteMask = _goMark.GetComponent<UISprite>();
        m_aniHide = _goHide.GetComponent<Animation>();
        m_aniMask = _goMarkChild.GetComponent<Animation>();
        m_transHide = _goHide.transform;
        Vector4 v4 = _spriteSkill.drawingDimensions;
        m_fHeight = v4.w - v4.y;
        m_fWidth = v4.z - v4.x;
    }

    private void Start()
    {
        // The manager and camera are looked up by object name here in Start, after Init has
        // already run, so DoPressEvent depends on Start having happened.
        m_csSkillBtnMgr = GameObject.Find("SkillBtnWnd").GetComponent<SCR_SkillBtnMgr>();
        m_csFightPromptMgr = GameObject.Find("MainCamera").GetComponent<SCR_FightPromptMgr>();
        // NGUI calls onPress with true on press and false on release.
        UIEventListener.Get(gameObject).onPress = DoPressEvent;      //添加按下事件
    }


     //技能CD
    private void StartCD()
    {
        // Setting f_bCDIsShow hands the countdown to SCR_SkillBtnCDMgr.Update. SetDisabledState
        // clears m_bIsEnabled, so further releases do nothing until the cooldown clears.
        _aniSkill.Play("Button");
        _goSkillCD.SetActive(true);
        m_scrSkillCD.f_bCDIsShow = true;
        m_spriteMask.color = Color.gray;
        CancelWarmAnimation();
        SetDisabledState();
        CSBubble.DestoryBubble();
    }

    private void Update()
    {
        if (m_bHideTogether)
        {
            // Time.deltaTime is 0 while ShowPictureInPicture holds Time.timeScale at 0, so the
            // hide pauses along with the game.
            m_fHideTimeCount += Time.deltaTime;
            m_transHide.localPosition += m_vecDetltaPos * Time.deltaTime;
            m_transHide.localScale -= m_vecDeltaScale * Time.deltaTime;
            if (m_fHideTimeCount >= m_fHideTime)
            {
                // The last frame can overshoot; HideEndState snaps to the exact end position and
                // zero scale.
                HideEndState();
            }
        }
    }

    private void HideEndState()
    {
        m_bHideTogether = false;
        m_transHide.localScale = Vector3.zero;
        m_transHide.localPosition = m_vecEndPos;
        // Reactivates the mark object, which SCR_SkillBtnMgr.CancelTranslucent deactivates.
        _goMark.SetActive(true);
    }

    //按下魔法按钮触发的事件 1表示按下 0表示松开
    private void DoPressEvent(GameObject go,bool isPress)
    {
        // Only a release casts. A press on an enabled button and a release on a disabled one do
        // nothing.
        if (I_Unity2Dll.f_bGameStart && !isPress && m_bIsEnabled )      //鼠标弹起播放魔法CD
        {
            I_Unity2Dll.PlaySound("点击界面正确响应"); 
            StartCD();
            // Must run before f_sPIPSkillName is overwritten below. The old name becomes the skill
            // queued by the previous press, or this skill if the old name is null.
            m_csSkillBtnMgr.f_sOldSkillName = m_csSkillBtnMgr.f_sOldSkillName == null ? m_sSkillName : m_csSkillBtnMgr.f_sPIPSkillName;
            m_csSkillBtnMgr.f_bIsShowPicture = false;//防止魔法重叠
            m_csSkillBtnMgr.f_sPIPPrafabName = I_Unity2Dll.GetPIPPrefabName(m_sSkillName);
            m_csSkillBtnMgr.f_sPIPAniName = I_Unity2Dll.GetPIPAniName(m_sSkillName);
            m_csSkillBtnMgr.f_sPIPSkillName = m_sSkillName;
            _spriteSkillBattonBase.spriteName = m_sNormalBattonBase;
            m_csFightPromptMgr.CreateFightPrompt(true, m_sSkillName, "");
            Animation v_Ani = m_csFightPromptMgr.f_Ani;
            // The delay before the picture-in-picture starts is the length of the
            // FightPrompt_Birth clip, or 0.5 seconds when the prompt has no Animation.
            m_csSkillBtnMgr.f_fIntervalTimeStatic = (v_Ani==null ? 0.5f : v_Ani["FightPrompt_Birth"].length)  ;
            m_csSkillBtnMgr.IntervalPlayPIP();                              //防止技能按钮重叠统一调用
            // The displayed count is decremented locally; Init is the only place that reads it
            // from the bag.
            m_uPropNum -= m_uNeedItemCount;
            _consumeMP.text = m_uPropNum.ToString();
            return;
        }
        if(isPress && !m_bIsEnabled)
        {
            I_Unity2Dll.PlaySound("点击界面错误反馈");
            // An offset of half the icon height places the bubble relative to the button.
            CSBubble.ShowBubble("道具不足", gameObject.transform, m_fHeight /2, eBubbleType.eBT_Magic,false,0.0f);
            _spriteSkillBattonBase.spriteName = m_sDisabledBattonBase;
        }
    }
    //播放画中画
    private void PlayPIP()
    {
        m_csSkillBtnMgr.ShowPictureInPicture();
    }


    /*
     * 设置当前状态为正常状态，按钮、技能、蒙版都设置为正常
     */
    private void SetNormalState()
    {
        m_spriteMask.spriteName = m_sNormalSprite;
        _spriteSkill.spriteName = m_sNormalSprite;
        _spriteSkillBattonBase.spriteName = m_sNormalBattonBase;
        m_bIsEnabled = true;
    }


    /*
     * 设置为禁用状态，按钮、技能都设置为禁用状态
     */
    private void SetDisabledState()
    {
        _spriteSkill.spriteName = m_sDisabledSprite;
        m_spriteMask.spriteName = m_sDisabledSprite;
        _spriteSkillBattonBase.spriteName = m_sDisabledBattonBase;
        m_bIsEnabled = false;
    }

    public string f_sSkillName
    {
        get { return m_sSkillName; }
        set { m_sSkillName = value; }
    }

    public string f_sNormalSprite
    {
        get { return m_sNormalSprite; }
        set { m_sNormalSprite = value; }
    }

    public string f_sDisabledSprite
    {
        get { return m_sDisabledSprite; }
        set { m_sDisabledSprite = value; }
    }

    public string f_sNormalProp
    {
        get { return m_sNormalProp; }
        set { m_sNormalProp = value; }
    }

    public string f_sDisabledProp
    {
        get { return m_sDisabledProp; }
        set { m_sDisabledProp = value; }
    }

    /// <summary>
    /// Set by SCR_SkillBtnMgr; SCR_SkillBtnCD.OnClick shows the cooling bubble only while it is
    /// true.
    /// </summary>
    public bool f_bSkillBtnCanClick
    {
        get { return m_bCanClick; }
        set { m_bCanClick = value; }
    }

    public UISprite f_spriteMask
    {
        get { return m_spriteMask; }
    }

    /// <summary>
    /// SCR_SkillBtnMgr.SetButtonMagicState writes this directly along with the sprites, without
    /// going through SetNormalState or SetDisabledState.
    /// </summary>
    public bool f_bIsEnabled
    {
        get { return m_bIsEnabled; }
        set { m_bIsEnabled = value; }
    }

    public string f_sDisabledBattonBase
    {
        get { return m_sDisabledBattonBase; }
    }
}
