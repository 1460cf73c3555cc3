/*
 * Drives the main-city activity buildings: tapping a building in the 3D scene shows its group of
 * activity buttons, and tapping elsewhere brings back the main button bar. Update turns a mouse
 * release that misses the NGUI layer into a layer-26 raycast, sending hits to OnTriggerBuilding
 * and misses to CloseActiviesBtn. SetClickActivity reaches the same path from a jump by activity
 * name. Panels swap in two steps: SetTweenPosition reverse-plays the shown group, and
 * OnTweenFinished then plays forward the group stored in m_ShowTweenPosition. m_dictActivesTween
 * records which panel counts as shown.
 */
using GameLogic.Framework;
using GameLogic.Guide;
using GameLogic.UI.Activies;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Common;


public class SCR_ActivitiesMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken instance is the one f_instance returns.
    /// </summary>
    public static SCR_ActivitiesMgr ms_Instance;

    /// <summary>
    /// Entries serve as panel keys. Entry 0 stands for the main bar in _lstMainBtnTween, and
    /// entries 1 to 4 stand for the group lists One to Four, matching SetLstTween and
    /// OnTweenFinished.
    /// </summary>
    public List<TweenPosition> _lstActiviesTween;
    public List<TweenPosition> _lstMainBtnTween;
    public List<TweenPosition> _lstGroupOneTween;
    public List<TweenPosition> _lstGroupTwoTween;
    public List<TweenPosition> _lstGroupThreeTween;
    public List<TweenPosition> _lstGroupFourTween;
    public GameObject _leftButton;
    public GameObject _rightTop;

    /// <summary>
    /// Exactly one key is true after Start: the panel that is shown or being shown.
    /// </summary>
    private Dictionary<TweenPosition, bool> m_dictActivesTween;
    /// <summary>
    /// Panel to play forward once the running hide tween finishes.
    /// </summary>
    private TweenPosition m_ShowTweenPosition;
    private TweenPosition m_TweenPositionFinished;
    private GameObject m_goZhuchengFX;
    private GameObject m_goZhuchengName;
    private Animation m_aniFengche;
    /// <summary>
    /// Static lock set when a guide step's building is tapped; while it is set, Update ignores
    /// world taps until OnEnable clears it.
    /// </summary>
    public static bool isOnclickDengta = false;


    public static SCR_ActivitiesMgr f_instance
    {
        get
        {
            return ms_Instance;
        }
    }

    /// <summary>
    /// When false, OnTriggerBuilding ignores every call.
    /// </summary>
    public bool m_canTiggerBuilding = true;

    void Awake()
    {
        ms_Instance = this;
    }

    void Start()
    {
        m_dictActivesTween = new Dictionary<TweenPosition,bool>();
        // The main bar starts as the shown panel. The list needs at least five entries because
        // OnTriggerBuilding reads index 4.
        m_dictActivesTween[_lstActiviesTween[0]] = true;
        for (int i = 1; i < _lstActiviesTween.Count; i++)
        {
            m_dictActivesTween[_lstActiviesTween[i]] = false;
        }

    }

    void OnEnable()
    {
        isOnclickDengta = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Taps on NGUI widgets never reach the buildings.
            if (!IsClickUI())
            {
                RaycastHit hit;
                if (isOnclickDengta)
                {
                    return;
                }

                // Only colliders on layer 26 within 1000 units count as buildings.
                if (Physics.Raycast(ray, out hit, 1000, 1 << 26))
                {

                    //关闭别的建筑
                    OnTriggerBuilding(hit.collider.gameObject);

                }

                else
                {
                    //关闭
                    CloseActiviesBtn();
                }


                // The guide checks run after the raycast whether or not it hit. On a miss,
                // hit.collider is null, so the guide checks are skipped.
                if (SCR_GuideMgr.m_sCurGuide != null && hit.collider != null)
                {
                    // OnTriggerBuilding has already run for this tap, so the guided tap itself
                    // goes through and only later taps are blocked. Both "进入打金山" and "进入BOSS战"
                    // lead to the ActivesTwo building.
                    switch (SCR_GuideMgr.m_sCurGuide)
                    {
                        case "进入限时杀敌":
                            {
                                if (hit.collider.gameObject.CompareTag("ActivesThree"))
                                {
                                    isOnclickDengta = true;
                                }
                            }
                            break;
                        case "进入打金山":
                            {
                                if (hit.collider.gameObject.CompareTag("ActivesTwo"))
                                {
                                    isOnclickDengta = true;
                                }
                            }
                            break;
                        case "进入BOSS战":
                            {
                                if (hit.collider.gameObject.CompareTag("ActivesTwo"))
                                {
                                    isOnclickDengta = true;
                                }
                            }
                            break;
                    }
                }
            }
        }
    }

    bool IsClickUI()
    {
        Vector3 pos = Input.mousePosition;
        // UICamera.Raycast also stores its result in UICamera.lastHit.
        GameObject hitGameObject = UICamera.Raycast(pos, out UICamera.lastHit) ? UICamera.lastHit.collider.gameObject : null;
        if (hitGameObject != null)
        {
            return true;
        }
        return false;
    }

    //点击主页活动界面
    public void SetClickActivity(string sActivityFieldType)
    {
        // Each group list is searched for a button whose GameObject name equals the field type.
        // Groups are tried in order One to Four, and within a group the last match wins. The
        // building is then found by its group's tag.
        GameObject goBuilding = null;
        SCR_ActivityBtn scrBtn = null;
        for (int i = 0; i < _lstGroupOneTween.Count; i++)
        {
            if (sActivityFieldType == _lstGroupOneTween[i].gameObject.name)
            {
                goBuilding = GameObject.FindGameObjectWithTag("ActivesOne");
                scrBtn = _lstGroupOneTween[i].GetComponent<SCR_ActivityBtn>();
            }
        }
        if (goBuilding == null)
        {
            for (int i = 0; i < _lstGroupTwoTween.Count; i++)
            {
                if (sActivityFieldType == _lstGroupTwoTween[i].gameObject.name)
                {
                    goBuilding = GameObject.FindGameObjectWithTag("ActivesTwo");
                    scrBtn = _lstGroupTwoTween[i].GetComponent<SCR_ActivityBtn>();
                }
            }
        }
        if (goBuilding == null)
        {
            for (int i = 0; i < _lstGroupThreeTween.Count; i++)
            {
                if (sActivityFieldType == _lstGroupThreeTween[i].gameObject.name)
                {
                    goBuilding = GameObject.FindGameObjectWithTag("ActivesThree");
                    scrBtn = _lstGroupThreeTween[i].GetComponent<SCR_ActivityBtn>();
                }
            }
        }
        if (goBuilding == null)
        {
            for (int i = 0; i < _lstGroupFourTween.Count; i++)
            {
                if (sActivityFieldType == _lstGroupFourTween[i].gameObject.name)
                {
                    goBuilding = GameObject.FindGameObjectWithTag("ActivesFour");
                    scrBtn = _lstGroupFourTween[i].GetComponent<SCR_ActivityBtn>();
                }
            }
        }

        if (goBuilding == null)
        {
            Debug.LogError("跳转参数有误");
            return;
        }
        // bIsDayTask keeps an already shown panel open instead of toggling it shut. The button
        // click is only simulated when the building's action is open.
        OnTriggerBuilding(goBuilding, true);

        if (BuildingIsOpen(goBuilding))//打开二级菜单
        {
            scrBtn.SetClickBtn();
        }

    }

    /// <summary>
    /// Tags not listed count as open; ActivesFour uses the same action check as ActivesOne.
    /// </summary>
    bool BuildingIsOpen(GameObject obj)
    {
        string sTag = obj.tag;
        bool ismOpen = true;
        switch (sTag)
        {
            case "ActivesOne":
                ismOpen = CSActionOpen.IsOpenAction("游戏厅");
                break;
            case "ActivesTwo":
                ismOpen = CSActionOpen.IsOpenAction("训练馆");
                break;
            case "ActivesThree":
                ismOpen = CSActionOpen.IsOpenAction("科研所");
                break;
            case "ActivesFour":
                ismOpen = CSActionOpen.IsOpenAction("游戏厅");
                break;
        }
        return ismOpen;

    }


    void CreateBuildingName(GameObject gameObj, string sName)
    {
        // Without a Title child, the method returns before touching the old label, so any previous
        // name stays up.
        Transform tfName = gameObj.transform.FindChild("Title");
        if (tfName == null)
        {
            return;
        }
        if (m_goZhuchengName != null)
        {
            Destroy(m_goZhuchengName);
        }


        // Only one name label exists at a time. It hangs under UIRoot at 15 times scale, sits at
        // the Title child's world position and takes the camera's rotation to face the view.
        m_goZhuchengName = CSPrefabMgr.CreateGameObject("ZhuchengName");
        m_goZhuchengName.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        m_goZhuchengName.transform.localScale = Vector3.one * 15;
        m_goZhuchengName.transform.position = tfName.transform.position;
        m_goZhuchengName.transform.rotation = Camera.main.transform.rotation;
        m_goZhuchengName.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = sName;
    }

    void OnTriggerBuilding(GameObject gameObj, bool bIsDayTask = false)
    {
        // Flow: the name label and sound come first, then the per-building open or guide check,
        // then the shown panel is toggled or swapped and the highlight effect moves onto the
        // building. A building that is not open closes any group and returns.
        if (!m_canTiggerBuilding) return;
        string sTag = gameObj.tag;
        TweenPosition tween = null;//下一个需要显示的活动2级界面
        Vector3 v3Pos = Vector3.zero;
        switch (sTag)
        {
            case "ActivesOne":
                CreateBuildingName(gameObj, "游戏厅");
                I_Unity2Dll.PlaySound("游戏厅");
                {
                    if (!CSActionOpen.IsOpenAction("游戏厅"))
                    {
                        CloseActiviesBtn();
                        return;
                    }
                    tween = _lstActiviesTween[1];
                    SCR_GuideMgr.DestroyGuideMark();
                    // Local offset of the highlight effect under this building; each building has
                    // its own, and ActivesFour keeps the zero offset.
                    v3Pos = new Vector3(-32.79f, 0f, 47.26f);
                }
                break;
            case "ActivesTwo":
                {
                    CreateBuildingName(gameObj, "训练馆");
                    I_Unity2Dll.PlaySound("训练馆");
                    // Outside the guide, the action-open check decides. During the guide, the
                    // building only proceeds once the prerequisite guide of "进入打金山" or of
                    // "进入BOSS战" is finished.
                    if (!SCR_GuideMgr.m_bGuideState)
                    {
                        if (!CSActionOpen.IsOpenAction("训练馆"))
                        {
                            CloseActiviesBtn();
                            return;
                        }
                    }
                    else if (!I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入打金山"].f_sPreGuideName) && !I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入BOSS战"].f_sPreGuideName))
                    {
                        CSActionOpen.IsOpenAction("训练馆");
                        CloseActiviesBtn();
                        return;
                    }
                    tween = _lstActiviesTween[2];
                    //引导
                    if (SCR_GuideMgr.m_sCurGuide == "进入打金山")
                    {
                        SCR_GuideMgr.DestroyGuideMark();
                        I_Unity2Dll.ShowCommunicationWnd("进入打金山1");
                    }
                    if (SCR_GuideMgr.m_sCurGuide == "进入BOSS战")
                    {
                        SCR_GuideMgr.DestroyGuideMark();
                        I_Unity2Dll.ShowCommunicationWnd("进入BOSS战1");
                    }
                    v3Pos = new Vector3(0f, 0f, 3.06f);
                }
                break;
            case "ActivesThree":
                {
                    CreateBuildingName(gameObj, "科研所");
                    I_Unity2Dll.PlaySound("点击建筑 科研所");
                    if (!SCR_GuideMgr.m_bGuideState)
                    {
                        if (!CSActionOpen.IsOpenAction("科研所"))
                        {
                            CloseActiviesBtn();
                            return;
                        }
                    }
                    else if (!I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入限时杀敌"].f_sPreGuideName))
                    {
                        CSActionOpen.IsOpenAction("科研所");
                        CloseActiviesBtn();
                        return;
                    }
                    tween = _lstActiviesTween[3];
                    //引导
                    if (SCR_GuideMgr.m_sCurGuide == "进入限时杀敌")
                    {
                        SCR_GuideMgr.DestroyGuideMark();
                        I_Unity2Dll.ShowCommunicationWnd("进入限时杀敌1");
                    }
                    v3Pos = new Vector3(0f, 0f, 5.72f);
                }
                break;
            case "ActivesFour":
                {
                    // ActivesFour skips the open check and the sound.
                    tween = _lstActiviesTween[4];
                    CreateBuildingName(gameObj, "游戏厅");
                }
                break;
        }


        // Tapping the building whose panel is already shown closes it back to the main bar, except
        // for a SetClickActivity jump.
        if (m_dictActivesTween[tween])
        {
            if (!bIsDayTask)
            {
                CloseActiviesBtn();
            }
            return;
        }

        ShowOtherButton(false);
        {//特效
            if (m_goZhuchengFX != null)
            {
                Destroy(m_goZhuchengFX);
            }

            m_goZhuchengFX = CSPrefabMgr.CreateGameObject("ZhuchengFX");
            m_goZhuchengFX.transform.localScale = Vector3.one;
            m_goZhuchengFX.transform.parent = gameObj.transform;
            m_goZhuchengFX.transform.localPosition = v3Pos;
            m_goZhuchengFX.SetActive(true);
        }
        // Whichever panel is shown is reverse-played with the completion callback attached; the
        // new panel appears from OnTweenFinished once that hide ends.
        if (m_dictActivesTween[_lstActiviesTween[0]])
        {
            m_ShowTweenPosition = tween;
            SetTweenPosition(_lstMainBtnTween, false, true);
            m_dictActivesTween[_lstActiviesTween[0]] = false;
        }
        else
        {
            for (int i = 1; i < _lstActiviesTween.Count; i++)
            {
                if (m_dictActivesTween[_lstActiviesTween[i]])
                {
                    List<TweenPosition> lstTween = SetLstTween(i);
                    m_ShowTweenPosition = tween;
                    SetTweenPosition(lstTween, false, true);
                    m_dictActivesTween[_lstActiviesTween[i]] = false;
                }
            }
        }
        // The panel is marked shown at once, before any tween ends, so a repeat tap sees it as
        // open.
        m_dictActivesTween[tween] = true;
    }

    void PlayClickAni(GameObject goClick, string sAnimationName)
    {
        Animation ani = goClick.GetComponent<Animation>();
        ani.CrossFade(sAnimationName);
        if (sAnimationName == "ZhuchengJZ_Fengche")
        {
            // The Animation is kept so PlayFengche can cross-fade it to "Fengche_Ani" once the
            // clicked clip's length has passed.
            m_aniFengche = ani;
            Invoke("PlayFengche", ani[sAnimationName].length);
        }
    }

    void PlayFengche()
    {
        m_aniFengche.CrossFade("Fengche_Ani");
    }

    /// <summary>
    /// Maps a panel index from 1 to 4 to its button list; any other index logs an error and returns
    /// the main bar list.
    /// </summary>
    List<TweenPosition> SetLstTween(int uIndex)
    {
        switch (uIndex)
        {
            case 1:
                return _lstGroupOneTween;
            case 2:
                return _lstGroupTwoTween;
            case 3:
                return _lstGroupThreeTween;
            case 4:
                return _lstGroupFourTween;
            default:
                Debug.LogError("下标出错");
                return _lstMainBtnTween;
        }
    }


    //关闭二级活动界面
    void CloseActiviesBtn()
    {
        // The side buttons and name label are restored even when the main bar is already shown; in
        // that case the method then returns without tweening.
        ShowOtherButton(true);
        if (m_goZhuchengName != null)
        {
            Destroy(m_goZhuchengName);
        }
        if (m_dictActivesTween[_lstActiviesTween[0]])
        {
            return;
        }
        if (m_goZhuchengFX != null)
        {
            Destroy(m_goZhuchengFX);
        }
        // Marks the main bar shown and hides the shown group. The bar comes back through
        // OnTweenFinished, since m_ShowTweenPosition is entry 0.
        m_dictActivesTween[_lstActiviesTween[0]] = true;
        for (int i = 1; i < _lstActiviesTween.Count; i++)
        {
            if (m_dictActivesTween[_lstActiviesTween[i]])
            {
                m_dictActivesTween[_lstActiviesTween[i]] = false;
                m_ShowTweenPosition = _lstActiviesTween[0];
                List<TweenPosition> lstTween = SetLstTween(i);
                SetTweenPosition(lstTween, false, true);
            }
        }
    }

    /// <summary>
    /// Completion callback of a hide: it shows the panel in m_ShowTweenPosition without a callback,
    /// so showing does not trigger another swap.
    /// </summary>
    void OnTweenFinished()
    {
        List<TweenPosition> lstTween = _lstMainBtnTween;
        if (m_ShowTweenPosition == _lstActiviesTween[0])
        {
            lstTween = _lstMainBtnTween;
            SetTweenPosition(lstTween, true, false);
            return;
        }
        else if (m_ShowTweenPosition == _lstActiviesTween[1])
        {
            lstTween = _lstGroupOneTween;

        }
        else if (m_ShowTweenPosition == _lstActiviesTween[2])
        {
            lstTween = _lstGroupTwoTween;
        }
        else if (m_ShowTweenPosition == _lstActiviesTween[3])
        {
            lstTween = _lstGroupThreeTween;
        }
        else
        {
            lstTween = _lstGroupFourTween;
        }
        SetTweenPosition(lstTween, true, false);

    }



    /// <summary>
    /// Buttons start 0.1 s apart. Showing four buttons uses delays 0, 0.1, 0.2 and 0.3 in list
    /// order. Hiding uses 0.3, 0.2, 0.1 and 0, so the first button moves last. The callback goes on
    /// the tween that starts last, so with equal durations it fires when the whole group is done.
    /// </summary>
    void SetTweenPosition(List<TweenPosition> lstTween, bool bShow, bool bAddFinished)
    {
        if (bShow)
        {
            float fTimer = 0f;
            for (int i = 0; i < lstTween.Count; i++)
            {
                lstTween[i].delay = fTimer;
                fTimer += 0.1f;
            }
            for (int i = 0; i < lstTween.Count; i++)
            {
                lstTween[i].PlayForward();
            }
            if (bAddFinished)
            {
                lstTween[lstTween.Count - 1].SetOnFinished(OnTweenFinished);
                m_TweenPositionFinished = lstTween[lstTween.Count - 1];
            }
        }
        else
        {
            float fTimer = 0f;
            for (int i = lstTween.Count - 1; i >= 0; i--)
            {
                lstTween[i].delay = fTimer;
                fTimer += 0.1f;
            }
            for (int i = 0; i < lstTween.Count; i++)
            {
                lstTween[i].PlayReverse();
            }
            if (bAddFinished)
            {
                lstTween[0].SetOnFinished(OnTweenFinished);
                m_TweenPositionFinished = lstTween[0];
            }
        }
    }

    /// <summary>
    /// Shows or hides the left button group and the top-right group together.
    /// </summary>
    void ShowOtherButton(bool isShow)
    {
        _leftButton.SetActive(isShow);
        _rightTop.SetActive(isShow);
    }

}
