/*
 * Drives a world-space health bar that turns to face the main camera and sits at a position given
 * by SetFortHpPosInfo. SetHpValue moves the front slider to the new HP ratio. A second, trailing
 * slider then drains toward that ratio in Update once f_bIsShowCenterground is set. Gradually
 * fades the bar in two timed modes, a damage show and a birth show, and the setters for both
 * refuse them when the battle's HP bar setting is "OFF". Population and MP labels are created
 * lazily under a UI text root that every instance shares.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Scene.BattleScene;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_FortHP : MonoBehaviour {
    public UILabel _labelText;
    /// <summary>
    /// Static and shared by every instance; the first Start to find it null fills it from
    /// SCR_Demo2SceneObj.
    /// </summary>
    public static Transform ms_transUIText;
    public UISlider _goCenterSlider;
    /// <summary>
    /// Uniform scale applied to each bar and to the population label; enemy MP labels use twice
    /// this value.
    /// </summary>
    public static float ms_fScaling = 4f;
    /// <summary>
    /// Ratio, in the range 0 to 1, that the trailing slider currently shows; it drains down toward
    /// the front slider's value.
    /// </summary>
    private float m_fPreHpValue = 1f;
    private UISlider m_HpUISlider = null;
    private GameObject m_goMPLabel = null;
    private GameObject m_goMpSprite = null;
    private GameObject m_goPopulationLabel;
    private UILabel m_playerPopulationLabel;
    private Transform m_transLabelParent = null;
    private bool m_bIsFirstCollect = true;
    private float m_fMoveSpeed = 1f;
    private bool m_bIsShowCharacterHp = true;
    private Camera m_cameraMain = null;
    private Transform m_transCamera;
    private Transform m_transFortHP;
    /// <summary>
    /// Static; each instance's Start looks up the object tagged "GUICamera" again and overwrites
    /// this field.
    /// </summary>
    private static Camera m_GuiCamera;
    private Vector3 m_vecFort;
    private Vector3 m_vecHeadPos;
    private float Fomat;
    private float m_fHeight;
    private float m_fCurHp;
    private float m_fMaxHp;
    private bool m_bInit = false;
    private float m_fHpBarScale = 1f;
    private string m_sHeroName = "";
    private const float HPBAR_MAICAMERA_DIS = 12f;
    private GameObject m_playerMagic;
    private bool m_bIsShow;
    private float m_fGraduallyTime;
    private float m_fSpeed;
    private bool m_bBirthShowBar;
    private float m_fBithShowTime;
    private bool m_bIsSufferShowBar;
    private float m_fSufferShowTime;
    private GameObject m_fMainCamera;
    private float m_fDistanceCamera;
    private float m_fCurHpSpeed;
    private bool m_bIsShowCenterground;
    private bool m_bIsPlayPromptAni = false;
    private float m_fShowTime;
    
    void Awake()
    {
        // The enemy info flag decides once, here, whether the numeric label is visible; SetHpValue
        // writes its text only under the same flag.
        m_HpUISlider = GetComponent<UISlider>();
        if (CSBattleMgr.ms_bShowEnemyInfo)
        {
            if (_labelText != null)
            {
                _labelText.gameObject.SetActive(true);
            }
        }
        else if (_labelText != null)
        {
            _labelText.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        m_transFortHP = transform;
        m_cameraMain = Camera.main;
        m_transCamera = Camera.main.transform;
        m_GuiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
        if (ms_transUIText == null)
        {
            ms_transUIText = SCR_Demo2SceneObj.f_instance._goUIText.transform;
        }
        m_transLabelParent = ms_transUIText;
        m_playerMagic = SCR_Demo2SceneObj.f_instance._goPlayerMagic;
        m_fMainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        m_fGraduallyTime = I_Unity2Dll.RetBattleValueCfgFloatNum("血条渐隐渐现时间");
        // Alpha change per second: a fade time of 0.5 s gives 2, so a full fade in or out takes
        // 0.5 s.
        m_fSpeed = 1f / m_fGraduallyTime;
        // This configured drain speed is only a starting value; each SetHpValue call replaces it.
        m_fCurHpSpeed = CSBattleValueCfg.GetData("扣血速度").f_fNum;
    }

    /// <summary>
    /// Runs on the first Update rather than in Start, so it uses whatever position SetFortHpPosInfo
    /// stored before that frame.
    /// </summary>
    private void Init()
    {
        m_bInit = true;
        m_vecHeadPos = new Vector3(m_vecFort.x, m_fHeight, m_vecFort.z);
        m_transFortHP.position = m_vecHeadPos;
        m_transFortHP.rotation = m_transCamera.rotation;
        m_fDistanceCamera = Mathf.Abs(m_fMainCamera.transform.position.y - m_vecHeadPos.y);

        m_transFortHP.localScale = Vector3.one * ms_fScaling;
        
        Fomat = m_cameraMain.orthographic ? m_cameraMain.orthographicSize : m_transCamera.position.y;
    }

    void Update()
    {
        if (!m_bInit)
        {
            Init();
        }

        // Copying the camera rotation every frame keeps the bar facing the view.
        m_transFortHP.rotation = m_transCamera.rotation;

        // Following stops once Gradually has faded the bar out and cleared f_bIsShowCharacterHp.
        if (m_bIsShowCharacterHp)
        {
            m_vecHeadPos = new Vector3(m_vecFort.x, m_fHeight, m_vecFort.z);
            m_transFortHP.position = m_vecHeadPos;
        }
        // The trailing bar works only while visible. After a 0.2 s pause it loses m_fCurHpSpeed of
        // ratio per second until it would pass the front value, then snaps to it and stops. With a
        // speed of 0.5 at 60 fps, each frame removes about 0.0083.
        if (m_bIsShowCenterground && _goCenterSlider.alpha > 0)
        {
            float fPreHpValue = m_fPreHpValue;
            m_fShowTime += Time.deltaTime;
            if (m_fShowTime > 0.2f)
            {
                fPreHpValue -= (m_fCurHpSpeed * Time.deltaTime);
                if (fPreHpValue > m_HpUISlider.value)
                {
                    m_fPreHpValue = fPreHpValue;
                    _goCenterSlider.value = m_fPreHpValue;
                }
                else
                {
                    m_fPreHpValue = m_HpUISlider.value;
                    _goCenterSlider.value = m_fPreHpValue;
                    m_bIsShowCenterground = false;
                }
            }
        }
        // A damage show overrides a birth show: it clears m_bBirthShowBar and returns early, so
        // the birth branch below does not run that frame.
        if (m_bIsSufferShowBar)
        {
            m_bBirthShowBar = false;
            // The 1 s hold counts only while the bar is fully opaque, so fade-in time is not part
            // of it; this timer is reset only through f_fSufferShowTime.
            if (m_HpUISlider.alpha >= 1)
            {
                m_fSufferShowTime += Time.deltaTime;
            }
            if(m_fSufferShowTime >= 1f)
            {
                Gradually(false);
                if(m_HpUISlider.alpha <= 0f)
                {
                    m_bIsSufferShowBar = false;
                }
            }
            else
            {
                Gradually(true);
            }
            return;
        }

        // The birth show works the same way with a 0.5 s hold; m_fBithShowTime is not reset
        // anywhere in this class.
        if (m_bBirthShowBar)
        {
            if (m_HpUISlider.alpha >= 1)
            {
                m_fBithShowTime += Time.deltaTime;
            }
            if (m_fBithShowTime >= 0.5f)
            {
                Gradually(false);
                if (m_HpUISlider.alpha <= 0f)
                {
                    m_bBirthShowBar = false;
                }
            }
            else
            {
                Gradually(true);
            }
        }
    }

    /// <summary>
    /// Only stores the anchor; Init and Update place the bar there, using its y as the bar height.
    /// </summary>
    public void SetFortHpPosInfo(Vector3 fortPos)
    {
        m_vecFort = fortPos;
        m_fHeight = fortPos.y;
    }

    /// <summary>
    /// Moves the front slider to fCurHP / fMaxHP at once and starts the trailing slider from the
    /// old ratio. The drain speed closes the gap over 0.8 s plus the fade time: old 0.8, new 0.5
    /// and fade 0.2 give 0.3 / 1.0 = 0.3 per second. When HP rises the speed is negative, and the
    /// trail snaps to the new value as soon as its 0.2 s pause ends. fMaxHP must be nonzero. The
    /// trail stays stopped until a caller sets f_bIsShowCenterground.
    /// </summary>
    public void SetHpValue(float fCurHP, float fMaxHP, bool bIsPlayer, bool bIsEnemyFort = false)
    {
        m_fCurHp = fCurHP;
        m_fMaxHp = fMaxHP;
        
        if (m_HpUISlider != null)
        {
            m_bIsShowCenterground = false;
            m_fPreHpValue = m_HpUISlider.value;
            _goCenterSlider.value = m_fPreHpValue;
            m_HpUISlider.value = fCurHP / fMaxHP;

            m_fCurHpSpeed = (m_fPreHpValue - (fCurHP / fMaxHP)) / (0.8f + m_fGraduallyTime);
        }
        
        if (CSBattleMgr.ms_bShowEnemyInfo && _labelText != null)
        {
            _labelText.text = fCurHP + "/" + fMaxHP;
        }
    }

    private void ShowCommunication()
    {
        I_Unity2Dll.ShowCommunicationWnd("1_4作弊");
    }

    private void DestroyStar()
    {
        GameObject star = I_Unity2Dll.CreateGameObject("StarCrack");
        star.transform.localPosition = Vector3.zero;
        star.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Creates the population label on the first call, 1.2 units right of and 0.5 below the head
    /// position as it stands then; later calls only rewrite its text.
    /// </summary>
    public void SetCollectCount(int uPopulation)
    {
        if (!m_playerPopulationLabel)
        {
            m_goPopulationLabel = I_Unity2Dll.CreateGameObject("Label");

            Transform trans = m_goPopulationLabel.transform;
            trans.parent = m_transLabelParent;
            trans.position = m_vecHeadPos + Vector3.right * 1.2f + Vector3.down * 0.5f;
            trans.rotation = m_transCamera.rotation;
            trans.localScale = Vector3.one * ms_fScaling;
            m_playerPopulationLabel = m_goPopulationLabel.GetComponent<UILabel>();
            m_playerPopulationLabel.color = Color.magenta;
        }
        m_playerPopulationLabel.text = "农民总数：" + uPopulation;

    }

    /// <summary>
    /// Pauses game time once, on the first call with bIsGuide true; every other call does nothing
    /// here.
    /// </summary>
    public void SetRecoverMP(bool bIsPlayer, int uPreSecondRecover, bool bIsGuide = false)
    {
        if (bIsGuide && m_bIsFirstCollect)
        {
            m_bIsFirstCollect = false;
            I_Unity2Dll.TimePause();
        }
    }

    /// <summary>
    /// Finds or creates the MP recovery label once. For the enemy it makes a new label under the
    /// shared UI root at twice the bar scale; for the player it takes the player magic child named
    /// "RecoverMpSpeed". Each call then writes the per-second rate, so 3 becomes "3/s".
    /// </summary>
    private void ShowRecoverFortMP(bool bIsPlayer, int uPreSecondRecover)
    {
        if (!m_goMpSprite)
        {
            if (!bIsPlayer)
            {
                m_goMpSprite = I_Unity2Dll.CreateGameObject("Label");

                Transform trans = m_goMpSprite.transform;
                trans.parent = m_transLabelParent;
                trans.position = m_vecHeadPos + Vector3.down * 1.5f;
                if (bIsPlayer)
                {
                    trans.position = m_vecHeadPos + Vector3.down * 1.5f + Vector3.left * 5.5f;
                }
                trans.rotation = m_transCamera.rotation;
                trans.localScale = Vector3.one * ms_fScaling * 2f;
            }
            else
            {
                if(m_playerMagic)
                {
                    foreach (Transform trans in m_playerMagic.transform)
                    {
                        if (trans.name == "RecoverMpSpeed")
                        {
                            m_goMpSprite = trans.gameObject;
                        }
                    }
                    Color col;
                    if (m_goMpSprite)
                    {
                        col = m_goMpSprite.GetComponent<UILabel>().color;
                        col.a = 0;
                        m_goMpSprite.GetComponent<UILabel>().color = col;
                    }
                }
            }
            if (m_goMpSprite)
            {
                m_goMpSprite.GetComponent<UILabel>().color = Color.red;
            }
        }
        if (m_goMpSprite)
        {
            m_goMpSprite.GetComponent<UILabel>().text = uPreSecondRecover.ToString() + "/s";
        }
    }

    /// <summary>
    /// Steps the MP label's alpha by m_fMoveSpeed per second in the direction set by the m_bIsShow
    /// field and deactivates the label at alpha 0; m_goMpSprite must already exist.
    /// </summary>
    private void MPLabelMoveAni(bool bIsShow)
    {
        Color col = m_goMpSprite.GetComponent<UILabel>().color;
        if (m_bIsShow)
        {
            m_goMpSprite.SetActive(true);
            if (col.a < 1)
            {
                col.a += m_fMoveSpeed * Time.deltaTime;
            }
        }
        else
        {
            if (col.a > 0)
            {
                col.a -= m_fMoveSpeed * Time.deltaTime;
            }
            else
            {
                m_goMpSprite.SetActive(false);
            }
        }
        m_goMpSprite.GetComponent<UILabel>().color = col;
    }

    private void HideMPLabel()
    {
        m_goMPLabel.SetActive(false);
    }

    /// <summary>
    /// Fades both sliders together by m_fSpeed per second, and enemy info mode keeps them fading in
    /// whatever bIsShow says. A hero whose configured soldier type matches the system type string
    /// and whose ratio is below 0.3 is held fully visible and plays its child Animation once, so
    /// that bar never fades. Reaching alpha 0 clears f_bIsShowCharacterHp, which freezes the bar's
    /// position in Update.
    /// </summary>
    public void Gradually(bool bIsShow)
    {
        if(m_sHeroName != "")
        {
            string sHeroType = CSSoldierCfg.GetData(m_sHeroName).f_sSystemSoldierType;
            if (sHeroType == "系统兵种" && m_HpUISlider.value < 0.3)
            {
                m_HpUISlider.alpha = 1;
                _goCenterSlider.alpha = 1;
                if (!m_bIsPlayPromptAni)
                {
                    Animation aniCur = gameObject.GetComponentInChildren<Animation>();
                    if (aniCur != null)
                    {
                        aniCur.Play();
                    }
                    m_bIsPlayPromptAni = true;
                }
                return;
            }
        }
        if (bIsShow || CSBattleMgr.ms_bShowEnemyInfo)
        {
            if (m_HpUISlider.alpha < 1)
            {
                m_HpUISlider.alpha += m_fSpeed * Time.deltaTime;
                _goCenterSlider.alpha = m_HpUISlider.alpha;
            }
        }
        else
        {
            if (m_HpUISlider.alpha > 0)
            {
                m_HpUISlider.alpha -= m_fSpeed * Time.deltaTime;
                _goCenterSlider.alpha = m_HpUISlider.alpha;
            }
            if (m_HpUISlider.alpha <= 0)
            {
                f_bIsShowCharacterHp = false;
            }
        }
    }


    public static Camera f_GuiCamera
    {
        get
        {
            return m_GuiCamera;
        }
    }

    public float f_fCurHp
    {
        get
        {
            return m_fCurHp;
        }
    }

    public float f_fMaxHP
    {
        get
        {
            return m_fMaxHp;
        }
    }

    public bool f_bBirthShowBar
    {
        get
        {
            return m_bBirthShowBar;
        }
        // The battle manager's HP bar setting is read on each set; "OFF" forces the flag false
        // whatever value is passed.
        set
        {
            string strHPBarSetState = CSBattleMgr.f_instance.f_sHPBarSetState;
            if (strHPBarSetState == "OFF")
            {
                m_bBirthShowBar = false;
                return;
            }
            m_bBirthShowBar = value;
        }
    }

    public bool f_bIsShowCharacterHp
    {
        get
        {
            return m_bIsShowCharacterHp;
        }
        set
        {
            m_bIsShowCharacterHp = value;
        }
    }

    public bool f_bIsSufferShowBar
    {
        get
        {
            return m_bIsSufferShowBar;
        }
        // Same "OFF" rule as f_bBirthShowBar.
        set
        {
            string strHPBarSetState = CSBattleMgr.f_instance.f_sHPBarSetState;
            if (strHPBarSetState == "OFF")
            {
                m_bIsSufferShowBar = false;
                return;
            }
            m_bIsSufferShowBar = value;
        }
    }

    public bool f_bIsShowCenterground
    {
        get
        {
            return m_bIsShowCenterground;
        }
        // Setting true restarts the 0.2 s pause before the trailing slider starts to drain.
        set
        {
            m_bIsShowCenterground = value;
            if (m_bIsShowCenterground)
            {
                m_fShowTime = 0;
            }
        }
    }

    public float f_fSufferShowTime
    {
        get
        {
            return m_fSufferShowTime;
        }
        set
        {
            m_fSufferShowTime = value;
        }
    }

    public float f_fHpBarScale
    {
        get
        {
            return m_fHpBarScale;
        }
        set
        {
            m_fHpBarScale = value;
        }
    }

    public string f_sHeroName
    {
        get
        {
            return m_sHeroName;
        }
        set
        {
            m_sHeroName = value;
        }
    }

    void OnDestroy()
    {
        
    }

    /// <summary>
    /// Destroys the population label if one was created; the bar's own GameObject is not destroyed
    /// here.
    /// </summary>
    public void DestroyHpBar()
    {
        if (m_goMPLabel)
        {

            Destroy(m_goMPLabel);
        }
        if (m_playerPopulationLabel)
        {
            Destroy(m_goPopulationLabel);
        }
        
    }
}
