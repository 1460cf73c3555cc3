/*
 * Shows one base-upgrade level as a clickable UI item whose cost, cooldown and sprite names come
 * from the game-logic bridge. f_uIndex must be set before Init, because Init looks up all of that
 * data by the index and then picks one of three display states. Once Init has run, Update
 * recolours the item each frame and enables or disables its button, using the shared
 * SCR_FortLevelTechMgr's MP and its order check. A click checks order first and then MP. If both
 * pass, it starts a progress bar on the manager, spends MP through the bridge and switches to the
 * upgrading state. While f_bIsGradual is set, Update hands the base sprite to the manager's
 * Gradual until its alpha reaches the target.
 */
using UnityEngine;

public class SCR_FortLevelItem : MonoBehaviour
{
    /// <summary>
    /// Clicking this object runs SetFortUpgrade, and SetSprite toggles its UIButton between enabled
    /// and disabled.
    /// </summary>
    public GameObject _clickLock;
    public GameObject _unlockObj;
    public UILabel _upgradeConsume;
    public UISprite _forLevelSprite;
    public UISprite _CDSprite;
    public GameObject _fortSprite;
    public GameObject _techObj;

    public GameObject _goLittleMagic;
    public GameObject _goFortButtonbase;

    private SCR_FortLevelTechMgr m_csFortLevelTechMgr;
    /// <summary>
    /// Level this item stands for, set through f_uIndex; the manager's IsOrderUpgrade looks up the
    /// item stored under this value minus two.
    /// </summary>
    private int m_uIndex;
    private string m_sNormalSprite;
    private string m_sPressSprite;
    private string m_sUnlockecSprite;
    private int m_uConsumeMP;
    private bool m_bIsUpgrading;
    /// <summary>
    /// Reciprocal of the level's cooldown, so a 20-second cooldown gives 0.05 of progress per
    /// second to the progress bar.
    /// </summary>
    private float m_fUpgradSpeed;
    private float m_fStartTime;
    private SCR_ArmsBtnMgr m_csArmsBtnMgr;

    private float m_fHeight;    //自身高度
    private float m_fWidth;     //自身宽度

    /// <summary>
    /// Keeps Update from touching sprites until Init has cached the config values and components.
    /// </summary>
    private bool m_bIsUpdate = false;

    private UIButton m_lockUIButton;
    private UISprite m_fortUISprite;

    private bool m_bIsGradual;
    private bool m_bShowOrHide;

	// Use this for initialization
    void Start()
    {
        UIEventListener.Get (_clickLock).onClick += SetFortUpgrade;
        m_bIsUpgrading = false;

        // NGUI drawingDimensions is (left, bottom, right, top), so height is top minus bottom;
        // half of it sets where the bubbles appear.
        Vector4 vec4 = _forLevelSprite.drawingDimensions;
        m_fHeight = vec4.w - vec4.y;
        m_fWidth = vec4.z - vec4.x;
	}
	
	// Update is called once per frame
	void Update()
    {
        Studing();

        if (m_bIsUpdate)
        {
            // Items below index 2 are skipped here, since IsOrderUpgrade would look up a negative
            // key for them.
            if (!m_bIsUpgrading && m_uIndex >= 2)
            {
                SetSprite();
            }
        }

        if (m_bIsGradual)
        {
            // Fades toward alpha 1 when showing and alpha 0 when hiding, and clears the flag once
            // that end value is reached.
            if (m_bShowOrHide == true && m_fortUISprite.color.a < 1.0f ||
            m_bShowOrHide == false && m_fortUISprite.color.a > 0.0f)
            {
                m_csFortLevelTechMgr.Gradual(m_bShowOrHide, m_fortUISprite);
            }
            else
            {
                m_bIsGradual = false;
            }
        }
	}

    public void Init()
    {
        if (m_csFortLevelTechMgr == null)
        {
            m_csFortLevelTechMgr = SCR_FortLevelTechMgr.ms_instance;
        }

        // Needs an object tagged ArmsBtnMgr in the scene, or GetComponent is called on null.
        m_csArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>();

        float fCurFortLevel = GameLogic.Framework.I_Unity2Dll.GetFortLevel(true);
        m_fUpgradSpeed = 1.0f / GameLogic.Framework.I_Unity2Dll.GetFortUpgrateCD(m_uIndex);
        m_sNormalSprite = GameLogic.Framework.I_Unity2Dll.GetFortNormalSprite(m_uIndex);
        m_sPressSprite = GameLogic.Framework.I_Unity2Dll.GetFortPressSprite(m_uIndex);
        m_sUnlockecSprite = GameLogic.Framework.I_Unity2Dll.GetFortUnlockedSprite(m_uIndex);
        m_uConsumeMP = GameLogic.Framework.I_Unity2Dll.GetFortUpgrateConsume(m_uIndex);

        m_bIsUpdate = true;

        m_lockUIButton = _clickLock.GetComponent<UIButton>();
        m_fortUISprite = _fortSprite.GetComponent<UISprite>();

        //消除战斗开始逐渐显示基地的效果
        Color color = m_fortUISprite.color;
        color.a = 0.0f;
        m_fortUISprite.color = color;

        // An upgrade in progress takes priority; otherwise levels already reached show the tech
        // object, and higher ones show their cost. With current level 3, index 3 is locked and
        // index 4 is unlocked.
        if (m_bIsUpgrading)
        {
            LockingState();
        }
        else if (m_uIndex <= fCurFortLevel)
        {
            LockedState();
        }
        else if (m_uIndex > fCurFortLevel && !m_bIsUpgrading)
        {
            UnLockedState();
        }
    }

    //升级顺序与魔法值判定
    private void SetSprite()
    {
        // 魔法值足够且按顺序升级
        if (m_csFortLevelTechMgr.f_uCurMP >= m_uConsumeMP && m_csFortLevelTechMgr.IsOrderUpgrade(m_uIndex))
        {
            _forLevelSprite.spriteName = m_sNormalSprite;
            m_lockUIButton.isEnabled = true;
            // Cyan text (13, 240, 255) marks an affordable upgrade and grey marks one that is not.
            _upgradeConsume.color = new Color(13.0f/255.0f, 240.0f/255.0f, 1.0f);
        }
        else
        {
            _upgradeConsume.color = Color.grey;
            _forLevelSprite.spriteName = m_sUnlockecSprite;
            m_lockUIButton.isEnabled = false;
        }
    }

    void SetFortUpgrade(GameObject go)
    {
        // Order is checked before MP, so an out-of-order click always gets the order bubble, even
        // when MP would be enough.
        bool bIsCanUpgrade = m_csFortLevelTechMgr.IsOrderUpgrade(m_uIndex);
        if (!bIsCanUpgrade)
        {
            GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面错误反馈");
            CSBubble.ShowBubble("按顺序升级", _forLevelSprite.transform, m_fHeight / 2, eBubbleType.eBT_FortUpgrade);
            return;
        }


        // Further clicks are ignored while this level is already upgrading.
        if (m_bIsUpgrading == true)
        {
            return;
        }

        if (m_csFortLevelTechMgr.f_uCurMP >= m_uConsumeMP)
        {
            // The bar receives the per-second speed, and MP is then deducted through the bridge
            // rather than through the manager's f_uCurMP.
            m_csFortLevelTechMgr.CreateBarAddToGrid(m_sNormalSprite, m_fUpgradSpeed, "基地升级已完成");
            m_bIsUpgrading = true;
            _upgradeConsume.color = new Color(13.0f / 255.0f, 240.0f / 255.0f, 1.0f);
            m_fStartTime = Time.realtimeSinceStartup;
            GameLogic.Framework.I_Unity2Dll.Unity2DllUseMP(m_uConsumeMP);
            LockingState();
        }
        else
        {
            _upgradeConsume.color = Color.grey;
            GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面错误反馈");
            CSBubble.ShowBubble("魔法值不足", _forLevelSprite.transform, m_fHeight / 2, eBubbleType.eBT_FortUpgrade);
        }
    }

    public void Studing()
    {
    }

    public int f_uIndex
    {
        get { return m_uIndex; }
        set { m_uIndex = value;  }
    }

    //是否正在升级
    public bool f_bIsUpgrading
    {
        // Read by the manager's IsOrderUpgrade, which lets a later level go ahead while the
        // earlier one is still upgrading.
        get { return m_bIsUpgrading; }
    }
    //技能项解锁状态
    private void UnLockedState()
    {
        // Only the unlocked state writes the cost text.
        _upgradeConsume.text = m_uConsumeMP.ToString();
        _unlockObj.SetActive(true);
        _fortSprite.SetActive(true);
        _techObj.SetActive(false);
    }
    //技能项升级状态
    private void LockingState()
    {
        _unlockObj.SetActive(false);
        _fortSprite.SetActive(true);
        _techObj.SetActive(false);
    }
    //技能项锁定状态
    private void LockedState()
    {
        _unlockObj.SetActive(false);
        _fortSprite.SetActive(false);
       _techObj.SetActive(true);
    }

    public bool f_bIsGradual
    {
        set { m_bIsGradual = value; }
        get { return m_bIsGradual; } 
    } 

    public bool f_bShowOrHide
    {
        set { m_bShowOrHide = value; }
        get { return m_bShowOrHide; }
    } 
  
}
