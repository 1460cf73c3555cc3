/*
 * Confirm button of the level description window. A click opens or reuses one SelectHero window
 * under the UIRoot, gives its return button the level-select window, hides the select and
 * description windows, and passes the chosen level id to the FightButton. The id arrives through
 * the static f_sFieldId, which the level buttons set before the window opens. Two helpers draw
 * guide wire frames around this button or the fight button.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_DescOKBtn : MonoBehaviour 
{
    public GameObject _SelectHeroWnd;
    public GameObject _SelectLevelWnd;
    public GameObject _LevelDescWnd;
    private SCR_FightBtn m_FightBtn;
    private GameObject m_goSelectHero;

    /// <summary>
    /// Static, so the id set by SCR_SelectLevelBtn.OnClick is seen by whichever confirm button is
    /// clicked.
    /// </summary>
    private static string m_sFieldId;

    public static string f_sFieldId { set { m_sFieldId = value; } get { return m_sFieldId; } }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = DoClick;
    }

    public void DoClick(GameObject go = null)
    {
        if (m_goSelectHero == null)
        {
            m_goSelectHero = I_Unity2Dll.CreateGameObject("SelectHero");
        }

        m_goSelectHero.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        m_goSelectHero.transform.localPosition = Vector3.zero;
        m_goSelectHero.transform.localScale = Vector3.one;
        m_goSelectHero.SetActive(true);

        SCR_SelectHeroMgr scrSelectHeroMgr = m_goSelectHero.GetComponent<SCR_SelectHeroMgr>();
        scrSelectHeroMgr._ReturnBtn
                    .GetComponent<SCR_ReturnSelectLevelBtn>()._SelectLevelWnd = _SelectLevelWnd;


        _SelectLevelWnd.SetActive(false);
        _LevelDescWnd.SetActive(false);
        m_FightBtn = GameObject.FindGameObjectWithTag("FightButton").GetComponent<SCR_FightBtn>();
        m_FightBtn.SetCurLevel(m_sFieldId);
    }

    public void AddWireFrame()
    {
        SCR_GuideMgr.CreateBgCollider(0.1f);
        // Invoke finds the method by its name, so renaming WireFrame breaks this delayed call
        // without a compile error.
        Invoke("WireFrame", 0.1f);
    }

    public void GuideWireFrame()
    {
        UISprite fightBtn = GameObject.FindGameObjectWithTag("FightButton").GetComponent<UISprite>();
        CSWireFrame.CreateWireFrame(fightBtn.transform.localPosition, 
            fightBtn.width + 10, fightBtn.height + 10, CSWireFrame.TipPos.Center, "", false, true, true, false);
    }

    void WireFrame()
    {
        UISprite mySprite = GetComponent<UISprite>();
        // Converts this button's world position into UIRoot local space before use; the frame is
        // 30 wider and 30 taller than the sprite.
        Vector3 myPos = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(transform.position);
        CSWireFrame.CreateWireFrame(myPos, mySprite.width + 30, mySprite.height + 30, CSWireFrame.TipPos.Center, "", false, true, true, false);
    }
}
