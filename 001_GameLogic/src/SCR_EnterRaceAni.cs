/*
 * Slides a UIGrid row in from off screen after Init is called; Update does nothing before that.
 * Row 0 starts just past the right edge and moves left by one screen width. Row 1 starts just past
 * the left edge, waits 0.2 s, then moves right by the combined width of its children. Each move
 * lasts 0.4 s and stops exactly on its target.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_EnterRaceAni : MonoBehaviour 
{

    private float m_fFollowTime = 0.2f;
    private float m_fMoveDistance = 1208f;  //1280宽，天梯格子之间各留下36的一半共72宽；
    private float m_fConsumeTime = 0.4f;    //消耗移动总时间

    private float m_fSpeed;                 //移动速率
    private float m_fFollowTimeCount;
    private bool m_bIsToMove = false;

    private float m_fTargetSingle;    //奇数列的目标位置
    private float m_fTargetDouble;    //偶数列的目标位置
    public int _uIndex;
    public void Init()
    {
        UIGrid uGrid = transform.GetComponent<UIGrid>();
        m_fFollowTimeCount = 0;
        m_bIsToMove = true;

        Vector3 vec3 = transform.localPosition;
        UIRoot uRoot = SCR_MainLineRoot.f_instance.f_transfrom.GetComponent<UIRoot>();
        // Converts pixels to UI units using the root's fixed height; for example, activeHeight 720
        // on a 1920×1080 screen gives 0.667, so the screen is 1280 units wide.
        float fRealHeight = (float)uRoot.activeHeight / Screen.height;
        //屏幕宽度
        float fScreenWidth = Screen.width * fRealHeight;
        if (_uIndex == 0)
        {
            // With that 1280 width and 200-unit cells, row 0 starts at 740 and ends at -540,
            // covering 1280 units at 3200 per second.
            vec3.x = fScreenWidth / 2 + uGrid.cellWidth / 2;
            m_fTargetSingle = vec3.x - fScreenWidth;
            m_fMoveDistance = fScreenWidth;
        }
        else
        {
            vec3.x = -(fScreenWidth / 2 + uGrid.cellWidth / 2);
            m_fTargetDouble = vec3.x + transform.childCount * uGrid.cellWidth - 10;
            m_fMoveDistance = transform.childCount * uGrid.cellWidth;
        }
        transform.localPosition = vec3;
        m_fSpeed = m_fMoveDistance / m_fConsumeTime;

    }
	// Update is called once per frame
	void Update () 
    {
        if (m_bIsToMove)
        {
            m_fFollowTimeCount += Time.deltaTime;
            // The delay grows with the index: 0 s for row 0 and 0.2 s for row 1. Other indices
            // wait but are never moved.
            if (m_fFollowTimeCount >= _uIndex * m_fFollowTime)
            {
                if (_uIndex == 0)
                {
                    ToMove(false);
                }
                else if(_uIndex == 1)
                {
                    ToMove(true);
                }
            }
        }
	}

    void ToMove(bool bIsToRight)
    {
        Vector3 vec3 = transform.localPosition;

        if (bIsToRight)
        {
            vec3.x += m_fSpeed * Time.deltaTime;
            // A frame step that overshoots is clamped to the target, which ends the move and
            // resets z to 0.
            if (vec3.x > m_fTargetDouble)
            {
                transform.localPosition = new Vector3(m_fTargetDouble, transform.localPosition.y, 0);
                m_bIsToMove = false;
            }
            else
            {
                transform.localPosition = vec3;
            }
        }
        else
        {
            vec3.x -= m_fSpeed * Time.deltaTime;
            if (vec3.x < m_fTargetSingle)
            {
                
                transform.localPosition = new Vector3(m_fTargetSingle, transform.localPosition.y, 0);
                m_bIsToMove = false;
            }
            else
            {
                transform.localPosition = vec3;
            }
        }
    }
}
