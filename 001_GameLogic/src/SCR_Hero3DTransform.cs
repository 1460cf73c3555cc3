/*
 * Builds the hero list's 3D scaling and position effect. In Start, every child of the summoned
 * list and then every child of the unsummoned list is added to the SCR_3DChange object list on the
 * summoned list. It then initializes that component with the panel's starting clip offset. On the
 * first initialization it schedules a short scroll of the view to play an entrance animation.
 */
using UnityEngine;
using GameLogic.Item;

/// <summary>
/// 3D缩放Tween
/// 控制英雄以及碎片列表
/// 坐标和缩放
/// </summary>

public class SCR_Hero3DTransform : MonoBehaviour
{
    public Transform _SummonList;
    public Transform _UnSummonList;

    private SCR_3DChange cs3Dchange;

    private bool m_bIsAlreadyOpen;
    public bool f_bIsAlreadyOpen { get { return m_bIsAlreadyOpen; } set { m_bIsAlreadyOpen = value;} }

    private Vector2 m_oldClipOffset;

    private UIScrollView m_scrollView;
    private UIPanel m_UIPanel;

    void Start()
    {
        m_bIsAlreadyOpen = true;
        cs3Dchange = _SummonList.GetComponent<SCR_3DChange>();
        m_scrollView = transform.GetComponent<UIScrollView>();
        m_UIPanel = transform.GetComponent<UIPanel>();
        // The offset is captured before any scrolling, so each later InitHero3DTransform call
        // resets against the panel's original clip position.
        m_oldClipOffset = m_UIPanel.clipOffset;

        for (int i = 0; i < _SummonList.childCount; i++)
        {
            cs3Dchange._lstObj.Add(_SummonList.GetChild(i).gameObject);
        }
        for (int i = 0; i < _UnSummonList.childCount; i++)
        {
            cs3Dchange._lstObj.Add(_UnSummonList.GetChild(i).gameObject);
        }
        // Only this first call requests the entrance scroll. Outside callers default to no
        // animation.
        InitHero3DTransform(true);
    }

    public void InitHero3DTransform(bool bIsEnterAnimation = false)
    {
        cs3Dchange.Init(m_oldClipOffset, bIsEnterAnimation, -600f);

        if (bIsEnterAnimation)
        {
            // The 0.15 second delay lets SCR_3DChange.Init apply before the view is nudged.
            Invoke("ScrollAnimation", 0.15f);
        }
    }

    void ScrollAnimation()
    {
        m_scrollView.Scroll(6.8f);
        m_scrollView.UpdatePosition();
    }
}
