/*
 * Drives one hero card on the troop-selection screen. The creator sets f_sHeroName and
 * lstSelectHeroData before calling Init. Init finds the tagged SCR_SelectHeroMgr, wires the press
 * and click handlers, and fills the new mark, magic cost, race icon, level and stars. A click on
 * an enabled card adds the hero to the manager's army or removes it, refreshes the card, and
 * advances the scripted guide when one of its steps is active. Press handling tells the manager a
 * click happened and counts hold time in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Item.Hero;
using GameLogic.InitData;
using System.Linq;

public class SCR_UnlockedHeroBtn : MonoBehaviour
{
	public GameObject _checkMark;
	public GameObject _goNewHeroMark;
	public GameObject _Star;
    public GameObject _goHeroColorIcon;
    public GameObject _goHeroGreyIcon;

    public UISprite _spriteRaceIcon;

    public UISprite _AttackSoldierType;
    public UISprite _SoldierType;
    public UISprite _AttackType;

    public UILabel _uMagicConsume;
    public UILabel _Level;

	/// <summary>
	/// Display data read by position: index 3 is the level text, 4 the star count as an integer
	/// string, and 5 the attack-type sprite suffix.
	/// </summary>
	public List<string> lstSelectHeroData;

    public int _sNeedFortLevel;

    //龙族
    //人族 精灵
    //机械族
    private Dictionary<string, string> m_dictRaceTcon;
    /// <summary>
    /// Maps race names to icon sprite names; a race outside these four keys makes the dictionary
    /// lookup in Init throw.
    /// </summary>
    void Awake()
    {
        m_dictRaceTcon = new Dictionary<string, string>();
        m_dictRaceTcon["龙族"] = "tubiao1";
        m_dictRaceTcon["人族"] = "tubiao2";
        m_dictRaceTcon["机器人"] = "tubiao3";
        m_dictRaceTcon["精灵"] = "tubiao4";
    }

    private SCR_SelectHeroMgr m_SelectHeroMgr;

    private bool m_bSelected;
    private int m_uSelectedType;
    private string m_sHeroName;
    private string m_sNormalSprite;
    private float m_fOnPressTime;
    private bool m_bIsPress = false;

    public void Init()
    {
        // Throws if no object carries the SelectHeroMgr tag or if that object lacks the component.
        m_SelectHeroMgr = GameObject.FindGameObjectWithTag("SelectHeroMgr").GetComponent<SCR_SelectHeroMgr>();

        _checkMark.SetActive(false);


        //新兵标记处理
        _goNewHeroMark.SetActive(I_Unity2Dll.GetHeroNewMark(m_sHeroName));

        
        UIEventListener.Get(gameObject).onPress = SelectHero;
        UIEventListener.Get(gameObject).onClick = ClickSelectHero;

        
        //用来绑定魔法消耗
        _uMagicConsume.text = I_Unity2Dll.RetArmsDamageFortMP(m_sHeroName).ToString();


        _spriteRaceIcon.spriteName = m_dictRaceTcon[I_Unity2Dll.RetHeroRaceType(m_sHeroName)];

        SetHeroShow(m_bSelected);


    }

    /// <summary>
    /// /兵种显示状态刷新
    /// </summary>
    public void SetHeroShow(bool bSelect)
    {
        // Selected cards only swap the level background to grey; the attack-type sprite is set
        // only when the card is not selected.
        if (bSelect)    //灰色
        {
            _Level.transform.parent.GetComponent<UISprite>().spriteName = "选兵_等级灰";
        }
        else
        {
            _Level.transform.parent.GetComponent<UISprite>().spriteName = "选兵_等级";

            _AttackType.spriteName = "选兵_" + lstSelectHeroData[5];
        }

        _Level.text = lstSelectHeroData[3];

        int nCount = int.Parse(lstSelectHeroData[4]);
        // All five star children are hidden first, then the first nCount are shown. The star
        // object needs at least five children, and nCount must not exceed its child count.
        for (int i = 0; i < 5; i++)
        {

            _Star.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < nCount; i++)
        {

            _Star.transform.GetChild(i).gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// 选中兵种
    /// </summary>

    void ClickSelectHero(GameObject go)
    {
        if (m_bEnable)
        {
            if (!m_bSelected)
            {
                // Remembers which selection type the manager was in when this hero was chosen.
                m_uSelectedType = m_SelectHeroMgr.f_uSelectType;

                m_bSelected = true;
                _checkMark.SetActive(true);

                //去掉新兵标记
                _goNewHeroMark.SetActive(false);

                I_Unity2Dll.ResetHeroNewMark(m_sHeroName);


                //音效 
                I_Unity2Dll.PlaySound("选择兵种");
                m_SelectHeroMgr.AddToArms(m_sHeroName, this.gameObject.transform.position, true);

            }
            else
            {
                // This branch does not change m_bSelected itself; the refresh below reads whatever
                // value the field holds after the manager call.
                m_SelectHeroMgr.RemoveFromArms(m_sHeroName);
                
            }


             //兵种状态显示刷新
            SetHeroShow(m_bSelected);


            //判断是否是主线关卡系统引导
            ChooseHeroGuide();
        }
        else
        {

            // Disabled cards only show a message, chosen by its numeric ID.
            CSShowWaveLabel.ShowWaveLabel(10011, false);
        }


    }


    /// <summary>
    /// Shared by every card: the next guide-name index for the add-hero steps. It starts at 2
    /// because the show step already points at index 1.
    /// </summary>
    static int lstNameIndex = 2;
    /// <summary>
    /// 引导
    /// </summary>
    private void ChooseHeroGuide()
    {
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            // Show steps close the current mark, let the guide finish, raise the screen event,
            // then point at the next hero or the fight button.
            case "普通1_1士兵展示":
            case "普通1_2士兵展示":
            case "普通1_3士兵展示":
            case "限时杀敌士兵展示":
                SCR_GuideMgr.DestroyGuideMark();
                SCR_GuideMgr.CanFinishGuide();
                SCR_GuideMgr.TriggerEvent("选兵界面");
                this.EndShowHeroEffect();
                break;
            case "普通1_1士兵上阵":
            case "普通1_2士兵上阵":
            case "普通1_3士兵上阵":
            case "限时杀敌士兵上阵":
                this.OnClickGuideAddHero();
                break;
        }
    }

    /// <summary>
    /// 兵展示结束，创建提示
    /// </summary>
    private void EndShowHeroEffect()
    {
        List<string> lstName = GameLogic.Item.Hero.CSShowHero.lstGuideName;
        // With more than one guide name, the second one gets the tip. Otherwise the fight button
        // is enabled and outlined 10 units larger than its sprite in each direction.
        if (lstName.Count > 1)
        {
            SCR_SelectHeroMgr._Instance.DoGuide(lstName[1], CSWireFrame.TipPos.Right, "选择兵种上阵");
        }
        else
        {
            GameObject go = GameObject.FindGameObjectWithTag("FightButton");
            go.GetComponent<BoxCollider>().enabled = true;
            go.GetComponent<UIButton>().enabled = true;
            UISprite tempSprite = go.GetComponent<UISprite>();
            CSWireFrame.CreateWireFrame(tempSprite.transform.localPosition, tempSprite.width + 10, tempSprite.height + 10, CSWireFrame.TipPos.Left, "开始战斗吧");
        }
    }

    private void OnClickGuideAddHero()
    {
        SCR_GuideMgr.DestroyGuideMark();

        List<string> lstName = GameLogic.Item.Hero.CSShowHero.lstGuideName;

        // Example with 4 guide names: the first add step points at name 2, the next at name 3, and
        // the third finds the index equal to 4. It then enables the fight button and resets the
        // index to 2 for later runs.
        if (lstNameIndex == lstName.Count)
        {
            lstNameIndex = 2;
            GameObject go = GameObject.FindGameObjectWithTag("FightButton");
            go.GetComponent<BoxCollider>().enabled = true;
            go.GetComponent<UIButton>().enabled = true;
            UISprite tempSprite = go.GetComponent<UISprite>();
            CSWireFrame.CreateWireFrame(tempSprite.transform.localPosition, tempSprite.width + 10, tempSprite.height + 10, CSWireFrame.TipPos.Left, "开始战斗吧");
        }
        else
        {
            SCR_SelectHeroMgr._Instance.DoGuide(lstName[lstNameIndex], CSWireFrame.TipPos.Right, "选择兵种上阵");
            lstNameIndex++;
        }
    }

    void SelectHero(GameObject go, bool bIsPress)
    {
        if (bIsPress)
        {
            // A press restarts the hold timer; a release resets the manager's clear timer and
            // flags a click for it.
            m_fOnPressTime = 0;
            m_bIsPress = true;
           
        }
        else
        {
            m_bIsPress = false;

            m_SelectHeroMgr.f_fClearTimer = 0;
            m_SelectHeroMgr.f_bIsClick = true;

           
        }
    }

    void Update()
    {
        if (m_bIsPress)
        {
            m_fOnPressTime += Time.deltaTime;
            // After 0.30 s held, the flag drops, so the timer stops growing.
            if (m_fOnPressTime >= 0.30f)
            {
                m_bIsPress = false;
            }
        }
    }

    #region Set and Get Function
    public string f_sHeroName
    {
        set
        {
            m_sHeroName = value;
        }
        get
        {
            return m_sHeroName;
        }
    }
    /// <summary>
    /// 真假已装备
    /// </summary>
    /// <value><c>true</c> if f_b selected; otherwise, <c>false</c>.</value>
    public bool f_bSelected
    {
        get
        {
            return m_bSelected;
        }
        set
        {
            m_bSelected = value;
        }
    }

    public int f_uSelectedType
    {
        set
        {
            m_uSelectedType = value;
        }
        get
        {
            return m_uSelectedType;
        }
    }

    /// <summary>
    /// Writable only from outside; ClickSelectHero reads it to choose between acting and showing
    /// the message.
    /// </summary>
    bool m_bEnable = true;
    public bool f_bEnable
    {
        set
        {
            m_bEnable = value;
        }
    }

    public string f_sNormalSprite
    {
        set
        {
            m_sNormalSprite = value;
        }
        get
        {
            return m_sNormalSprite;
        }
    }
    #endregion

}
