/*
 * Shows the hero stage-advance panel: the current and next stage portraits, the four equipment
 * slots the advance needs, and an advance button that is live only when the hero has at least four
 * inlaid entries. A caller sets f_sHeroName and f_scrheromainMgr, then calls Init, which fills the
 * panel, activates it and starts a repeating PlayNextEquipAni timer. That timer walks the slots
 * one per 0.1 s, spawning an effect on each inlaid slot and scheduling PlayAni 0.3 s later, which
 * plays that slot's birth animation. Init resets the two counters that track these walks, and
 * closing or advancing cancels both timers.
 */
using UnityEngine;
using GameLogic.Item.Equip;
using GameLogic.Config;
using GameLogic.InitData;
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Common.Icon;

public class SCR_HeroAdvancedWnd : MonoBehaviour {
    public Transform _goCurStageCommonParent; //当前英雄阶级
    public Transform _goNextStageCommonParent; //下一阶段英雄阶级

    /// <summary>
    /// Slot parents indexed 0 to 3; slot index i-1 matches key i in m_EquipInlayMsgData and
    /// needed-item index i in the advance config.
    /// </summary>
    public GameObject[] _equipItemParent; //装备父对象
    public GameObject _goAdvancedBtn; //进阶按钮
    public GameObject _goAdvanceGreyBtn; //进阶按钮置灰
    public GameObject _closeBtn; //关闭按键

    public SCR_HeroAdvanceSucceed _scrHeroAdvanceSucceed;

    private string m_sHeroName; //英雄名
    private string m_sNextColor;
    private string m_sCurColor;

    private SCR_HeroMainMgr m_scrheromainMgr;

    /// <summary>
    /// Slot number (from 1) to inlaid item name for the current hero, or null; PlayAni reaches it
    /// only after PlayNextEquipAni's null check.
    /// </summary>
    private Dictionary<int,string> m_EquipInlayMsgData; //装备信息

    /// <summary>
    /// Next slot index for the effect walk; it runs from 0 up to the slot count and only Init
    /// resets it.
    /// </summary>
    private int m_uFxOrder; //播放特效的次序
    private int m_uAnimationOrder; //播放动画的次序

    private int m_uNextStage; //下一个阶级
    private int m_uCurStage; //当前阶级

    /// <summary>
    /// Item icons keyed by slot index 0-3, created on the first Init and reused by later calls.
    /// </summary>
    private Dictionary<int, GameObject> m_dicCommBaseItemObj; //装备Icon
	
    private GameObject m_curStageCommonHero;

    private GameObject m_NextStageCommonHero;

    void Start()
    {
        // Handlers are wired once here, while Init can run many times.
        UIEventListener.Get(_closeBtn).onClick = ClickCloseWnd;
        UIEventListener.Get(_goAdvancedBtn).onClick = ClickAdvanced;
	    UIEventListener.Get(_goAdvanceGreyBtn).onClick = ClickGreyAdvance;
	}

    private void ClickCloseWnd(GameObject go)
    {
        gameObject.SetActive(false);
        m_scrheromainMgr.ShowOrHideModel(true);
        m_scrheromainMgr.ShowOrHideStageBtn();
        // Stops any queued slot steps from this opening so they do not keep running after the
        // panel is hidden.
        CancelInvoke("PlayAni");
        CancelInvoke("PlayNextEquipAni");
    }

    /// <summary>
    /// 点击进阶
    /// </summary>
    private void ClickAdvanced(GameObject go)
    {
        SCR_GuideMgr.DestroyGuideMark();
        gameObject.SetActive(false);
        // Unlike ClickCloseWnd, this path does not restore the hero model or stage button; it
        // hides the panel, advances, opens the success window and then cancels the slot timers.
        GameLogic.Item.Equip.CSHeroAdvance.HeroAdvance(m_sHeroName);
       _scrHeroAdvanceSucceed.ShowAdvanceSucceedWnd(m_sHeroName);
        CancelInvoke("PlayAni");
        CancelInvoke("PlayNextEquipAni");
    }

    /// <summary>
    /// 材料不足，进阶按钮被置灰
    /// </summary>
    /// <param name="go"></param>
    void ClickGreyAdvance(GameObject go)
    {
        //提示不能进阶
        CSShowWaveLabel.ShowWaveLabel(10012, false);
    }
 
    //初始化
    public void Init()
    {
        // Both walk counters restart at slot 0 for each opening.
        m_uFxOrder = 0;
        m_uAnimationOrder = 0;
        // Requires f_sHeroName to be set first; the next stage is always current + 1, and each
        // stage's out-of-battle quality string is passed as its portrait's colour.
        m_uCurStage = CSHeroData.GetHeroData(m_sHeroName).f_uHeroStage;
        m_uNextStage = m_uCurStage + 1;
        m_sNextColor = CSStageCfg.GetData(m_uNextStage).f_sOutBattleQuality;
        m_sCurColor = CSStageCfg.GetData(m_uCurStage).f_sOutBattleQuality;
        //显示头像

        float fBaseHeroScaleValue = CSBaseScaleValueCfg.GetData("进阶英雄头像缩放").f_fItemScale;
        // Portraits are created once and only re-initialised on later calls.
        if (m_curStageCommonHero == null)
        {
            m_curStageCommonHero = CSCommonBaseHero.f_instance.CreateCommonBaseHero(_goCurStageCommonParent,fBaseHeroScaleValue);
        }
        CSCommonBaseHero.f_instance.InitCommonBaseHero(m_curStageCommonHero, m_sCurColor, CSCardSpriteCfg.GetData(m_sHeroName).f_sSelectSprite, 1, true);
        if (m_NextStageCommonHero == null)
        {
            m_NextStageCommonHero = CSCommonBaseHero.f_instance.CreateCommonBaseHero(_goNextStageCommonParent, fBaseHeroScaleValue);
        }
        CSCommonBaseHero.f_instance.InitCommonBaseHero(m_NextStageCommonHero, m_sNextColor, CSCardSpriteCfg.GetData(m_sHeroName).f_sSelectSprite, 1, true);
        
        m_EquipInlayMsgData = CSInitHeroData.GetHeroEquipInlayMsg(m_sHeroName);
        // Only the entry count is checked here, e.g. 3 entries or a null map show the grey button,
        // whose click only shows a tip.
        bool bCanUpdate = m_EquipInlayMsgData != null && m_EquipInlayMsgData.Count >= 4;
        _goAdvancedBtn.SetActive(bCanUpdate);
        _goAdvanceGreyBtn.SetActive(!bCanUpdate);
        //装备的信息和Icon
        if (m_dicCommBaseItemObj == null)
        {
            m_dicCommBaseItemObj = new Dictionary<int, GameObject>();
        }
        // Slots are numbered 1-4 for the config and the inlay map, 0-3 for the arrays and the icon
        // dictionary.
        for (int i = 1; i <= 4; i++)
        {
            _equipItemParent[i - 1].transform.localScale = Vector3.zero;
            //所需要装备的名字
            int heroStage = CSHeroData.GetHeroData(m_sHeroName).f_uHeroStage;
            // The advance config row is keyed by hero name, an underscore and the current stage,
            // e.g. the name plus "_2" at stage 2.
            string sItemName = CSHeroAdvanceCfg.GetData(m_sHeroName + '_' + heroStage).GetNeedItemName(i);
            float fIconScale = CSBaseScaleValueCfg.GetData("进阶面板").f_fItemScale;         
            Transform equipTransform = _equipItemParent[i - 1].transform;
            if (!m_dicCommBaseItemObj.ContainsKey(i - 1))
            {      
                GameObject goCommonBaseEquipment = CSCommonBaseItem.f_instance.CreateCommonBaseItem(equipTransform, fIconScale);                                               
                m_dicCommBaseItemObj[i - 1] = goCommonBaseEquipment;
            }
            // A slot counts as filled only when the map holds key i and its name equals the needed
            // item; another item under that key is treated as unfilled.
            if (m_EquipInlayMsgData != null && m_EquipInlayMsgData.ContainsKey(i) &&
                sItemName == m_EquipInlayMsgData[i])
            {
                // Filled slots start at zero scale with a full-size icon; the effect and PlayAni
                // walks later run on them.
                _equipItemParent[i - 1].transform.localScale = Vector3.zero;
                //装备已嵌入
                CSCommonBaseItem.f_instance.InitCommonBaseItem(m_dicCommBaseItemObj[i - 1], sItemName, false, true, 1f, 1f, 1);
            }
            else
            {
                // Unfilled slots are visible at once, with the icon at 0.4 scale.
                _equipItemParent[i - 1].transform.localScale = Vector3.one;
                //装备未嵌入 
                CSCommonBaseItem.f_instance.InitCommonBaseItem(m_dicCommBaseItemObj[i - 1], sItemName, false, false, 0.4f, 0.4f, 1);
            }
        }
        gameObject.SetActive(true);
        // First tick after 0.1 s, then every 0.1 s, one slot per tick.
        InvokeRepeating("PlayNextEquipAni",0.1f,0.1f);
        OnGuide();
    }

    void OnGuide()
    {
        // Only this one guide step reacts; any other guide name does nothing.
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "进阶3":
                SCR_GuideMgr.DestroyGuideMark();
                // A background collider blocks input for the panel's TweenScale duration, and the
                // button frame is drawn only after that time.
                float fDuration = GetComponent<TweenScale>().duration;
                SCR_GuideMgr.CreateBgCollider(fDuration);
                Invoke("AdvanceBtnWireFrame", fDuration);             
                break;           
        }
 
    }

    void AdvanceBtnWireFrame()
    {
        UISprite uiSprite = _goAdvancedBtn.GetComponent<UISprite>();
        // The frame is placed in the main-line root's local space and is 10 units wider and taller
        // than the button sprite.
        Vector3 v3Pos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(_goAdvancedBtn.transform.position);
        //进阶按钮向下引导
        CSWireFrame.CreateWireFrame(v3Pos, uiSprite.width + 10, uiSprite.height + 10,
            CSWireFrame.TipPos.Down, "进阶");
    }

    void PlayAni()
    {
            // Each effect tick schedules exactly one call here, so this counter follows m_uFxOrder
            // 0.3 s behind; only the key is checked, e.g. keys {1,3} animate slots 0 and 2.
            if (!m_EquipInlayMsgData.ContainsKey(m_uAnimationOrder + 1))
            {
                m_uAnimationOrder++;
                if (m_uAnimationOrder == _equipItemParent.Length)
                {
                    //所有的都播放完成则停止播放动画
                    CancelInvoke("PlayAni");
                }
                return;
            }
            // A slot without an Animation component still advances the counter.
            Animation transferAni = _equipItemParent[m_uAnimationOrder].GetComponent<Animation>();
            if (transferAni != null)
            {
                transferAni.Play("HeroAdvNeedEquipBirth");                
            }
            m_uAnimationOrder++;
            if (m_uAnimationOrder == _equipItemParent.Length)
            {
                //所有的都播放完成则停止播放动画
                CancelInvoke("PlayAni");
            }
    }

    void PlayNextEquipAni()
    {
        // With no inlay map the tick returns without advancing, so the repeat keeps firing until
        // ClickCloseWnd or ClickAdvanced cancels it.
        if (m_EquipInlayMsgData == null)
        {
            return;
        }
        // The sound plays on every tick, including slots that get no effect.
        CSAudioMgr.PlaySound("小黑板弹出装备时");

        // With no key m_uFxOrder+1 there is no effect, but PlayAni is still scheduled so both
        // counters stay in step.
        if (!m_EquipInlayMsgData.ContainsKey(m_uFxOrder + 1))
        {
            m_uFxOrder++;
            Invoke("PlayAni", 0.3f);
            if (m_uFxOrder == _equipItemParent.Length)
            {
                //所有的都播放完成则停止播放动画
                CancelInvoke("PlayNextEquipAni");
            }
            return;
        }
        // The effect is attached to the slot's parent, not the slot, and destroyed after its
        // Effect child's particle duration.
        GameObject goextraFx = CSPrefabMgr.CreateGameObject("AdvanceSucceedFx");
        goextraFx.transform.parent = _equipItemParent[m_uFxOrder].transform.parent;
        goextraFx.transform.localPosition = Vector3.zero;
        goextraFx.transform.localScale = Vector3.one;
        Invoke("PlayAni", 0.3f);
      
        Destroy(goextraFx, goextraFx.transform.FindChild("Effect").GetComponent<ParticleSystem>().duration);

        m_uFxOrder++;
        // Once the counter equals the slot array length (4 for four slots) the repeat stops;
        // PlayAni ends its own walk the same way.
        if (m_uFxOrder == _equipItemParent.Length)
        {
            //所有的都播放完成则停止播放动画
            CancelInvoke("PlayNextEquipAni");
        }
    }

    void OnDestroy()
    {
        // Only the dictionary reference is dropped here; the icon objects are not destroyed by
        // this method.
        m_dicCommBaseItemObj = null;
    }

    /// <summary>
    /// Must be set before Init, which reads hero data, config rows and inlay data by this name.
    /// </summary>
    public string f_sHeroName
    {
        set { m_sHeroName = value; }
        get { return m_sHeroName; }
    }
    /// <summary>
    /// Must be set before the close button is used, since ClickCloseWnd calls it directly.
    /// </summary>
    public SCR_HeroMainMgr f_scrheromainMgr
    {
        set { m_scrheromainMgr = value; }
        get { return m_scrheromainMgr; }
    }
}
