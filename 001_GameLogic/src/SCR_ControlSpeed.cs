/*
 * Walks a character from its start toward a point 12 units to the right while looping its run
 * animation, and snaps it back to the start on arrival. This only happens while both m_fMoveSpeed
 * and m_fMoveAniPercent are non-zero. Start sets both to 0, so nothing moves until they are set.
 */
using UnityEngine;

public class SCR_ControlSpeed : MonoBehaviour {
    private Vector3     m_vecPos;
    private Vector3     m_targetPos;
    public float m_fMoveSpeed;                            //人物移动的速度.
    public float m_fMoveAniPercent;                       //推动动作近度.
    private Animation   m_animation;
    private AnimationState m_animationState;
    private string      m_sActionName;

    void Start () {
        m_vecPos = gameObject.transform.position;
        m_targetPos = m_vecPos + Vector3.right * 12;
        m_animation = gameObject.GetComponent<Animation>();
        string[] sName = gameObject.name.Split('_');
        // The object name must contain an underscore; the part after the first one selects the
        // clip "<part>@run01".
        m_sActionName = sName[1] + "@run01";
        m_animation.Play(m_sActionName);
        m_animation.wrapMode = WrapMode.Loop;
        m_fMoveSpeed = 0;
        m_fMoveAniPercent = 0;
    }
	
	void Update () {
        Vector3 vecDir = m_targetPos - m_vecPos;

        if (m_fMoveSpeed != 0 && m_fMoveAniPercent != 0)
        {
            m_animationState = m_animation[m_sActionName];
            // Clip playback speed scales with move speed, and a speed of 100 moves the character 1
            // unit per second.
            m_animationState.speed = m_animationState.length * m_fMoveAniPercent * m_fMoveSpeed * 0.01f;

            // When the remaining distance fits within one frame's step, the character jumps back
            // to the start instead of overshooting.
            if ((gameObject.transform.position - m_targetPos).magnitude > Time.deltaTime * m_fMoveSpeed * 0.01f)
            {
                gameObject.transform.position = gameObject.transform.position + vecDir.normalized * Time.deltaTime * m_fMoveSpeed * 0.01f;
            }
            else
            {
                gameObject.transform.position = m_vecPos;
            }
        }
	}
}
