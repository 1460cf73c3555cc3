/*
 * Moves a slider sprite along a row of arms buttons to show auto-fight progress, and flashes the
 * slider and two ball sprites yellow when a soldier can be added. Start reads the flash duration
 * from config, places the slider at the row's left edge and subscribes SetAutoCheckArmsProgress to
 * the player or the enemy progress event, depending on _bIsPlayer. Each event then moves the
 * slider and drives the Yellow/Green colour switch, and OnDestroy removes the handler.
 */
using GameLogic;
using GameLogic.Framework;
using GameLogic.Scene;
using UnityEngine;

public class SCR_AutoCheckArmsSprite : MonoBehaviour
{
    public GameObject _goAnchorTarget;
    public UISprite _spriteBar;
    public UISprite _spriteBig;
    public UISprite _spriteSmall;
    public bool _bIsPlayer;

    private UIGrid m_ArmsBtnWndgrid;
    private UISprite m_spriteProgress;
    private Vector3 m_vecGridPos;
    private Vector3 m_vecTempPos;

    /// <summary>
    /// Stays -1 until the first progress event, when the button count is read once and kept; later
    /// changes to the count are not picked up.
    /// </summary>
    private int m_uCardCount = -1;
    private int m_uPreCardIndex = -1;
    private int m_uCardIndex;
    private float m_fShowTime;
    private bool m_bIsYellow;

    void Start()
    {
        m_fShowTime = GameLogic.Framework.I_Unity2Dll.RetBattleValueCfgFloatNum("自动战斗滑块变色时长");
        m_spriteProgress = GetComponent<UISprite>();
        m_ArmsBtnWndgrid = _goAnchorTarget.GetComponent<UIGrid>();
        m_vecGridPos = _goAnchorTarget.transform.localPosition;
        if (_bIsPlayer)
        {
            m_vecTempPos = m_vecGridPos;
            // Half a cell left of the grid origin is the left edge of the first cell; the player
            // slider is also centred vertically against _spriteBig within a cell.
            m_vecTempPos.x -= _goAnchorTarget.GetComponent<UIGrid>().cellWidth / 2f;
            m_vecTempPos.y -= (m_ArmsBtnWndgrid.cellHeight - _spriteBig.width) / 2f;
            transform.localPosition = m_vecTempPos;
            SCR_Dll2Unity.AutoCheckPlayerProgressEvent += SetAutoCheckArmsProgress;
        }
        else
        {
            m_vecTempPos = m_vecGridPos;
            // The enemy slider takes its height from the bar sprite instead of the cell.
            m_vecTempPos.y =_spriteBar.transform.localPosition.y;
            m_vecTempPos.x -= m_ArmsBtnWndgrid.cellWidth / 2f;
            transform.localPosition = m_vecTempPos;
            SCR_Dll2Unity.AutoCheckEnemyProgressEvent += SetAutoCheckArmsProgress;
        }
    }

    private void SetAutoCheckArmsProgress(float fRate, int uIndex , bool bCanAddSoldier)
    {
        m_uCardIndex = uIndex;
        fRate = Mathf.Clamp01(fRate);
        if (m_uCardCount < 0)
        {
            m_uCardCount = _goAnchorTarget.GetComponent<SCR_ArmsBtnMgr>().f_ArmsCount;
        }

        m_vecTempPos = transform.localPosition;
        // Maps fRate 0..1 onto the whole row: with 4 buttons and cellWidth 100, rate 0 gives
        // gridX-50, the left edge, and rate 1 gives gridX+350, the right edge of the fourth cell.
        m_vecTempPos.x = m_vecGridPos.x + fRate * m_uCardCount * m_ArmsBtnWndgrid.cellWidth - m_ArmsBtnWndgrid.cellWidth / 2;
        transform.localPosition = m_vecTempPos;
        if (bCanAddSoldier)
        {
            m_bIsYellow = true;
            Yellow();
            // Repeated yellow events each schedule another Green; the first Green to run, from the
            // timer or from the index change below, cancels every pending Green invoke.
            Invoke("Green", m_fShowTime);
        }
        else if (m_bIsYellow && m_uPreCardIndex != m_uCardIndex)
        {
            Green();
        }
        m_uPreCardIndex = m_uCardIndex;
    }

    void Yellow()
    {
        m_spriteProgress.spriteName = "小滑块（黄）";
        _spriteBig.spriteName = "小黄球";
        _spriteSmall.spriteName = "小黄球";
    }
    void Green()
    {
        m_bIsYellow = false;
        CancelInvoke("Green");
        m_spriteProgress.spriteName = "小滑块";
        _spriteBig.spriteName = "小绿球";
        _spriteSmall.spriteName = "小绿球";
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.AutoCheckPlayerProgressEvent -= SetAutoCheckArmsProgress;
        SCR_Dll2Unity.AutoCheckEnemyProgressEvent -= SetAutoCheckArmsProgress;
    }
}
