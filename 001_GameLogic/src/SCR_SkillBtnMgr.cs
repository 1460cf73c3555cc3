/*
 * Builds and runs the skill button panel and serializes casts through a picture-in-picture
 * animation. Start creates one button per owned item, hides them and reads the mask time from
 * config. A button release fills the picture-in-picture names and the interval, then calls
 * IntervalPlayPIP. Update waits out that interval, after which ShowPictureInPicture freezes
 * Time.timeScale and Create shows the lock mask. Update then steps the clip on real time, restores
 * the time scale after m_fTime, and when the clip ends destroys it and calls
 * CSBattleSkillMgr.UseSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic;
using GameLogic.Framework;

public class SCR_SkillBtnMgr : MonoBehaviour
{
    /***********实例**************/
    public static SCR_SkillBtnMgr ms_Instance = null;         //实例化静态类对象
    /************私有成员*************/
    private List<SCR_SkillBtn> m_lstSkillBtn = new List<SCR_SkillBtn>(); //存储所有技能按钮         
    /// <summary>
    /// Pool of button indices for Find; ResetSkillCountList refills it with 1 to Count−1.
    /// </summary>
    private List<int> m_bCount = new List<int>();
    private SCR_SkillBtnCDMgr m_scrSkillCDMgr;          //按钮CD脚本，为了访问每个CD属性
    private TweenPosition m_tweenPosition;              //滑动组件
    private string m_sPIPPrafabName = "";             //画中画预制件名字
    private string m_sPIPAniName = "";                //画中画预制件动画名字
    private string m_sPIPSkillName = "";              //当前显示技能
    private string m_sOldSkillName = "";              //上一个技能名字
    /// <summary>
    /// Parent found by name in Start; each picture-in-picture prefab is attached under it.
    /// </summary>
    private GameObject m_pictureInPicture;              //画中画父节点
    private GameObject m_pictureObj = null;             //画中画子节点
    private UIGrid m_skillMgrGrid;                      //技能按钮组件
    private Animation m_aniPIP = null;                  //动画组件
    /// <summary>
    /// Real seconds since m_fStaticTime, used as the clip time.
    /// </summary>
    private float m_fTimeCount = 0f;                    //动画播放计时
    private float m_fStaticTime = 0.0f;                 //动画开始播放时间点
    private float m_fAniTime = 0.0f;                    //动画预制件时长
    /// <summary>
    /// Scaled-time counter for the wait before a queued picture-in-picture starts; a value above 0
    /// means a press is still waiting.
    /// </summary>
    private float m_fIntervalTimeCount = 0.0f;          //技能播放间隔计时
    private float m_fIntervalTimeStatic = 0.0f;         //间隔时间
    private int m_uCount = 0;
    private bool m_bIsInterval = false;                 //开启技能间隔时间
    private bool m_bIsShowPicture = false;              //是否显示画中画
    /// <summary>
    /// Read from config in Start: the real seconds after which Time.timeScale returns to 1 and the
    /// lock mask hides, even if the clip is still playing.
    /// </summary>
    private float m_fTime = 0.0f;                         //画中画蒙板消失时间
    private SCR_FightPromptMgr m_csFightPromptMgr = null; //战队提示
    private GameObject m_maskObj = null;                  //锁定画面
    /// <summary>
    /// y stays at −75; GetEndPos overwrites x for each button.
    /// </summary>
    private Vector3 m_vecEndPos = new Vector3(-50.0f, -75.0f, 0f);
    private GameObject m_UIRoot;
    private bool m_bIsStart = false;
    /**********公有函数***********/
    public void ShowSkillBtns()
    {
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].gameObject.SetActive(true);
        }
    }

    //半透明
    public void Translucent()
    {
        // Does not call SCR_SkillBtn.Translucent; instead it blocks the cooling bubble and
        // refreshes each mask through InitMaskColor.
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].f_bSkillBtnCanClick = false;
            m_lstSkillBtn[i].InitMaskColor();
        }
    }

    //取消半透明
    public void CancelTranslucent()
    {
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].f_bSkillBtnCanClick = true;
            // HideEndState reactivates these marks at the end of a HideTogether.
            m_lstSkillBtn[i]._goMark.SetActive(false);
        }
    }
    public void Hide()
    {
        HideTogether();
    }

    public void Show()
    {
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].Show();
        }
    }

    public void HideTogether()
    {
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].HideTogether(GetEndPos(i));
        }
    }

    private Vector3 GetEndPos(int uIndex)
    {
        int a = 32;
        // 32 units of x per index, so button 2 ends at (64,−75,0). Vector3 is a struct, so each
        // caller gets its own copy.
        m_vecEndPos.x = a *uIndex;
        return m_vecEndPos;
    }
    //////////
    //私有函数//
    //////////
    private void Awake()
    {
        // SCR_SkillBtnCDMgr must sit on this same object, because AddSkillBtn, run from Start,
        // registers each cooldown script through it.
        SCR_Dll2Unity.InitArmsBtnPanelEvent += new SCR_Dll2Unity.InitArmsBtnPanelDelegate(SetActiveTrue); 
        m_skillMgrGrid = GetComponent<UIGrid>();
        m_tweenPosition = GetComponent<TweenPosition>();
        m_scrSkillCDMgr = GetComponent<SCR_SkillBtnCDMgr>();
        ms_Instance = this;
    }

    private void Start()
    {
        m_pictureInPicture = GameObject.Find("PictureInPicture");
        InitSkillPanel();
        // Invoke with zero delay defers the hide instead of calling it inline. The buttons come
        // back through SetActiveTrue when InitArmsBtnPanelEvent fires, or through ShowSkillBtns.
        Invoke("SetActiveFalse", 0.0f);              //隐藏技能界面
        m_fTime = I_Unity2Dll.RetBattleValueCfgFloatNum("画中画蒙板消失时间");
        m_csFightPromptMgr = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SCR_FightPromptMgr>();
        m_UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
        m_bIsStart = true;
    }
    private void SetSkillGridPos(int uSkillNum)
    {
    }

    /*
     * 初始化魔法面板
     */
    private void InitSkillPanel()
    {
        // Checks four owned-item keys in a fixed order, and each key found adds a button. The
        // index passed only names the object, while the list position follows how many buttons
        // were added. For example, owning only the last two items gives objects named S2… and S3…
        // at list positions 0 and 1.
        Dictionary<string, string> lstSkill = SCR_AccountDataMgr.f_dicUserFinalOwn;//获取玩家拥有的魔法数量
        if (lstSkill.ContainsKey("冲击波"))
        {
            AddSkillBtn("英雄横向冲击波", 0);       
        }

        if (lstSkill.ContainsKey("传回基地"))
        {
            AddSkillBtn("集火", 1);
        } 

        if (lstSkill.ContainsKey("核武器"))
        {
            AddSkillBtn("核武器", 2);               
        }
        if (lstSkill.ContainsKey("奔牛"))           
        {
            AddSkillBtn("英雄纵向冲击波", 3);         
        }
    }

    public void SetActiveFalse()
    {
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].gameObject.SetActive(false);
        }
    }

    public void SetActiveTrue()
    {
        for (int i = 0; i < m_lstSkillBtn.Count; i++)
        {
            m_lstSkillBtn[i].gameObject.SetActive(true);
        }
    }
    //  添加魔法按钮
    /*
     * sSKillName 预制件名字
     * uIndex     当前技能按钮在整个魔法面板面的顺序
     */
    private void AddSkillBtn(string sSKillName, int uIndex)
    {
        // f_sSkillName is set before Init because Init reads config and sprites by it.
        GameObject obj = I_Unity2Dll.CreateGameObject("SkillBtn");       //代码创建预制件
        obj.name = "S" + uIndex + sSKillName;
        obj.transform.parent = gameObject.transform;                     //父节点设置为SkillBtn
        obj.transform.localScale = Vector3.one;
        SCR_SkillBtn scrSkillBtn = obj.GetComponent<SCR_SkillBtn>();     //获取脚本
        scrSkillBtn.f_sSkillName = sSKillName;                           //设置技能名字
        // Registering the cooldown script here and adding the button below keeps both lists in
        // step, so index i in SCR_SkillBtnCDMgr and in SetButtonMagicState refers to the same
        // button.
        m_scrSkillCDMgr.f_SkillBtnCD = obj.GetComponentInChildren<SCR_SkillBtnCD>();//设置按钮的CD状态
        scrSkillBtn.Init();
        // Done after Init, since Init fills f_sNormalProp.
        scrSkillBtn._sptiteProp.spriteName = scrSkillBtn.f_sNormalProp;
        m_lstSkillBtn.Add(scrSkillBtn);                     //存储魔法按钮
    }

    /*
     * 设置魔法按钮方式是否可用
     */
    public void SkillBtnControl(bool IsPlay)
    {
        for (int index = 0; index < m_lstSkillBtn.Count; index++)
        {
            // true activates every button's blocker object; false removes it.
            m_lstSkillBtn[index]._goSkillBtnBeDisabled.SetActive(IsPlay);
        }
    }

    public void FindNextSkillBtn()
    {
        // Assumes at least one button exists; an empty pool returns index 0.
        int index = Find();                                      //随机获取一个魔法按钮脚本所在次序
        m_lstSkillBtn[index]._aniSkill.Play("Bounce");          //播放魔法按钮轮番光
    }

    //寻找新的技能下标
    private int Find()
    {
        if (m_bCount.Count > 0)
        {
            // The integer Random.Range excludes its upper bound. The chosen entry is removed so it
            // is not drawn again until ResetSkillCountList refills the pool.
            int uIndex = Random.Range(0, m_bCount.Count - 2);
            m_uCount = m_bCount[uIndex];               //返回技能下标
            m_bCount.Remove(m_bCount[uIndex]);         //从列表中删除
        }
        else
        {
            m_uCount = 0;
        }
        return m_uCount;
    }

    /*
     * 重置技能列表
     */ 
    public void ResetSkillCountList()
    {
        m_bCount.Clear();          //清空之前列表
        // Index 0 is left out; with four buttons the pool becomes 1, 2, 3.
        for (int index = 1; index < m_lstSkillBtn.Count;index++ )
        {
            m_bCount.Add(index);
        }
    }


    /*
     * 显示画中画
     */  
    public void ShowPictureInPicture()
    {
        // Sets the flag that lets Update step and finish the new clip.
        f_bIsShowPicture = true;                          //播放画中画
        if (m_pictureObj)
        {
            Destroy(m_pictureObj);                            //销毁原来画中画的实例
            m_pictureObj = null;
            m_fTimeCount = 0.0f;
            m_aniPIP = null;
            // A picture-in-picture still on screen is cut short and its skill is used at once, so
            // the replaced press still takes effect.
            if (m_sOldSkillName != "" && m_bIsShowPicture)     //如果上一个技能存在且正在播放画中画
            {
                CSBattleSkillMgr.f_instance.UseSkill(m_sOldSkillName);         //播放前一个技能
            }
        }

        m_pictureObj = I_Unity2Dll.CreateGameObject(m_sPIPPrafabName);        //根据名字生成预制件
        // The position is read before reparenting and reapplied as local afterwards, so the prefab
        // keeps its own offset under the new parent rather than its world position.
        float x = m_pictureObj.transform.localPosition.x;
        float y = m_pictureObj.transform.localPosition.y;
        float z = m_pictureObj.transform.localPosition.z;
        m_pictureObj.transform.parent = m_pictureInPicture.transform;         //设置父节点
        m_pictureObj.transform.localPosition = new Vector3(x, y, z);                      //设置位置
        m_pictureObj.transform.localScale = new Vector3(1, 1, 1);              //设置大小
        m_pictureObj.name = "picture";
        // Anchors the sprite to the parent with fixed offsets so that prefabs of differing sizes
        // fill the same area.
        m_pictureObj.GetComponent<UISprite>().SetAnchor(m_pictureInPicture, -1, -6, 0, 4);    //解决画中画预制件大小不一致BUG
        m_pictureObj.GetComponent<UISprite>().updateAnchors = UIRect.AnchorUpdate.OnEnable;

        //设置刀光层级 开启NGUI 在监听的层级
        foreach (Transform level1 in m_pictureObj.transform)      //获取第一层子节点
        {
            if (level1.name == "boat")                                     //如果第一层到达刀光预制件
            {
                foreach (Transform level2 in level1)                          //在所在第一层继续遍历
                {
                    if (level2.name == "Particle1" || level2.name == "Particle2" || level2.name == "Particle3")  //如果在发现刀光效果预制件
                    {
                        level2.gameObject.layer = (int)LayerDef.eLayer_RemoveFightUIShowEffect;   //将其层级设置到 NGUI 所在摄像机的剔除层
                    }
                }
            }
        }//层级设置结束

        m_aniPIP = m_pictureObj.GetComponent<Animation>();          //获取当前魔法动画
        // The clip named by f_sPIPAniName must exist on the prefab's Animation.
        m_fAniTime = m_aniPIP[m_sPIPAniName].length;                      //获取当前魔法的长度
        // Real time is used because the next line stops scaled time.
        m_fStaticTime = Time.realtimeSinceStartup;                //获取当前时间点
        Time.timeScale = 0.0f;                                                  //游戏全局时间设置为0
        // Sample shows the first frame immediately, since the Animation will not advance on its
        // own at time scale 0.
        m_aniPIP.Sample();
    }

    /*
     * 画中画播放 CD，图片消失 重置
     */
    private void Update()
    {
 
        if (m_bIsShowPicture)
        {
            // Example: a 2-second clip with an m_fTime of 1 second restores the time scale and
            // hides the mask after 1 real second, then destroys the clip and uses the skill after
            // 2.
            m_fTimeCount = Time.realtimeSinceStartup - m_fStaticTime;  //获取当前动画播放时间
            if (m_aniPIP)
            {
                //动画播放 
                m_aniPIP[m_sPIPAniName].time = m_fTimeCount;
                m_aniPIP.Sample();
                if (m_fTimeCount > m_fAniTime)                       //动画播放完毕，清理掉画中画
                {
                    m_bIsShowPicture = false;                        //关闭画中画
                    Time.timeScale = 1;
                    HideMask();
                    m_fTimeCount = 0.0f;
                    Destroy(m_pictureObj);                              //清理掉上一次飞舞画中画
                    m_pictureObj = null;
                    // The skill takes effect only when the clip finishes.
                    CSBattleSkillMgr.f_instance.UseSkill(m_sPIPSkillName); //使用技能 
                }
                if(m_fTimeCount > m_fTime)                           //画中画蒙板消失
                {
                    Time.timeScale = 1;
                    HideMask();
                }
            }
        }
        if (m_bIsInterval)                                          //询问是否开启技能按钮延迟机制
        {
            // Counts in scaled time, so the wait does not advance while Time.timeScale is 0.
            m_fIntervalTimeCount += Time.deltaTime;                //开始计时
            if (m_fIntervalTimeCount > m_fIntervalTimeStatic)      //如果超过基本播放时间
            {
                ShowPictureInPicture();                            //不开启技能按钮延迟机制播放
                Create();                                          //创建锁屏蒙板
                m_bIsInterval = false;                             //关闭技能按钮延迟机制
                m_fIntervalTimeCount = 0.0f;                       //重置计时器
            }
        }
    }
    /*
     * 实现魔法按钮延迟机制
     */
    public void IntervalPlayPIP()
    {
        // Example with an interval of 0.5 seconds: a second press 0.2 seconds after the first uses
        // the first skill at once and restarts the wait, so only the second press gets a
        // picture-in-picture.
        if (m_fIntervalTimeCount > 0.0f && m_fIntervalTimeCount < m_fIntervalTimeStatic)  //如果技能释放时间小于间隔时间
        {
            CSBattleSkillMgr.f_instance.UseSkill(m_sOldSkillName);           //立即播放上一个技能
            m_fIntervalTimeCount = 0.0f;                                //重置计时器
        }
        m_bIsInterval = true;                                           //询问是否开启技能按钮延迟机制
    }

    private void Create()
    {
        // The mask is created under UIRoot on first use and only reactivated after that.
        if (m_maskObj == null)
        {
            m_maskObj = I_Unity2Dll.CreateGameObject("Mask");
            m_maskObj.transform.parent = m_UIRoot.transform;
            m_maskObj.name = "Mask";
            m_maskObj.transform.localPosition = Vector3.zero;        //控制魔法状态栏
            m_maskObj.transform.localScale = Vector3.one;
        }
        m_maskObj.SetActive(true);
    }

    private void HideMask()
    {
        if (m_maskObj != null)
        {
            m_maskObj.SetActive(false);
        }
    }

    //根据总魔法值来设置按钮状态
    public void SetButtonMagicState(int uCurMP)
    {
        for (int i = 0; i < m_lstSkillBtn.Count; ++i)
        {
            // A button is enabled only when the skill count check passes and its cooldown is not
            // showing. Unlike SetNormalState and SetDisabledState, this leaves the base sprite
            // unchanged.
            if (CSBattleSkillMgr.f_instance.CheckSkillCount(m_lstSkillBtn[i].f_sSkillName) && !(m_scrSkillCDMgr.f_lstSkillBtnCD[i].f_bCDIsShow)) //如果技能大于0
            {
                m_lstSkillBtn[i].f_spriteMask.color = Color.white;
				m_lstSkillBtn[i].f_spriteMask.spriteName = m_lstSkillBtn[i].f_sNormalSprite;
                m_lstSkillBtn[i]._spriteSkill.spriteName = m_lstSkillBtn[i].f_sNormalSprite;    
                m_lstSkillBtn[i].f_bIsEnabled = true;
            }
            else
            {
                m_lstSkillBtn[i].f_spriteMask.color = Color.gray;
				m_lstSkillBtn[i].f_spriteMask.spriteName = m_lstSkillBtn[i].f_sDisabledSprite;
                m_lstSkillBtn[i]._spriteSkill.spriteName = m_lstSkillBtn[i].f_sDisabledSprite;
                m_lstSkillBtn[i].f_bIsEnabled = false;
            }
        }
    }
    /**********公有函数***********/
    //获取m_SkillMgrTweenPos属性
    public TweenPosition f_SkillMgrTweenPos
    {
        get { return m_tweenPosition;  }
    }

    /*
     * 获取技能按钮列表
     */ 
    public List<SCR_SkillBtn> f_lstSkillBtn
    {
        // SCR_SkillBtnCDMgr holds this same list, so it must not be replaced.
        get { return m_lstSkillBtn; }
    }

    /*
     * 获取画中画物体
     */ 
    public GameObject f_pictureObj
    {
        get { return m_pictureObj; }
        set { m_pictureObj = value; }
    }

    /*
     * 设置和获取是否播放画中画
     */ 
    public bool f_bIsShowPicture
    {
        get { return m_bIsShowPicture; }
        set { m_bIsShowPicture = value; }
    }

    /*
     * 预制件名字
     */
    public string f_sPIPPrafabName
    {
        set { m_sPIPPrafabName = value; }
    }

    /*
     * 预制件动画名字
     */
    public string f_sPIPAniName
    {
        set { m_sPIPAniName = value; }
    }

    /*
     * 加锁定技能名字
     */ 
    public string f_sPIPSkillName
    {
        get { return m_sPIPSkillName; }
        set { m_sPIPSkillName = value; }
    }

    /*
     * 上一个被放开技能
     */
    public string f_sOldSkillName
    {
        get { return m_sOldSkillName; }
        set { m_sOldSkillName = value; }
    }

    /*
     * 设置&访问动画间隔时间
     */ 
    public float f_fIntervalTimeStatic
    {
        get { return m_fIntervalTimeStatic; }
        set { m_fIntervalTimeStatic = value; }
    }

    public bool f_bIsStart
    {
        // True once Start has built the panel.
        get { return m_bIsStart; }
    }


    void OnDestroy()
    {
        // Removing a new delegate for the same method and target detaches the one added in Awake.
        SCR_Dll2Unity.InitArmsBtnPanelEvent -= new SCR_Dll2Unity.InitArmsBtnPanelDelegate(SetActiveTrue); 
    }
}
