/*
 * Manages world-space health bars for battle units. It listens to SCR_Dll2Unity events,
 * subscribing in Start and unsubscribing in OnDestroy. CreateHpBar spawns a slider per entity id
 * into ms_dictHpBar, and later events find the bar by that id. Soldier bars are also kept in
 * m_sliderObj. ShowOrHideSlider picks the damaged ones into m_showObjList, which Update fades in
 * or out each frame. The player and monster totals use two separate bars, keyed by the fixed ids
 * -2 and -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogic.Framework;

public class SCR_HpBarMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the last instance started.
    /// </summary>
    public static SCR_HpBarMgr ms_instance;

    //record sliders and show sliders
    private ArrayList m_sliderObj;
    /// <summary>
    /// Subset of m_sliderObj whose fading Update drives; rebuilt only when bars are shown.
    /// </summary>
    private ArrayList m_showObjList;

    //UIRoot
    private Transform m_transUIRoot;

    //monster and player hp
    public static GameObject ms_goPlayerHP;
    public static GameObject ms_goMonsterHP;
    /// <summary>
    /// Only CreateMonsterHpBar assigns this; SetMonsterHpValue skips while it is unset.
    /// </summary>
    private SCR_MonsterHP m_MonsterHP;
    private SCR_MonsterHP m_PlayerHP;

    //create hpbar
    public static Dictionary<int, SCR_FortHP> ms_dictHpBar = new Dictionary<int, SCR_FortHP>();

    //IsShow hpbar
    private bool m_bIsShow = false;

    //init
    void Start()
    {
        ms_instance = this;

        SCR_Dll2Unity.CreateHpBarEvent += CreateHpBar;
        SCR_Dll2Unity.SufferShowHpBarEvent += SufferShowHpBar;
        SCR_Dll2Unity.SetHpValueEvent += SetHpValue;
        SCR_Dll2Unity.CreateMonsterHpBarEvent += CreateMonsterHpBar;
        SCR_Dll2Unity.SetMonsterHpValueEvent += SetMonsterHpValue;
        SCR_Dll2Unity.DestroyHpBarEvent += DestroyHpBar;
        SCR_Dll2Unity.OnPreLoadLevelEvent += OnPreLoadLevel;
        SCR_Dll2Unity.SetRecoverMPEvent += SetRecoverMP;
        SCR_Dll2Unity.UpdateSliderPosEvent += UpdateSliderPos;
        SCR_Dll2Unity.SetCollectCountEvent += SetCollectCount;
		SCR_Dll2Unity.OnBattleStartEvent += OnBattleStart;

        m_sliderObj = new ArrayList();
        m_showObjList = new ArrayList();
        m_bIsShow = false;
    }

	void OnBattleStart()
	{
	}
	

    public void Reset()
    {
        m_sliderObj.Clear();
        m_showObjList.Clear();
        ms_dictHpBar.Clear();
    }

    /// <summary>
    /// Bars in their spawn display or hit display are skipped; every other listed bar fades toward
    /// the current show state.
    /// </summary>
    void Update()
    {
        if(m_showObjList != null)
        {
            for (int i = 0; i < m_showObjList.Count; i++)
            {
                SCR_FortHP child = ((GameObject)m_showObjList[i]).GetComponent<SCR_FortHP>();
                if(!child.f_bBirthShowBar && !child.f_bIsSufferShowBar)
                {
                    child.Gradually(m_bIsShow);
                }
            }
        }
    }

    public void SetHpBarActive(int uEntityId, bool bIsActive)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].gameObject.SetActive(bIsActive);
        }
    }

    /// <summary>
    /// An id that is already in use is logged and refused, so the existing bar stays. For soldiers,
    /// the config type picks the prefab. Soldier bars start fully transparent in spawn display.
    /// </summary>
    void CreateHpBar(int uEntityId, Vector3 titlePos, bool bIsPlayerFort, bool bIsBerserkBuff, string sHeroName, bool bIsPlayer = false, bool bIsSoldier = false, string sType = "", float fBarScale = 1f)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            Debug.LogError("该uEntityId已被使用：" + uEntityId);
            return;
        }
        GameObject goSlider = null;
        if (m_transUIRoot == null)
        {
            m_transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        }
        if (bIsSoldier)
        {
            bool bIsSystemSoldier = GameLogic.Config.CSSoldierCfg.GetData(sHeroName).f_sSystemSoldierType == "非系统兵种";
            goSlider = bIsSystemSoldier ? GameLogic.Common.CSPrefabMgr.CreateGameObject("HPSoldierSlider") : GameLogic.Common.CSPrefabMgr.CreateGameObject("HeroHpSlider"); 
        }
        else
        {
            goSlider = GameLogic.Common.CSPrefabMgr.CreateGameObject("HPFortSlider");
        }
        goSlider.transform.parent = m_transUIRoot;
        goSlider.transform.localScale = Vector3.one* SCR_FortHP.ms_fScaling;
        SCR_FortHP script;
        if (bIsSoldier)
        {
            m_sliderObj.Add(goSlider);
            SetUpSliderColor(goSlider,bIsPlayer);

            goSlider.GetComponent<UISlider>().alpha = 0;
            script = goSlider.GetComponent<SCR_FortHP>();
            script._goCenterSlider.alpha = 0;
            script.f_bBirthShowBar = true;
            script.f_bIsShowCharacterHp = true;
            script.f_sHeroName = sHeroName;

            // Widths come from fBarScale truncated to int, with the background 8 wider. Example:
            // fBarScale 60.7 gives foregrounds of 60 and a background of 68.
            goSlider.transform.FindChild("Background").GetComponent<UISprite>().width = (int)fBarScale + 8;
            goSlider.transform.FindChild("Foreground").GetComponent<UISprite>().width = (int)fBarScale ;
            goSlider.transform.FindChild("CenterSlider").FindChild("Foreground").GetComponent<UISprite>().width = (int)fBarScale ;
        }
        else
        {
            // Fort bars stay out of m_sliderObj, so show and hide never touch them.
            SetUpSliderColor(goSlider, bIsPlayerFort);
        }
        script = goSlider.GetComponent<SCR_FortHP>();
        script.f_fHpBarScale = fBarScale;
        script.SetFortHpPosInfo(titlePos);

        ms_dictHpBar[uEntityId] = script;
    }

    /// <summary>
    /// Only ids -2 (player) and -1 (monster) create a bar; any other id does nothing. Each bar
    /// starts inactive, and a later call replaces the stored reference.
    /// </summary>
    void CreateMonsterHpBar(int uEntityId, Vector3 Pos, int uHPlevel, bool bIsMonsterLevel = true)
    {
        GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
        if (uEntityId == -2)
        {
            ms_goPlayerHP = GameLogic.Common.CSPrefabMgr.CreateGameObject("PlayerHpSlider");
            m_PlayerHP = ms_goPlayerHP.GetComponent<SCR_MonsterHP>();
            m_PlayerHP.EnemyFortHPBar();
            ms_goPlayerHP.SetActive(false);
        }
        else if (uEntityId == -1)
        {
            ms_goMonsterHP = GameLogic.Common.CSPrefabMgr.CreateGameObject("MonsterHpSlider");
            m_MonsterHP = ms_goMonsterHP.GetComponent<SCR_MonsterHP>();
            m_MonsterHP.EnemyFortHPBar();
            ms_goMonsterHP.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the hit display: the timer is set to zero and the centre and character bars are
    /// forced visible.
    /// </summary>
    void SufferShowHpBar(int uEntityId)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].f_fSufferShowTime = 0;
            ms_dictHpBar[uEntityId].f_bIsSufferShowBar = true;
            ms_dictHpBar[uEntityId].f_bIsShowCenterground = true;
            ms_dictHpBar[uEntityId].f_bIsShowCharacterHp = true;
        }
    }

    void UpdateSliderPos(int uEntityId, Vector3 pos)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].SetFortHpPosInfo(pos);
        }
    }

    void SetHpValue(int uEntityId, float fCurHP, float fMaxHP, bool bIsPlayerFort, bool bIsEnemyFort = false)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].SetHpValue(fCurHP, fMaxHP, bIsPlayerFort, bIsEnemyFort);
        }
    }

    void SetMonsterHpValue(int uEntityId, float fCurLevelHP, float fCurLevelMaxHP, int uCurLevel)
    {
        // Unity's bool test on the component is false once it is destroyed, so such updates are
        // skipped.
        if (m_MonsterHP && uEntityId == -1)
        {
            m_MonsterHP.SetHpValue(false, fCurLevelHP, fCurLevelMaxHP, uCurLevel, true);
        }
        if (m_PlayerHP && uEntityId == -2)
        {
            m_PlayerHP.SetHpValue(true, fCurLevelHP, fCurLevelMaxHP, uCurLevel, true);
        }
    }

    void SetRecoverMP(int uEntityId, int uRecoverMP, bool bIsPlayer, int uPreSecondRecover, bool bIsGuide = false)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].SetRecoverMP(bIsPlayer,uPreSecondRecover,bIsGuide);
        }
    }
	
    void SetCollectCount(int uEntityId, int uCollectCount)
    {
        if (ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].SetCollectCount(uCollectCount);
        }
    }

    /// <summary>
    /// The bar is despawned to the pool before the lists drop it. The dictionary entry is removed
    /// last, because the earlier lines look the bar up by id.
    /// </summary>
    void DestroyHpBar(int uEntityId)
    {
        if(ms_dictHpBar.ContainsKey(uEntityId))
        {
            ms_dictHpBar[uEntityId].DestroyHpBar();
            GameEngine.Pool.CSPoolManager.Despawn(ms_dictHpBar[uEntityId].gameObject);

            m_sliderObj.Remove(ms_dictHpBar[uEntityId].gameObject);
            m_showObjList.Remove(ms_dictHpBar[uEntityId].gameObject);
            ms_dictHpBar.Remove(uEntityId);
        }
    }

    /// <summary>
    /// Clears references only; no slider is despawned here.
    /// </summary>
    void OnPreLoadLevel()
    {
        m_sliderObj.Clear();
        m_showObjList.Clear();
        ms_dictHpBar.Clear();
    }

    /// <summary>
    /// Shows the bars when the battle setting is null, empty or "ON"; any other value leaves the
    /// display unchanged.
    /// </summary>
    public void ShowHPBar()
    {
        switch (GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.f_sHPBarSetState)
        {
            case null:
            case "" :
            case "ON":
                ShowOrHideSlider(true);
                break;
        }
    }

    public void HideHPBar()
    {
        ShowOrHideSlider(false);
    }

    /// <summary>
    /// Hiding only records the state and keeps m_showObjList, so Update fades those bars out.
    /// Showing rebuilds the list from soldier bars that are not in spawn or hit display and are
    /// below full health.
    /// </summary>
    void ShowOrHideSlider(bool bIsShow)
    {
        m_bIsShow = bIsShow;
        if (bIsShow)
        {
            m_showObjList.Clear();
        }
        else
        {
            return;
        }
        for (int i = 0; i < m_sliderObj.Count; i++)
        {
            GameObject go = (GameObject)m_sliderObj[i];
            SCR_FortHP script = go.GetComponent<SCR_FortHP>();
            if (!script.f_bBirthShowBar && !script.f_bIsSufferShowBar)
            {
                script.f_bIsShowCharacterHp = true;
                if(script.f_fCurHp != script.f_fMaxHP && !m_showObjList.Contains(go))
                {
                    m_showObjList.Add(go);
                }
            }
        }
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.CreateHpBarEvent -= CreateHpBar;
        SCR_Dll2Unity.SufferShowHpBarEvent -= SufferShowHpBar;
        SCR_Dll2Unity.SetHpValueEvent -= SetHpValue;
        SCR_Dll2Unity.CreateMonsterHpBarEvent -= CreateMonsterHpBar;
        SCR_Dll2Unity.SetMonsterHpValueEvent -= SetMonsterHpValue;
        SCR_Dll2Unity.DestroyHpBarEvent -= DestroyHpBar;
        SCR_Dll2Unity.OnPreLoadLevelEvent -= OnPreLoadLevel;
        SCR_Dll2Unity.SetRecoverMPEvent -= SetRecoverMP;
        SCR_Dll2Unity.UpdateSliderPosEvent -= UpdateSliderPos;
        SCR_Dll2Unity.SetCollectCountEvent -= SetCollectCount;
		SCR_Dll2Unity.OnBattleStartEvent -= OnBattleStart;
    }

    /// <summary>
    /// 设置不同阵营单位血条颜色
    /// </summary>
    /// <param name="slider">血条引用</param>
    /// <param name="bIsPlayer">是否是我方单位</param>
    void SetUpSliderColor(GameObject slider, bool bIsPlayer)
    {
        // Only direct children named Foreground are recoloured, so the nested CenterSlider
        // foreground keeps its sprite.
        foreach (Transform child in slider.transform)
        {
            UISprite childSprite = child.GetComponent<UISprite>();
            if (child.name == "Foreground")
            {
                if (bIsPlayer) childSprite.spriteName = "怪物进度条_绿色";
                else childSprite.spriteName = "怪物进度条_红色";
            }
        }
    }
}
