/*
 * Shows a popup for a newly obtained hero or item, then reveals its star rating one star at a
 * time. SetShowHero places the popup under the UI root and fills the card from soldier and
 * card-sprite config, or from item config. It then hides all stars and starts ShowStar repeating
 * once the card's scale tween has run. The exit button goes through DoClick: while stars are still
 * appearing, a click skips to the final state. Once m_bIsEnable is set, the next click closes the
 * popup and, for salvage results, notifies whichever race, card-window or cage singleton reports
 * its flag.
 */
using UnityEngine;
using GameLogic.Config;

public class SCR_ShowHero : MonoBehaviour {

    //  星级
    public GameObject _StarLevel;
    private TweenScale m_tweenCardScale;

    //  退出
    public GameObject _goExit;

    //  卡牌
    public GameObject _goHeroCard;
    public GameObject _goHeroIcon;
    public GameObject _goItemIcon;
    //  名字
    public UILabel _HeroName;
    //  描述
    public UILabel _goTipLabel;
    //  Mp
    public UILabel _goMpLabel;
    //  数量
    public UILabel _goCountLabel;

    private Animation[] m_animation;

    private int m_uStarNum;
    private int m_uShowStarNum;

    private float m_fTweenTime;

    private bool m_bIsSalvage = false;
    //  是否接受指令
    private bool m_bIsEnable;
    
	void Start ()
    {
        UIEventListener.Get(_goExit).onClick = DoClick;
    }

    //显示打捞英雄
    public void SetShowHero(string sHeroRealName, string sType, int uCount, int uStarLevel, bool IsSalvage = false)
    {
        //  代码设置父节点
        transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        CSSoldierCfg showHero;
        CSCardSpriteCfg showHeroCard;
        string sHeroArms;
        Texture heroArms;
        // Only the exact type "Hero" takes the hero branch; any other value is treated as a
        // CSBaseItemCfg key and shows no MP value.
        if (sType == "Hero")
        {
            _goHeroIcon.SetActive(true);
            _goItemIcon.SetActive(false);
            showHero = CSSoldierCfg.GetData(sHeroRealName);
            showHeroCard = CSCardSpriteCfg.GetData(sHeroRealName);
            // The hero icon texture is loaded from Resources under Textures/ArmsColor, using the
            // card config's death sprite name.
            sHeroArms = "Textures/ArmsColor/" + showHeroCard.f_sDeathSprite;
            heroArms = Resources.Load(sHeroArms, typeof(Texture)) as Texture;
            _goHeroIcon.GetComponent<UITexture>().mainTexture = heroArms;
            _HeroName.text = showHero.f_sDisplayName;
            _goTipLabel.text = showHero.f_sDescribe;
            _goMpLabel.text = showHero.f_uArmsDamageFortMP.ToString();
            _goCountLabel.text = "X" + uCount;
        }
        else
        {
            _goHeroIcon.SetActive(false);
            _goItemIcon.SetActive(true);
            CSBaseItemCfg item;
            item = CSBaseItemCfg.GetData(sHeroRealName);
            _goItemIcon.GetComponent<UISprite>().spriteName = item.f_sColorIconId;
            _HeroName.text = item.f_sDisPlayName;
            _goTipLabel.text = item.f_sItemDes;
            _goMpLabel.text = "";
            _goCountLabel.text = "X" + uCount;
        }

        
        m_bIsSalvage = IsSalvage;

        m_animation = new Animation[5];

        // Star objects are gathered in order from the children of _StarLevel, then all hidden so
        // ShowStar can switch them on one by one.
        for (int i = 0; i < _StarLevel.transform.childCount; i++)
        {
            m_animation[i] = _StarLevel.transform.GetChild(i).GetComponent<Animation>();
        }
        for (int i = 0; i < _StarLevel.transform.childCount; i++)
        {
            _StarLevel.transform.GetChild(i).gameObject.SetActive(false);
        }

        m_uStarNum = uStarLevel;
        m_uShowStarNum = 0;

        // Clicks only skip the animation until the stars finish or a click has skipped them.
        m_bIsEnable = false;

        m_tweenCardScale = _goHeroCard.GetComponent<TweenScale>();
        m_fTweenTime = m_tweenCardScale.duration;

        // The first star appears when the card tween ends, then one every 0.2 s; a 0.5 s tween and
        // 3 stars show stars at 0.5, 0.7 and 0.9 s.
        InvokeRepeating("ShowStar", m_fTweenTime, 0.2f);

    }

    //  关闭
    void DoClick(GameObject go)
    {
        // The salvage-confirm guide step is finished on any click, including one that only skips
        // the animation.
        if (SCR_GuideMgr.m_sCurGuide == "确认打捞")
        {
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
            SCR_CardWndMgr.f_instance.CloseBtnState(true); 
            GameLogic.Framework.I_Unity2Dll.ShowCommunicationWnd("退出打捞");
        }

        // Closing goes through the DLL's DestroyShowHero; salvage popups then return to the main
        // line or refresh the cage, depending on which singleton's flag is set.
        if (m_bIsEnable)
        {
            GameLogic.Framework.I_Unity2Dll.DestroyShowHero();
            if (m_bIsSalvage && SCR_RaceMgr.f_instance != null && SCR_RaceMgr.f_instance.f_bIsClickSkipBtn)
            {
                SCR_RaceMgr.f_instance.ShowHeroReturnToMainLine();
            }

            if (m_bIsSalvage && SCR_CardWndMgr.f_instance != null && SCR_CardWndMgr.f_instance.f_bIsClickSkipBtn)
            {
                SCR_CardWndMgr.f_instance.ShowHeroReturnToMainLine();
            }

            if (m_bIsSalvage && SCR_Cage.f_instance != null && SCR_Cage.f_instance.f_bIsOnClick)
            {
                SCR_Cage.f_instance.Refresh();
            }
        }
        else
        {

            //  点击取消Invoke // 缩放 // 星星
            m_bIsEnable = true;
            // Skipping stops the star timer and the card tween, snaps the card to full scale and
            // switches on all earned stars without playing their animation; the next click then
            // closes.
            CancelInvoke("ShowStar");
            m_tweenCardScale.enabled = false;
            _goHeroCard.transform.localScale = Vector3.one;

            for (int i = 0; i < m_uStarNum; i++)
            {
                m_animation[i].gameObject.SetActive(true);
            }
        }
        
    }


    //  星星动画
    void ShowStar()
    {
        // With zero stars, the first call only enables input and stops the timer.
        if (m_uStarNum > 0)
        {
            m_animation[m_uShowStarNum].gameObject.SetActive(true);
            m_animation[m_uShowStarNum].Play("HeroShow_Star");
            m_uShowStarNum++;

            // Once the shown count reaches the star level, input is enabled and the repeat stops.
            if (m_uStarNum == m_uShowStarNum)
            {
                m_bIsEnable = true;
                CancelInvoke("ShowStar");
            }
        }
        else
        {
            m_bIsEnable = true;
            CancelInvoke("ShowStar");
        }

    }

}
