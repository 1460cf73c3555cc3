using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 3D carousel over the children of a clipped scroll view (chapter menu, hero list, counsellor
/// booth): each item in _lstObj is scaled down with its distance from the centre of the clip
/// area, and UCenterIndex names the item nearest that centre. The item list is filled by the
/// owner before the component is enabled.
/// </summary>
public class SCR_3DChange : MonoBehaviour
{
    public UIPanel _UIPanel;                            // 裁剪面板（带UIScrollView）
    public List<GameObject> _lstObj = new List<GameObject>();
    public float _fMinScale = 0.7f;                     // 最远处的缩放
    public float _fScaleDistance = 600f;                // 缩放到最小值的距离
    public float _fEnterSpeed = 8f;                     // 入场动画回位速度

    private UIScrollView m_scrollView;
    private int m_uCenterIndex;
    private float m_fEnterOffset;
    private Vector3 m_vecStartPos;

    void Awake()
    {
        m_scrollView = _UIPanel.GetComponent<UIScrollView>();
        m_vecStartPos = transform.localPosition;
    }

    /// <summary>
    /// Sets the scroll back to vecClipOffset; with bIsEnterAnimation the items start fEnterOffset
    /// away along x and glide back into place.
    /// </summary>
    public void Init(Vector2 vecClipOffset, bool bIsEnterAnimation, float fEnterOffset)
    {
        // NGUI moves the panel opposite to its clip offset, so the two change together.
        Vector2 vecOldOffset = _UIPanel.clipOffset;
        _UIPanel.transform.localPosition += new Vector3(vecOldOffset.x - vecClipOffset.x, vecOldOffset.y - vecClipOffset.y, 0f);
        _UIPanel.clipOffset = vecClipOffset;

        m_fEnterOffset = bIsEnterAnimation ? fEnterOffset : 0f;
        transform.localPosition = m_vecStartPos + Vector3.right * m_fEnterOffset;
        UpdateItems();
    }

    void Update()
    {
        if (m_fEnterOffset != 0f)
        {
            m_fEnterOffset -= m_fEnterOffset * Mathf.Min(1f, _fEnterSpeed * Time.deltaTime);
            if (Mathf.Abs(m_fEnterOffset) < 1f)
            {
                m_fEnterOffset = 0f;
            }
            transform.localPosition = m_vecStartPos + Vector3.right * m_fEnterOffset;
        }
        UpdateItems();
    }

    private void UpdateItems()
    {
        float fMinDistance = float.MaxValue;
        Vector4 vecClip = _UIPanel.finalClipRegion;
        Vector2 vecCenter = new Vector2(vecClip.x, vecClip.y);
        for (int i = 0; i < _lstObj.Count; i++)
        {
            // Item position in the panel's space, against the centre of the clip area.
            Vector3 vecPos = _UIPanel.transform.InverseTransformPoint(_lstObj[i].transform.position);
            float fDistance = Vector2.Distance(new Vector2(vecPos.x, vecPos.y), vecCenter);
            float fScale = 1f - (1f - _fMinScale) * Mathf.Min(1f, fDistance / _fScaleDistance);
            _lstObj[i].transform.localScale = Vector3.one * fScale;
            if (fDistance < fMinDistance)
            {
                fMinDistance = fDistance;
                m_uCenterIndex = i;
            }
        }
    }

    /// <summary>
    /// Turns the items' colliders on or off, so they take clicks or not.
    /// </summary>
    public void SetColliderState(bool bState)
    {
        for (int i = 0; i < _lstObj.Count; i++)
        {
            BoxCollider collider = _lstObj[i].GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = bState;
            }
        }
    }

    /// <summary>
    /// Allows or stops dragging the carousel.
    /// </summary>
    public void SetScrollState(bool bState)
    {
        m_scrollView.enabled = bState;
    }

    /// <summary>
    /// Scrolls so the item named sCenterName sits in the centre.
    /// </summary>
    public void ShowCurChapter(string sCenterName)
    {
        for (int i = 0; i < _lstObj.Count; i++)
        {
            if (_lstObj[i].name == sCenterName)
            {
                Vector3 vecPos = _UIPanel.transform.InverseTransformPoint(_lstObj[i].transform.position);
                Vector4 vecClip = _UIPanel.finalClipRegion;
                float fDeltaX = vecPos.x - vecClip.x;
                float fDeltaY = vecPos.y - vecClip.y;
                _UIPanel.transform.localPosition -= new Vector3(fDeltaX, fDeltaY, 0f);
                _UIPanel.clipOffset = new Vector2(_UIPanel.clipOffset.x + fDeltaX, _UIPanel.clipOffset.y + fDeltaY);
                UpdateItems();
                return;
            }
        }
    }

    public int UCenterIndex
    {
        get { return m_uCenterIndex; }
    }
}
