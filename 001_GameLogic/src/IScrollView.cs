/*
 * Recycles a fixed pool of item transforms inside an NGUI clipped panel, so a long vertical list
 * can scroll while only a few rows exist. Callers run BeginShowList, then AddItem once per pooled
 * item, then ShowList; AddItem groups the items into rows of _uColCount. As the clip moves,
 * onClipMove takes the row that left the band between _uMinDis and _uMaxDis, moves it to the
 * opposite end of the pool, shifts the shown data window by one row and asks SetItemInfo to refill
 * each moved item. _goTop and _goBottom are moved so the scrollable area reaches only as far as
 * data remains.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IScrollView : MonoBehaviour
{
    public UIPanel _UIPanel = null;
    public GameObject _goTop = null;
    public GameObject _goBottom = null;
    public int _uColDis = 0;
    public int _uMinDis = 0;
    public int _uMaxDis = 0;
    public int _uColCount = 1;
    public int _uDragCount = 5;

    private UIScrollView m_scrollView = null;
    private Transform m_transUIRoot = null;
    /// <summary>
    /// Pool rows keyed by row number. Each list holds that row's transforms in column order, and
    /// element 0 supplies the row's y position.
    /// </summary>
    private Dictionary<int, List<Transform>> m_dictItem = new Dictionary<int, List<Transform>>();
    /// <summary>
    /// Sentinel meaning no clip offset has been recorded yet, so the first handled onClipMove only
    /// stores the offset.
    /// </summary>
    private float m_fLastOffsetY = 99999f;
    /// <summary>
    /// The Top and Bottom indexes name the pool rows now at the top and bottom on screen. The
    /// TopShow and BottomShow indexes are the data rows those pool rows display.
    /// </summary>
    private int m_uTopIndex = -1;
    private int m_uBottomIndex = -1;
    private int m_uTopShowIndex = -1;
    private int m_uBottomShowIndex = -1;
    /// <summary>
    /// Min and Max bound the pool row numbers, and MinShow and MaxShow bound the data rows that may
    /// be shown. ShowList overwrites all four.
    /// </summary>
    private int m_uMinIndex = 0;
    private int m_uMaxIndex = 6;
    private int m_uMinShowIndex = 0;
    private int m_uMaxShowIndex = 6;
    /// <summary>
    /// Index of the last added item. -1 means empty, so the first AddItem gets index 0.
    /// </summary>
    private int m_uItemCount = -1;
    private bool m_bUpMove = false;
    private bool m_bCanDrag = false;

    public virtual void Awake()
    {
        _UIPanel.onClipMove = onClipMove;
        m_bCanDrag = false;
        m_scrollView = _UIPanel.GetComponent<UIScrollView>();
    }

    public virtual void BeginShowList()
    {
        m_uItemCount = -1;
        m_bCanDrag = false;
        m_dictItem.Clear();
        if (m_transUIRoot == null)
        {
            // Looked up once by tag. Row positions are converted into this root's space before
            // they are compared with _uMinDis and _uMaxDis.
            m_transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        }
    }

    public void AddItem(Transform go)
    {
        m_uItemCount++;
        // Example with _uColCount 3: items 0 to 2 fill row 0, and item 3 starts row 1.
        int uRow = m_uItemCount / _uColCount;
        if (!m_dictItem.ContainsKey(uRow))
        {
            m_dictItem[uRow] = new List<Transform>();
        }
        m_dictItem[uRow].Add(go);
    }

    public void ShowList(int uMinShowIndex, int uMaxShowIndex)
    {
        int uFirst = 0;
        // Last pool row; the pool is taken to show data rows 0 to uLast at first. Example: 10
        // items in 3 columns give m_uItemCount 9, so uLast is 3.
        int uLast = m_uItemCount / _uColCount;
        m_uTopIndex = uFirst;
        m_uBottomIndex = uLast;
        m_uTopShowIndex = uFirst;
        m_uBottomShowIndex = uLast;
        m_uMinIndex = uFirst;
        m_uMaxIndex = uLast;
        m_uMinShowIndex = uMinShowIndex;
        m_uMaxShowIndex = uMaxShowIndex;
        _goTop.transform.localPosition = Vector3.zero;
        // Puts the bottom marker _uDragCount row spacings past the last pool row. Example: uLast
        // 3, _uDragCount 5 and _uColDis 100 give y -800.
        _goBottom.transform.localPosition = Vector3.down * (m_uMaxIndex + _uDragCount) * _uColDis;
        m_bCanDrag = true;
        m_scrollView.ResetPosition();
    }

    protected virtual void onClipMove(UIPanel panel)
    {
        // Clip moves are ignored until a list has been built and ShowList has enabled dragging.
        if (m_uItemCount < 0)
        {
            return;
        }
        if (!m_bCanDrag)
        {
            return;
        }
        if (m_fLastOffsetY == 99999f)
        {
            m_fLastOffsetY = panel.clipOffset.y;
            return;
        }
        // A decrease in clip offset y since the last call counts as an up move; an equal offset
        // counts as down.
        if (m_fLastOffsetY - panel.clipOffset.y > 0f)
        {
            m_bUpMove = true;
        }
        else
        {
            m_bUpMove = false;
        }
        m_fLastOffsetY = panel.clipOffset.y;

        Vector3 vPos;
        // Each marker sits beyond its edge row by the number of data rows still hidden on that
        // side, capped at 9. Example: MaxShow 20 and BottomShow 15 place _goBottom 5 spacings
        // below the bottom row.
        int uBottomDrag = Mathf.Min(9, m_uMaxShowIndex - m_uBottomShowIndex);
        _goBottom.transform.localPosition = m_dictItem[m_uBottomIndex][0].localPosition - Vector3.up * uBottomDrag * _uColDis;
        int uTopDrag = Mathf.Min(9, m_uTopShowIndex - m_uMinShowIndex);
        _goTop.transform.localPosition = m_dictItem[m_uTopIndex][0].localPosition - Vector3.down * uTopDrag * _uColDis;

        if (m_bUpMove)
        {
            // In an up move only the top row is tested. Once its root-space y exceeds _uMaxDis it
            // is recycled to the bottom, unless the last data row is already shown.
            vPos = m_transUIRoot.InverseTransformPoint(m_dictItem[m_uTopIndex][0].transform.position);
            if (vPos.y > _uMaxDis)
            {
                if (m_uBottomShowIndex >= m_uMaxShowIndex)
                {
                    return;
                }
                m_uTopShowIndex++;
                m_uBottomShowIndex++;
                for (int i = 0; i < m_dictItem[m_uTopIndex].Count; i++)
                {
                    Transform trans = m_dictItem[m_uTopIndex][i];
                    // Sets y to one spacing below the current bottom row and keeps x, so the
                    // columns stay aligned.
                    trans.localPosition += Vector3.up * (-trans.localPosition.y + m_dictItem[m_uBottomIndex][0].localPosition.y - _uColDis);
                    // Data index for column i of the newly revealed data row.
                    int uItemIndex = m_uBottomShowIndex * _uColCount + i;
                    SetItemInfo(uItemIndex, trans.gameObject);
                }
                // At most one row is recycled per call. The recycled row becomes the bottom and
                // the next pool row becomes the top; when the top was the last pool row, the order
                // wraps to Min at the top and Max at the bottom.
                if (m_uTopIndex + 1 <= m_uMaxIndex)
                {
                    m_uBottomIndex = m_uTopIndex;
                    m_uTopIndex++;
                    return;
                }
                m_uTopIndex = m_uMinIndex;
                m_uBottomIndex = m_uMaxIndex;
                return;
            }
        }
        else
        {
            // Mirrors the up branch. When the bottom row drops below _uMinDis, it moves one
            // spacing above the top row and shows the previous data row, unless the first data row
            // is already shown.
            vPos = m_transUIRoot.InverseTransformPoint(m_dictItem[m_uBottomIndex][0].transform.position);
            if (vPos.y < _uMinDis)
            {
                if (m_uTopShowIndex <= m_uMinShowIndex)
                {
                    return;
                }
                m_uTopShowIndex--;
                m_uBottomShowIndex--;
                for (int i = 0; i < m_dictItem[m_uBottomIndex].Count; i++)
                {
                    Transform trans = m_dictItem[m_uBottomIndex][i];
                    trans.localPosition += Vector3.up * (-trans.localPosition.y + m_dictItem[m_uTopIndex][0].localPosition.y + _uColDis);
                    int uItemIndex = m_uTopShowIndex * _uColCount + i;
                    SetItemInfo(uItemIndex, trans.gameObject);
                }
                // The recycled row becomes the top. When it was pool row Min, the order wraps to
                // Min at the top and Max at the bottom.
                if (m_uBottomIndex - 1 >= m_uMinIndex)
                {
                    m_uTopIndex = m_uBottomIndex;
                    m_uBottomIndex--;
                    return;
                }
                m_uTopIndex = m_uMinIndex;
                m_uBottomIndex = m_uMaxIndex;
            }
        }
    }

    /// <summary>
    /// Subclasses override this to fill a pooled item with data item uItemIndex; the base version
    /// does nothing.
    /// </summary>
    public virtual void SetItemInfo(int uItemIndex, GameObject go)
    {
    }
}
