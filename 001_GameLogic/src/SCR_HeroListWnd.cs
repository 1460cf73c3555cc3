/*
 * Controls the hero list window. ShowHeroListWnd creates the window or reactivates the existing
 * one, attaches it to the tagged UI root, and fills the content through CSHeroList. The static
 * instance and the m_lstStoneway record coordinate with the unsummoned item and the stone-way
 * window so that only one acquisition window is tracked. The return button restores the main city,
 * despawns the window to the pool, and fires the tutorial event for the current scene. It also
 * creates the shared model display object if none exists.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Common.Icon;
using GameEngine.Pool;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Item;
using GameLogic.Scene;

/// <summary>
/// 英雄列表界面脚本
/// </summary>
public class SCR_HeroListWnd : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so it refers to the most recently woken window.
    /// </summary>
    public static SCR_HeroListWnd ms_instance;
    public static SCR_HeroListWnd f_instance { get { return ms_instance; } }

    public GameObject _goReturnBtn;

    public GameObject _goHeroContent;

    public UIGrid _guidSummon;

	public UIScrollView scrollView;

    /// <summary>
    /// 英雄栏位实例
    /// </summary>
    List<GameObject> m_lstStoneway = new List<GameObject>();
    /// <summary>
    /// 英雄栏位实例
    /// </summary>
    public List<GameObject> f_lstStoneway{get{return m_lstStoneway;}}


    private float m_fWidth;
    private float m_fHeight;
    private UISprite m_sprite;
    void Awake()
    {
        m_sprite = _goReturnBtn.GetComponent<UISprite>();
        // The button size is captured so that the exit guide frame can be drawn 10 units larger.
        m_fWidth = m_sprite.width;
        m_fHeight = m_sprite.height;
        ms_instance = this;
        // Runs in Awake, so the model object exists before the list is shown.
        InitCreateModel();
    }
    void Start()
    {
		UIEventListener.Get(_goReturnBtn).onClick = OnRetuenBtnClick;	
    }
    /// <summary>
    /// 显示英雄列表界面
    /// </summary>
    public static void ShowHeroListWnd()
    {
        if (ms_instance == null)
        {
            // The following lines use ms_instance, so the created object must carry this component
            // and set it in Awake.
            I_Unity2Dll.CreateGameObject("HeroListWnd");
        }
        else
        {
            ms_instance.gameObject.SetActive(true);
        }
        // Reparenting happens on both paths, so a pooled window is placed back under the UI root.
        ms_instance.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        ms_instance.transform.localScale = Vector3.one;
        ms_instance.transform.localPosition = Vector3.zero;
        ms_instance.ShowHeroList();
        I_Unity2Dll.GetChapUnlockedState();
    }

    /// <summary>
    /// 是否允许滚动
    /// </summary>
    /// <param name="isOpen"> 可滚动为true </param>
	public void SetScrollView(bool isOpen) {
		scrollView.enabled = isOpen; 
    }

    /// <summary>
    /// 获得灵魂栏位的实例
    /// </summary>
    public void GetStoneWay()
    {
        // Only the first window is recorded; later calls are ignored until ClearList.
        if(m_lstStoneway.Count != 0) return;
        // Takes the window from the first unsummoned item's static instance.
        m_lstStoneway.Add(SCR_HeroListUnSummonItem.f_instance.f_goHeroObj);
    }
    /// <summary>
    /// 清除栏位
    /// </summary>
    public void ClearList()
    {
        m_lstStoneway.Clear();
    }
    /// <summary>
    /// 创建模型
    /// </summary>
    public void InitCreateModel()
    {
        // A single ModelShowObj is shared; it is created only when SCR_CreateModel has no
        // instance.
        if (SCR_CreateModel.f_instance == null)
        {
            GameObject modelObj = new GameObject("ModelShowObj");
            modelObj.transform.localPosition = Vector3.zero;
            modelObj.transform.localScale = new Vector3(1f, 1f, 1f);
            modelObj.transform.localEulerAngles = Vector3.zero;
            SCR_CreateModel _modelCreateModel = modelObj.AddComponent<SCR_CreateModel>();
            _modelCreateModel.Init();
        }
    }
    /// <summary>
    /// 获得召唤英雄的引导
    /// </summary>
    private void DoGuide(string sGuideName)
    {
        // Points the guide frame at the first child of the summon grid, converted into this
        // window's space.
        Vector3 vec3Tmp = transform.InverseTransformPoint(_guidSummon.transform.GetChild(0).position);
        CSWireFrame.CreateWireFrame(vec3Tmp, 310f, 120f, CSWireFrame.TipPos.Center, "", false, true, true, false);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    /// <summary>
    /// 退出的引导
    /// </summary>
    private void DoExitGuide(string sGuideName)
    {
        CSWireFrame.CreateWireFrame(_goReturnBtn.transform.localPosition, m_fWidth + 10, m_fHeight + 10, CSWireFrame.TipPos.Center, "", false, true, true, false);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    /// <summary>
    /// 返回关闭按钮点击事件
    /// </summary>
    private void OnRetuenBtnClick(GameObject go)
    {
        I_Unity2Dll.PlaySound("返回关闭按钮");
        if (SCR_InitGame.LoadedLevelName == "mainlineScene") CSSceneMgr.ShowMainCity(true);
        if (SCR_ShiftBtn.f_instance != null) SCR_ShiftBtn.f_instance._goHeroBtn.SetActive(true);
        // The window goes back to the pool instead of being destroyed, so the static instance
        // stays set and ShowHeroListWnd reactivates it.
        CSPoolManager.Despawn(gameObject);
        Guide();
    }
    /// <summary>
    /// 引导触发
    /// </summary>
    private void Guide()
    {
        SCR_GuideMgr.DestroyGuideMark();
        // Chooses the tutorial event by the UI root's name; any other name triggers nothing.
        switch (GameObject.FindGameObjectWithTag("UIRoot").name)
        {
            case "mainlineScene": SCR_GuideMgr.TriggerEvent("主界面"); break;
            case "selectLevelScene": SCR_GuideMgr.TriggerEvent("选关界面"); break;
        }
    }
    /// <summary>
    /// 显示英雄列表
    /// </summary>
    public void ShowHeroList()
    {
        CSHeroList.f_instance.ShowHeroList(_goHeroContent);
    }
  


    /// <summary>
    /// Intentionally empty; nothing is cleaned up on destroy.
    /// </summary>
    void OnDestroy()
    {
    }

}
