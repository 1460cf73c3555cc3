/*
 * Thin wrapper that initialises the SCR_3DChange scrolling menu in Start with a zero vector, false
 * and zero, then forwards collider, scroll and chapter-centring calls to it.
 */
using UnityEngine;

public class SCR_SceneMgr : MonoBehaviour {

    //  主菜单UI
    public GameObject _goMainlineMenuWnd;

    //  滚动菜单
    public SCR_3DChange _scr3DChange;

	void Start ()
    {
        _scr3DChange.Init(Vector2.zero, false, 0f);
	}
    //  设置开关
    public void SetColliderState(bool bState)
    {
        _scr3DChange.SetColliderState(bState);
    }

    public void SetScrollState(bool bState)
    {
        _scr3DChange.SetScrollState(bState);
    }

    public void ShowCurChapter(string sCenterName)
    {
        _scr3DChange.ShowCurChapter(sCenterName);
    }

    
}
