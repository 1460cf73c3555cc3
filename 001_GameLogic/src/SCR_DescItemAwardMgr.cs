/*
 * Keeps the award row of the level description window in step with two static events. A begin
 * event destroys the slots of the level shown before, then each item event instantiates an
 * FbAwardItem under the grid and flags the grid for layout. The return button hides the window.
 * Handlers added in Awake are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SCR_DescItemAwardMgr : MonoBehaviour 
{
    private List<GameObject> m_lstAwardItem = new List<GameObject>();

    public GameObject _goGrid;
    public GameObject _goMoney;
    public GameObject _goExp;
    public GameObject _goReturnBtn;
    public GameObject _LevelDescWnd;

    private UIGrid m_grid;

    void Awake()
    {
        // Subscribing in Awake keeps the handlers live while the window is hidden; OnDestroy must
        // remove them because the events are static.
        SCR_Dll2Unity.RetFbAwardItemBeginEvent += RetFbAwardItemBegin;
        SCR_Dll2Unity.RetFbAwardItemEvent += RetFbAwardItem;
        m_grid = _goGrid.GetComponent<UIGrid>();
    }

    void Start()
    {
        //返回按钮事件监听
        UIEventListener.Get(_goReturnBtn).onClick = CloseWnd;
    }

    void CloseWnd(GameObject go)
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");
        _LevelDescWnd.SetActive(false);
    }

    private void RetFbAwardItemBegin()
    {
        for (int i = 0; i < m_lstAwardItem.Count; i++)
        {
            GameObject.Destroy(m_lstAwardItem[i]);
        }
        m_lstAwardItem.Clear();
    }

    private void RetFbAwardItem(string sColorIconId, string sStageImgId, int uItemCount)
    {
        // The event's stage image id becomes the slot's quality sprite; the parameter order
        // differs between the event and CreateAwardItem.
        CreateAwardItem(sColorIconId, uItemCount, sStageImgId);
    }

    private void CreateAwardItem(string sColorIconId, int uItemCount, string sStageImgId = null)
    {
        GameObject goAwardItem = GameLogic.Framework.I_Unity2Dll.CreateGameObject("FbAwardItem");
        goAwardItem.transform.parent = _goGrid.transform;
        goAwardItem.transform.localPosition = Vector3.zero;
        goAwardItem.transform.localScale = Vector3.one;

        SCR_DescItemAward scrItemAward = goAwardItem.GetComponent<SCR_DescItemAward>();
        scrItemAward.Init(sColorIconId, uItemCount, sStageImgId);
        m_lstAwardItem.Add(goAwardItem);
        // This only flags a layout pass, so each slot is first placed at the grid's local origin
        // and moved by UIGrid afterwards.
        m_grid.repositionNow = true;
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.RetFbAwardItemBeginEvent -= RetFbAwardItemBegin;
        SCR_Dll2Unity.RetFbAwardItemEvent -= RetFbAwardItem;
    }
}
